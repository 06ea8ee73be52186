/*
 * Runs the title screen as a chain of tween sequences, each ending in a callback that starts the
 * next: fade in, then OnEndStart, OnEndShow, OnTitoloOk and finally OnEndTutto, which shows the
 * tap prompt. Before any of that, Awake writes the version and store name to encrypted prefs and
 * settles BannerUtils.adFree, which Start reads to decide whether to set up ads. A tap runs
 * onPressBtn_menu, which plays the exit effects and schedules OnEntraMappa; when its title fade
 * completes, GoToGame loads the menu scene asynchronously.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using Holoville.HOTween;
using UnityEngine;

public class GameIntro : MonoBehaviour
{
	public UISprite bg;
	public UISprite torre;
	public UISprite logoLw;
	public UISprite titolo;
	public UISprite pressToPlay;
	public UISprite loading;
	
	public AudioSource urto;
	public AudioSource grugnitoLogo;
	public AudioSource sfxPress;
	public AudioSource grugnitoPress;
	 
	public GameObject luceEfx;
	/// <summary>
	/// Taken from the "SparkleParticles" child of luceEfx in Start; if that child is missing it
	/// stays null and OnEndShow fails.
	/// </summary>
	private ParticleEmitter fuochi;
	
	public GameObject fiamma0;
	private ParticleEmitter fiammaEmit0;
	
	private Tweener twTap;
	
	public GUIText myText;
	
	private string versTxt = "Vers. 0.93.07 --";
	public string n_ver = "1.0.12";
	private bool tapPressed = true;
	
	private bool bannerFreezed = true;
	/// <summary>
	/// Guards OnEndStart, which can be reached from the intro sequence, OnBannerCall and OnResume,
	/// so the exit sequence is built only once.
	/// </summary>
	private bool endShowedAd;
	
	public bool adFreeVersion;
	
	public enum MarketType
	{
		iTunes,
		GooglePlay,
		AmazonAppstore,
		SamsungAppstore,
		WindowsStoreApps,
		WindowsPhone8,
		WindowsRuntime,
	}
	public MarketType markets;

	public const string STORE_GOOGLE = "GooglePlay";
	public const string STORE_APPLE = "iTunes";
	public const string STORE_AMAZON = "AmazonAppStore";
	public const string STORE_SAMSUNG = "SamsungAppStore";
	public const string STORE_WINPHONE8 = "WindowsPhone8";
	public const string STORE_WINSTORE = "WindowsStoreApps";
	public const string STORE_WINRT = "WindowsRuntime";
	
	public GameObject wwwGameSaver;
	
	void Awake()
	{
		ScoreContainer.checkPP();
		
		string currentStore = string.Empty;
		switch(markets)
		{
			case MarketType.iTunes: 
				currentStore = STORE_APPLE;
				break;
			case MarketType.GooglePlay: 
				currentStore = STORE_GOOGLE;
				break;
			case MarketType.AmazonAppstore: 
				currentStore = STORE_AMAZON;
				break;
			case MarketType.SamsungAppstore: 
				currentStore = STORE_SAMSUNG;
				break;
			case MarketType.WindowsPhone8: 
				currentStore = STORE_WINPHONE8;
				break;
			case MarketType.WindowsRuntime: 
				currentStore = STORE_WINRT;
				break;
			case MarketType.WindowsStoreApps: 
				currentStore = STORE_WINSTORE;
				break;
		}
		
		switch(markets)
		{
			case MarketType.GooglePlay: 
				currentStore = STORE_GOOGLE;
				break;
			case MarketType.AmazonAppstore: 
				currentStore = STORE_AMAZON;
				break;
			case MarketType.SamsungAppstore: 
				currentStore = STORE_SAMSUNG;
				break;
		}
		
		
		// Salvataggio valori store in playerPrefs (Versione, Tipo) -> cripted values
		// Explicit calls:
		ObscuredPrefs.SetString( "PP_VERSION" , n_ver );
		ObscuredPrefs.SetString( "PP_CURRENT_STORE" , currentStore );
		
		// Caso 1: se chiamo il prefab con la bandierina adFree in TRUE:
		if(adFreeVersion)
		{
			// Persisting 1 means later launches read the key back as ad-free even if this flag is
			// then off.
			BannerUtils.adFree = true;
			
			// Salvo in Prefs il valore della procedura ADFREE:
			ObscuredPrefs.SetInt( "PP_AD_FREE" , 1 );
		}
		else
		{
			//else if NO --> Caso 2:
			// Bisogna controllare se la chiave esiste:
			if(ObscuredPrefs.HasKey("PP_AD_FREE"))
			{
				int chk =  ObscuredPrefs.GetInt( "PP_AD_FREE" );
				
				// Any stored value other than 1 counts as not ad-free.
				if (chk == 1)
				{
					BannerUtils.adFree = true;
				}
				else
				{
					BannerUtils.adFree = false;
				}
			}
			else
			{
				/**
				 * CASO ULTERIORE:
				 * Non è adfree e non esiste come chiave: impostare a 0 e far fare
				 * una normale chiamata per far tornare ad area "Standard" da chiamata accidentale
				 */
				BannerUtils.adFree = false;
				
				// Salvo in Prefs il valore della procedura ADFREE:
				ObscuredPrefs.SetInt( "PP_AD_FREE" , 0 );
			}
		}
		
	}
	
	void Start()
	{	
		// Awake always runs before Start, so adFree is already decided here.
		if(!BannerUtils.adFree)
		{
						
			AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Silent);
			AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
			AdBuddizBinding.CacheAds();
			
			AdmobAd.Instance ().LoadBannerAd (AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.None);
		}
			
		// For example, a width of 720 pixels marks the game as low resolution.
		if (Screen.width < 800)
		{
			GameStats.isLowRes = true;
		}
		
		// -1 is Unity's never-sleep value, so the screen stays on.
		Screen.sleepTimeout = -1;
		
		loading.alpha = 1;
		Application.targetFrameRate = 60;
		
		// The prompt takes no taps until OnEndTutto turns this back on.
		pressToPlay.gameObject.collider.enabled= false;
		
		Vector3 from = titolo.transform.localPosition;
		// The title starts 3000 units above its spot; OnEndShow drops it to the local origin,
		// wherever it started.
		from.y = from.y + 3000;
		titolo.transform.localPosition = from;
		
		fuochi = luceEfx.transform.Find("SparkleParticles").particleEmitter;
		
		fiammaEmit0 = fiamma0.particleEmitter;
		fiammaEmit0.emit = true;
		
		//anim su sfondo e animazione scritta per update... bg, titolo, luce...
		Sequence inizia = new Sequence();
		inizia.Insert (0.5f, HOTween.To (bg, 1f, "alpha", 1f));
		inizia.Insert (0.5f, HOTween.To (torre, 1f, "alpha", 1f));
		inizia.Insert (0.5f, HOTween.To (logoLw, 2f, "alpha", 1f));
		inizia.AppendCallback(OnEndStart);
		// A timeScale of 0.75 slows the sequence. The logo fade runs from 0.5 to 2.5 sequence
		// seconds, so OnEndStart fires about 3.3 real seconds in.
		inizia.timeScale = 0.75f;
		inizia.Play();
		
		
		versTxt = "Vers. " + n_ver;
		myText.text = versTxt;
		
		
	}
	
	private void OnBannerCall() 
	{
		OnEndStart();
	}
		
	void OnEndStart()
	{	
		if(!endShowedAd)
		{
			endShowedAd = true;
			
			// The loading sprite made visible in Start is hidden once the intro has played.
			loading.alpha = 0;
			
			Sequence uscita = new Sequence();
			uscita.Insert (2.0f, HOTween.To (logoLw, 1.2f, "alpha", 0));
			uscita.Insert (2.5f, HOTween.To (bg, 1.0f, "color", Color.white));
			uscita.Insert (2.5f, HOTween.To (torre, 0.6f, "alpha", 0));
			
			// The grunt starts together with the logo fade-out.
			uscita.InsertCallback(2.0f, grugnitoLogo.Play);
			uscita.AppendCallback(OnEndShow);
			
			uscita.timeScale = 1.5f;
			uscita.Play();
		}
	}
		
	void OnEndShow()
	{	
		fuochi.particleEmitter.emit = true;
		
		SaveGame();
		
		Sequence fine = new Sequence();
		// The fall lasts 1.2 sequence seconds, so the impact sound below plays as the title lands.
		fine.Insert(0,HOTween.To (titolo.transform, 1.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease (EaseType.EaseInQuad)));
		fine.Insert (0f, HOTween.To (titolo, 0.6f, "alpha", 1f));
		
		fine.InsertCallback(1.2f, urto.Play);
		
		fine.AppendCallback(OnTitoloOk);
		fine.timeScale = 1.5f;
		
		fine.Play();
	}
	
	void OnTitoloOk()
	{
		HOTween.Shake (bg.gameObject.transform, 1.1f, "position", new Vector3(0.4f,-0.21f,0.0f), true, 2.1f, 0.12f);
		// This fires after 0.9 seconds, before the 1.1 second shake ends.
		this.Invoke("OnEndTutto", 0.9f);
	}
	
	void OnEndTutto()
	{	
		// When the trial has ended, the prompt never appears and its collider stays off, so the
		// screen cannot be left by tapping.
		if(!GameStats.EndOfTrialPeriod)
		{		
			tapPressed = false;
			// Loops(-1, Yoyo) pulses the prompt forever; onPressBtn_menu must kill it.
			twTap =HOTween.To (pressToPlay, 0.6f, new TweenParms().Prop("alpha", 1f).Loops(-1,LoopType.Yoyo));
			
		
			pressToPlay.gameObject.collider.enabled= true;
		}
	}
	
	void OnResume()
	{
		// Only the text changes if the exit sequence already ran, because OnEndStart does nothing
		// the second time.
		myText.text = versTxt + "Screen rotated - Ad closed.";
		
		OnEndStart();
	  	
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Appiglia all' unico gesto nativo di android: permette di chiudere app premendo indietro
		if(Application.platform == RuntimePlatform.Android)
		{
		    // On Android, the back or home key quits the app.
		    if (Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Escape))
		    	Application.Quit();

		}
	}
	
	void onPressBtn_menu()
	{
		tapPressed = true;
		// The collider is turned off at once so a second tap cannot restart the effects.
		pressToPlay.collider.enabled = false;
		
		if(!GameStats.EndOfTrialPeriod)
		{
			sfxPress.Play();
			twTap.Pause();
			twTap.Kill();
			
			HOTween.To (pressToPlay, 0.3f, new TweenParms().Prop("alpha", 0));
			
			HOTween.Shake (bg.gameObject.transform, 1.8f, "position", new Vector3(0.4f,-0.21f,0.0f), true, 2.1f, 0.08f);
			grugnitoPress.Play();
			
			fiammaEmit0.maxEnergy = 3.5f; 
			fiammaEmit0.minEmission = 45;
			fiammaEmit0.maxEmission = 145;
			// maxEnergy ends at 3.5 + 0.5 = 4.0.
			fiammaEmit0.maxEnergy = fiammaEmit0.maxEnergy + 0.5f;
			fuochi.particleEmitter.emit = false;
			
			// Zeroing the random velocity makes the flame particles rise straight.
			Vector3 t = fiammaEmit0.rndVelocity;
			t.x = 0;
			t.y = 0;
			t.z = 0;
			fiammaEmit0.rndVelocity = t;
			
			Sequence inizia = new Sequence();
			inizia.Insert(0, HOTween.To (bg, 0.35f, "color", Color.red));
			inizia.Insert(0, HOTween.To (titolo, 3f, "color", Color.red));
			// The background turns red within 0.35 seconds, then fades to black from 0.6 over 3
			// seconds.
			inizia.Insert (0.6f, HOTween.To (bg, 3f, new TweenParms().Prop("color", Color.black) ));
			
			inizia.AppendCallback(RegolaEmitt);
			
			inizia.timeScale = 1.5f;
			inizia.Play();
			
			// The sequence lasts 3.6 sequence seconds, which at scale 1.5 is 2.4 real seconds, so
			// OnEntraMappa runs while it is still playing.
			this.Invoke("OnEntraMappa", 1f);
		}
	}
	
	void RegolaEmitt()
	{
		 // Unity's bool check also skips objects that have already been destroyed.
		 if(fiamma0)
		 	fiamma0.transform.Translate(0f,-60,0f);
		
		 if(fiammaEmit0)
		{
		 	fiammaEmit0.minSize = 0;
			// Zero sizes and emission leave the flame emitting nothing visible.
			fiammaEmit0.maxSize = 0;
			fiammaEmit0.minEnergy = 0.1f;
			fiammaEmit0.maxEnergy = 0.1f;
			fiammaEmit0.minEmission = 0;
			fiammaEmit0.maxEmission = 0;
		}		
	}
	
	void OnEntraMappa()
	{	
		fiammaEmit0.emit = false;
		
		// The title turns black from 2.25 to 3.0 seconds, then GoToGame starts the load.
		TweenParms titAnim = new TweenParms().Prop ("color", Color.black).OnComplete (GoToGame).Delay (2.25f);
		HOTween.To (titolo, 0.75f, titAnim);
		
		// The loading sprite fades in from 2.75 to 3.1 seconds, overlapping the start of the scene
		// load.
		HOTween.To (loading, 0.35f, new TweenParms().Prop("alpha", 1f).Delay(2.75f));
	}
	
	private void GoToGame()
	{
		StartCoroutine("LoadToHideBanner");
	}
	
	AsyncOperation async = null; // When assigned, load is in progress.

	IEnumerator LoadToHideBanner() 
	{
        // Yielding the operation suspends the coroutine until the scene has finished loading.
        async = Application.LoadLevelAsync("2MenuNGui");
        yield return async;
        Debug.Log("Loading complete -- qui non ci arrivo");
    }
	
	void SaveGame()
	{
		// Called from OnEndShow once the logo has faded; saving here consists only of activating
		// this object.
		wwwGameSaver.SetActive(true);
		
	}
}
