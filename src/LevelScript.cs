/*
 * Runs one play session of a scene, from intro to game over or win. Start resolves scene objects
 * and component references, reads the saved world and selected level from ObscuredPrefs, and picks
 * the level duration. GoIntro then GoGame bring the game up, start the StartMyGame coroutine that
 * calls UpdateMe every frame, and lead through the tutorial or OnSkipTutorial into OnEndTutorial.
 * From there a repeating GoNextLevel advances currLevel and calls SetStats, which rewrites shared
 * static GameStats fields and reschedules timed events, while enemies and rocks spawn through
 * self-rescheduling Invoke chains. Hero death or a boss kill cancels those invokes, saves progress
 * and fades the music before leaving the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes; 

[System.Serializable]
public class LevelScript : MonoBehaviour {

	// DEBUG
	public bool debug = false;
	/// <summary>
	/// Applied in Start only when debug is true, after the saved level has been clamped, so this
	/// value is not clamped.
	/// </summary>
	public int debugLevel = 1;
	/// <summary>
	/// When true, the end of UpdateMe forces both tile speeds to newSpeedVal every frame,
	/// overriding any other change made that frame.
	/// </summary>
	public bool debugSpeed = false;
	public float newSpeedVal = 10f;

	// SCRIPTS AND POSITION
	public GameObject introMuro;
	/// <summary>
	/// Component caches like this one are filled in Start from the public GameObjects and stay null
	/// until Start has run.
	/// </summary>
	IntroGameScript introMuroScript;
	public GameObject colosso;
	Transform colossoTr;
	ColossoScript colossoScript;
	public GameObject mano;
	GestoreManona manoScript;
	public GameObject hero;
	PlayerScriptAdv heroScript;
	public GameObject heroWin;
	public GameObject heroWin3D;
	public GameObject sole; AnimazioneSole soleScript;
	public GameObject palazzi; ManagerPalazzi palazziScript;

	// CAMERA
	public GameObject myCamObj;
	Camera myCamera;
	FadeCameraGame scriptCamera;

	// freccia
	public GameObject freccia;
	FrecciaMove frecciaScript;

	// mano attacca subito
	public bool mano_attacca_subito = false;
	/// <summary>
	/// Delay used in OnEndTutorial both for the immediate hand attack and, when bombaParteSubito is
	/// set, for the immediate bomb launch.
	/// </summary>
	public float mano_attacca_subito_time = 3f;

	// tiles
	public GameObject tilesBox;
	/// <summary>
	/// Its started flag is set in GoIntro, and its UpdateMe is driven from this class's UpdateMe
	/// once GameStats.tilesCreated is true.
	/// </summary>
	TilesManagerFast tilesMan;

	// PIOGGIA DI BOMBE
	public GameObject pioggia;
	/// <summary>
	/// Legacy particle emitter whose emission counts, velocity, size and colours SetStats and
	/// GetNewLvl_infinity rewrite per level.
	/// </summary>
	ParticleEmitter particelle;

	// HUD
	public GameObject uiHud;
	HudManager hudMan;
	ControllerSingleton inputCtrl;

	// Segna dito
	public GameObject segnaDito;
	Transform segnaDitoTr;
	/// <summary>
	/// Trail on the finger marker; ChangeSwipeTrailDuration sets its length in seconds, 0.1 for
	/// rune swipes and 0.3 while the hand enters.
	/// </summary>
	TrailRenderer sciaDito;

	// fatti
	public float timeShakeCamIntro = 2.6f;
	/// <summary>
	/// Target value for the two-second tween of increaseSpeedTiles started in GoGame.
	/// </summary>
	public int tileVel = 12;
	/// <summary>
	/// Local level counter, kept equal to GameStats.currentLevel wherever either is written here.
	/// </summary>
	public int currLevel = 1;
	/// <summary>
	/// Saved best level of the current world plus one; progress is written back only when currLevel
	/// exceeds it.
	/// </summary>
	public int maxWorldLevel_PRIVATE;
	/// <summary>
	/// Read from the PP_CURRENT_WORLD pref and then used as the prefs key under which that world's
	/// best level is stored.
	/// </summary>
	public string currentWorld_PRIVATE;

	/// <summary>
	/// Interval of the repeating GoNextLevel call and base for the showSnow delay.
	/// </summary>
	public float level_secs = 120f;

	//  GAME STATS
	GameObject myGameObj;
	/// <summary>
	/// Parent transform for every spawned enemy and rock, so BroadcastMessage calls on this object
	/// reach them.
	/// </summary>
	Transform myTransform;

	// ENEMY PREFABS
	public GameObject enemy3D1; //= prefab sparo cannone !!tutto si muove
	public GameObject enemy3D2; //en2_salta: cannone al contrario e lungo, per diffex rispetto a uno di en1, ha un angolo rappr diff (non angolato)  // salta sia dietro start che in move > lungo e stab
	public GameObject enemy3D3; //							-- spunta da sotto e colpisce in alto, ondeggia
	public GameObject enemy3D4; //en4:  corre + lento
	public GameObject enemy3D5; //en5: sale, si piega e shotta giù > se non costretto da condiz esterne fa touch sempre
	public GameObject enemy3D5BouncyBastard;
	public GameObject enemy3D6gigante;
	/// <summary>
	/// Spawned in CreaEnemy3D only above level 5 and only once contaFlyer has counted past nFlyers.
	/// </summary>
	public GameObject enemyFlyer01;
	public GameObject enemyRoccia;
	public GameObject enemyPunteAnimate;
	// bonus
	public GameObject bonus; BonusGemmaScript scriptBonus;
	// bomba
	public GameObject bomba; public int bombaParteAlLivello = 4;  public bool bombaParteSubito = false;
	/// <summary>
	/// bombaParteAlLivello is the first level at which showSnow launches the bomb and UpdateMe
	/// ticks it; the default of 4 means levels 1 to 3 have no bomb unless bombaParteSubito is set.
	/// </summary>
	Transform bomba_trans; GestoreBomba bombaScript;
	/// <summary>
	/// While the bomb's x is at or right of this limit UpdateMe keeps ticking it; once it moves
	/// left of it, the bomb is reset and relaunched 15 to 24 seconds later.
	/// </summary>
	float limiteX_bomba;

	// SFX
	public AudioSource music;
	public AudioSource sfxCheckPoint;
	public AudioSource sfxBomba;
	public AudioSource sfxDead;

	/// <summary>
	/// Debug switches that enable the swipe and sides-press input branches of UpdateMe even when
	/// the matching mossa flag is off.
	/// </summary>
	public bool debugSwipe;
	public bool debugSidesPress;

	/// <summary>
	/// Gates both spawning chains: with it false CreaEnemy3D neither spawns nor reschedules, and
	/// OnEndTutorial schedules neither chain.
	/// </summary>
	public bool do_enemy = true;
	/// <summary>
	/// Counts CreaEnemy3D ticks skipped since the last spawn; starting at 10 makes the first tick
	/// spawn whenever maxNoEnemy is 10 or less.
	/// </summary>
	public int noEnemy = 10;

	/// <summary>
	/// Depth given to the finger marker during rune and enemy swipes; the hand-entry branch uses 24
	/// while moving and -8 on release instead.
	/// </summary>
	public int zDito = -8;

	public GameObject cubetti;
	public GestoreCubi gestoreCubi;
	/// <summary>
	/// Holds the delay of the last MossaStart scheduled by LanciaMossa, from which the adunata
	/// delay is derived.
	/// </summary>
	public GameObject gestoreMossa; float timeToMossa = 40;
	public GameObject effettoDaSotto;
	/// <summary>
	/// Extra delay added to the enemy respawn interval: 2 seconds while liberaLaStrada is set,
	/// otherwise 0.
	/// </summary>
	float addTime;

	// Terremoto
	GameObject manoSlapScreen;
	/// <summary>
	/// Found through the MANOSLAPSCREEN tag in Start and asked to slap the screen by
	/// InvocaTerremoto.
	/// </summary>
	ManoTerremoto manoTerremotoScr;

	/// <summary>
	/// Flyer cadence: contaFlyer grows on each spawning tick, and a flyer appears once it exceeds
	/// nFlyers; SetStats raises nFlyers to 8 at level 14.
	/// </summary>
	int contaFlyer = 0;
	int nFlyers = 5;

	public GameObject enTutorial;

	public OscillaScript oscillaScr;

	public GameObject gObjSpawner;
	public GameObject scenaKiller;

	public GameObject gameOverObj;

	/// <summary>
	/// Overwritten in Start with a third of GameStats.screenSize.x, truncated to int.
	/// </summary>
	public int maxXToFall = 15;

	public GameObject gobjMOssaFlyingGiant;

	/// <summary>
	/// Flipped by every LanciaMosseFinali call, so the final moves alternate, starting with the
	/// multi-press one.
	/// </summary>
	bool giganteMossaFinale = true;

	public AudioSource sfxAdunata;

	/// <summary>
	/// Public int because HOTween tweens it by name from GoGame; UpdateTilesSpeed copies each
	/// tweened value into GameStats.currentTileSpeed.
	/// </summary>
	public int increaseSpeedTiles;

	public void Awake(){
		// Hidden before any Start runs, so the game-over object appears only when
		// goToAfterTimeScale activates it.
		if(gameOverObj) gameOverObj.SetActive(false);


	}
	
	//  START !!
	public void Start () {

		// An empty setup means the scene was opened without the menu, so a built-in level table is
		// loaded through setupJson to give GameLevels.setLevel data to work with.
		if (GameLevels.basicSetup == string.Empty) {
			Debug.LogWarning ("TEST -- LANCIATO SCENA GAME DA EDITOR > GameLevels.basicSetup è vuoto");
			//TEST
			GameLevels.basicSetup = @"{""_explicitType"":""it.solvilor.db.vo.ResultVO"",""status"":true,""code"":null,""description"":null,""data"":{""L1"":[15,25,3,30,15,60,105,true,15,0.5,0,false,6,false,15,20,5,8,8,12.5,false,false,7,3,7,0.75,false,false,2],""L2"":[15,20,4,25,16,55,85,true,16,0.45,0,false,5,false,15,20,5,8,8,12.5,true,false,7,3,7,0.75,false,false,3],""L3"":[3,23,5,20,17,50,75,true,17,0.42,0,false,5,false,15,20,5,8,8,12.5,true,true,7,3,7,0.75,false,false,4],""L4"":[3,5,3,75,18,45,65,true,13,0.43,0,false,8,false,15,20,5,8,8,12.5,false,false,7,3,7,0.75,false,true,6],""L5"":[7,13,5,15,16,45,60,false,19,0.42,4,false,5,false,15,20,5,8,8,12.5,true,true,7,3,7,0.75,false,true,5],""L6"":[4,16,4,17,17,45,55,true,19,0.4,4,false,5,false,15,20,5,8,8,12.5,true,true,7,3,7,0.75,true,true,5],""L7"":[2,7,3,20,18,45,55,false,15,0.4,4,true,7,false,15,20,5,8,8,12.5,false,false,7,3,7,0.75,true,true,6],""L8"":[16,30,5,14,15,40,55,true,17,0.39,4,false,5,true,15,20,5,8,8,12.5,true,true,7,3,7,0.75,true,true,5],""L9"":[4,12,5,13,17,35,50,true,18,0.39,5,true,5,false,15,20,5,8,8,12.5,true,false,7,3,7,0.75,true,true,6],""L10"":[16,23,4,12,19,35,45,true,17,0.39,7,true,5,true,15,20,5,8,8,12.5,true,false,7,3,7,0.75,true,true,6],""L11"":[3,8,4,17,21,30,45,true,16,0.38,4,false,6,false,15,20,5,8,8,12.5,true,false,7,3,7,0.75,true,true,8],""L12"":[12,24,5,16,18,25,40,true,19,0.37,7,true,6,true,15,20,5,8,8,12.5,true,false,7,3,7,0.75,true,true,7],""L13"":[4,26,7,15,19,23,35,true,20,0.37,2,false,5,false,15,20,5,8,8,12.5,true,true,7,3,7,0.75,true,true,5],""L14"":[25,35,5,14,20,23,30,true,21,0.36,2,false,5,false,15,20,5,8,8,12.5,true,true,7,3,7,0.75,true,true,6],""L15"":[25,35,5,10,20,125,235,true,21,0.4,0,false,999,false,15,20,5,8,8,12.5,true,false,7,3,7,0.75,true,true,5]}}";
			GameLevels.setupJson();

		} 
		// Each scene object is looked up by name only when nothing was assigned in the inspector.
		if(!introMuro) introMuro = GameObject.Find("Intro");
		if(!colosso) colosso = GameObject.Find("Colosso");
		if(!mano) mano = GameObject.Find("ColossoManona");
		if(!sole) sole = GameObject.Find("Bgs/Sole");
		if(!palazzi) palazzi = GameObject.Find("Bgs/PalazziBox");
		if(!freccia) freccia = GameObject.Find("EnemyFreccia");

		// GameStats.hero is preferred; the object named Hero is the fallback when it is unset.
		if(!hero) hero = GameStats.hero;
		if(!hero) hero = GameObject.Find("Hero");

		if(!heroWin) heroWin = GameObject.Find("EndHero");
		if(!heroWin3D) heroWin3D = GameObject.Find("EndHero/wharr1_1");

		// GAME MODE SETUB

		// MODE STORY DEFAULT // OVERRIDE SE UTILE DA CHIAMANTE
		if(GameStats.currentGameMode == string.Empty) {
			// An empty game mode falls back to story; a caller can set another mode before the
			// scene loads.
			GameStats.currentGameMode = GameStats.MODE_STORY;
		} 
		
		// Extreme mode raises extraTileSpeed to 3 and extraEnemyTime to 0.05, which SetStats
		// subtracts from timeToGetEnemy each level; other modes zero the enemy extras but leave
		// extraTileSpeed as it was.
		if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
			GameStats.extraTileSpeed = 3;
			GameStats.extraEnemyTime = 0.05f;
		} else {
			GameStats.extraNoEnemy = 0;
			GameStats.extraEnemyTime = 0;
		}

		// Runs after the mode extras have been set.
		GameStats.ResetForNewGame();

		// Ratio of game-space width to screen pixels, e.g. a game width of 30 on a 1080-pixel
		// screen gives about 0.0278.
		GameStats.screenToPixel = GameStats.screenSize.x / Screen.width;
		currentWorld_PRIVATE = ObscuredPrefs.GetString ("PP_CURRENT_WORLD");
		maxWorldLevel_PRIVATE = ObscuredPrefs.GetInt(currentWorld_PRIVATE) + 1;
		// ******* LIVELLO CORRENTE ******** //
		GameStats.currentLevel = ObscuredPrefs.GetInt ("PP_SEL_LEVEL");
		// Clamps the saved level to 1 through 14: a saved 17 becomes 14 and a saved 0 becomes 1 on
		// the line below.
		if(GameStats.currentLevel >= 15) GameStats.currentLevel = 14;

		currLevel = GameStats.currentLevel;
		if(currLevel < 1) currLevel = GameStats.currentLevel = 1;

		 ControllerSingleton singolaris = ControllerSingleton.Instance;

		
		myGameObj = gameObject;
		myTransform = transform;
		
		myCamera = myCamObj.camera;
		scriptCamera = myCamera.GetComponent(typeof(FadeCameraGame)) as FadeCameraGame;

		segnaDitoTr = segnaDito.transform;
		sciaDito = segnaDito.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
		
		// The fall range used by CreaEnemy3D scales with the screen: a game width of 30 gives 10.
		maxXToFall = (int)(GameStats.screenSize.x/3);

		if(debug) GameStats.currentLevel = currLevel = debugLevel;
		
		ScoreContainer.ResetCounters();
		
		
		
		
		// GESTORI
		gestoreCubi = cubetti.GetComponent(typeof(GestoreCubi)) as GestoreCubi;
		hudMan = uiHud.GetComponent(typeof(HudManager)) as HudManager;
		tilesMan = tilesBox.GetComponent(typeof(TilesManagerFast)) as TilesManagerFast;
		frecciaScript = freccia.GetComponent(typeof(FrecciaMove)) as FrecciaMove;
		particelle = pioggia.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		
		//
		// SETUP COLLEGAMENTI
		colossoScript = colosso.GetComponent(typeof(ColossoScript)) as ColossoScript;
		colossoTr = colosso.transform;
		manoScript = mano.GetComponent(typeof(GestoreManona)) as GestoreManona;

		
		heroScript = hero.GetComponent(typeof(PlayerScriptAdv)) as PlayerScriptAdv;
				
		soleScript = sole.GetComponent(typeof(AnimazioneSole)) as AnimazioneSole;
		palazziScript = palazzi.GetComponent(typeof(ManagerPalazzi)) as ManagerPalazzi;
		
		bomba_trans = bomba.transform;
		bombaScript = bomba.GetComponent(typeof(GestoreBomba)) as GestoreBomba;
		
		scriptBonus = bonus.GetComponent(typeof(BonusGemmaScript)) as BonusGemmaScript;
		
		introMuroScript = introMuro.GetComponent(typeof(IntroGameScript)) as IntroGameScript;


		// The scene must contain an object with this tag, or the next line fails on a null
		// reference.
		manoSlapScreen = GameObject.FindGameObjectWithTag(GameTags.MANOSLAPSCREEN);
		manoTerremotoScr = manoSlapScreen.GetComponent(typeof(ManoTerremoto)) as ManoTerremoto;

		// Infinity mode uses its own duration, levels above 1 use the base duration, and story
		// level 1 lasts 60 seconds; level 1 in any other mode keeps whatever
		// GameStats.level_duration already held.
		if(GameStats.currentGameMode == GameStats.MODE_INFINITY) GameStats.level_duration = GameStats.level_duration_infinity;
		else if(currLevel > 1) GameStats.level_duration = GameStats.level_duration_base;
		else if(currLevel == 1 && GameStats.currentGameMode == GameStats.MODE_STORY) GameStats.level_duration = 60;

		// level_secs is fixed for the whole run. The exact comparisons with level_duration_base
		// (90) in LanciaMossa depend on it.
		level_secs = GameStats.level_duration;

		// START GAME CON LA CHIAMATA ALLA INTRO
		Invoke("GoIntro", 1.2f);
		
		// TEMP
		music.volume = 0.8f;

	}


	/// <summary>
	/// Polls every 0.4 seconds until GameStats.screenSize is set, then marks the game running,
	/// starts the tile manager, sets the tile speed to 1, shakes the camera for timeShakeCamIntro
	/// after a 0.2-second delay and calls GoGame half a second later.
	/// </summary>
	public void GoIntro () {

		if(GameStats.screenSize != null) {
			GameStats.gameIsRunning = true;
			tilesMan.started = true;

			// SETUP STATS
			GameStats.currentTileSpeed = 1;
			//
			// SHAKE INIZIALE
			float delTime = 0.2f;
			TweenParms parms = new TweenParms ()
				.Prop ("position", new Vector3 (-4, -2, 0), true)
					.Id ("startShakeCam")
					.Delay (delTime);
			HOTween.Shake (myCamObj.transform, timeShakeCamIntro, parms, 0.6f, 0.12f);

			// VIBRAZIONE
			inputCtrl = FindObjectOfType (typeof(ControllerSingleton)) as ControllerSingleton;
			// Vibrates only when a ControllerSingleton exists and its vibrazione flag is on.
			if (inputCtrl && inputCtrl.vibrazione)
				Handheld.Vibrate ();

			Invoke("GoGame", 0.5f);
		} else {
			Invoke("GoIntro", 0.4f);
		}



	}
	
	public void TutBoccettaPresa () {
		// Jumps the tutorial to step 5; the next UpdateMe frame moves it on to 5.2 and refreshes
		// the hint.
		GameStats.tutorialStep = 5f;
		hudMan.ShowTutorialStep();
	}

	/// <summary>
	/// Locks the scene for the tutorial (elements frozen, hero x fixed), ramps tile speed from 0 to
	/// tileVel over 2 seconds with ease in-out, and starts the frame loop; the tutorial is skipped
	/// above maxLvlTutorial, in modes other than story and infinity, or when hidden by preference.
	/// </summary>
	public void GoGame () {

		// setup freccia iniziale
		GameStats.elem_dontInterfere = true;
		GameStats.xFissa = true;
		GameStats.player_dontcontroll = false;

		increaseSpeedTiles = 0;
		TweenParms parms = new TweenParms ()
			.Prop ("increaseSpeedTiles", tileVel )
				.OnUpdate(UpdateTilesSpeed)
				.Ease(EaseType.EaseInOutQuad);
		HOTween.To (this, 2, parms);
		if (hudMan) {
			hudMan.StartGame();
			hudMan.ShowTutorialStep();
		}
		// Started by name so that OnHerosDead and StopMeToKill can stop it with
		// StopCoroutine("StartMyGame").
		StartCoroutine("StartMyGame");

		// SE NON sono in modalità story o infinity skippo i livelli?
		if(GameStats.currentLevel > GameStats.maxLvlTutorial || GameStats.currentGameMode != GameStats.MODE_STORY && GameStats.currentGameMode != GameStats.MODE_INFINITY  || GameStats.hideTutorial ) OnSkipTutorial();


	
	}
	
	public void OnSkipTutorial () {
		// The hide preference is written only once; later skips just reset the step and hide the
		// hint.
		if(!GameStats.hideTutorial) {
			ObscuredPrefs.SetInt ("PP_HIDE_TUTORIAL", 1);
			GameStats.hideTutorial = true;
		}
		
		// Step 9 lies past all the tutorial states handled in UpdateMe, which run only at 8 or
		// below, and past OnHerosDead's below-9 check.
		GameStats.tutorialStep = 9f;
		hudMan.HideTutorialStep(0);
		OnEndTutorial();
	}

	/// <summary>
	/// Releases the tutorial locks, applies the current level's stats, starts every entry animation
	/// and schedules the level, enemy, rock, snow, bomb and hand-attack timers; it is reached from
	/// a skip, from tutorial step 8 in UpdateMe, or from OnHerosDead while the tutorial is
	/// unfinished.
	/// </summary>
	public void OnEndTutorial () {
		// The banner and its HUD timer start only for players who are not ad-free.
		if(!BannerUtils.adFree) {
			if(!BannerUtils.adFree) {
			AdmobAd.Instance().ShowBannerAd();
			hudMan.startBannerTimer();
			}
		}

		// SU HERO GROW THREE
		GameStats.elem_dontInterfere = false;
		GameStats.xFissa = false;
		GameStats.player_dontcontroll = false;

		SetStats();
		GameStats.attracter = GameStats.attracterConst;
		// Restores normal time in case the tutorial or an earthquake left it slowed.
		Time.timeScale = 1;



		soleScript.TweenMe();
		
		StartCoroutine (colossoScript.entra());
		
		manoScript.Entra();


		gObjSpawner.SetActive(true);

		introMuroScript.Entra();
		
		scriptBonus.EntraGemma ();
		// First call after one full level: with a 60-second level, levels advance at 60, 120, 180
		// seconds and so on.
		InvokeRepeating ("GoNextLevel", level_secs, level_secs);
		if(do_enemy) {
			// toglie flag controllo
			Invoke("CreaEnemy3D", 2f);
			if(GameStats.mettiRoccia) Invoke("CreaRoccia", 15f);
		}
		
		
		// Snow and the possible bomb start halfway through the first level, e.g. after 30 seconds
		// of a 60-second level; this is scheduled once per run, not per level.
		float dlay = level_secs * 0.5f;
		Invoke("showSnow", dlay);
		if(bombaParteSubito) Invoke("lanciaBomba", mano_attacca_subito_time);
		if(mano_attacca_subito) Invoke("StartManoAttack", mano_attacca_subito_time);

		// CHECK DEBUG SPOSTA COLOSSO !!!
		if(GameStats.currentLevel == 14) colossoScript.SpostaLatoDx();

		// PRIMA DIRLA AGGIUNGI 1
		((TilesManagerFast)GameObject.FindGameObjectWithTag(GameTags.TILESBOX).GetComponent(typeof(TilesManagerFast))).GoTiles();

	}
	
	/// <summary>
	/// Calls UpdateMe once per frame until stopped by name.
	/// </summary>
	public IEnumerator StartMyGame () {
		
		// IL GIOCO PARTE !! LOOP
		while (true) {
			UpdateMe();
			yield return null;
		}
	}
	
	/// <summary>
	/// Keeps a single pending hand attack, due 15 seconds before the level ends: with a 90-second
	/// level it fires 75 seconds after this call.
	/// </summary>
	public void LanciaColosso () {
		
		// POSIZIONE a TEMPO
		CancelInvoke("StartManoAttack");
		Invoke("StartManoAttack", GameStats.level_duration - 15 );
		
	}

	public void StartManoAttack () {
		// Aims at the hero's position at the moment the attack starts.
		StartCoroutine( manoScript.AttaccaHero(hero.transform.position) );
	}

	public void LanciaFlyingGiant () {
		// Ignored while scene elements are frozen.
		if(!GameStats.elem_dontInterfere)gobjMOssaFlyingGiant.SendMessage("BeginAttack");
	}

	/// <summary>
	/// Below level 8: a 70% chance of a flying giant after 18 to 27 seconds and an independent 50%
	/// chance after 35 to 41; levels 8 to 14: a 50% chance after 38 to 41; above 14 none, since the
	/// integer Random.Range excludes its maximum.
	/// </summary>
	public void LanciaFlyerGiant () {
		
		// POSIZIONE a TEMPO
		if(currLevel <= 14) {
			
			if(currLevel < 8) {
				
				if(Random.value < 0.7f) Invoke("LanciaFlyingGiant", Random.Range (18, 28));
				if(Random.value < 0.5f) Invoke("LanciaFlyingGiant", Random.Range (35, 42));
			} else {
				if(Random.value < 0.5f) Invoke("LanciaFlyingGiant", Random.Range (38, 42));
			}
		}
	}

	/// <summary>
	/// From level 2 on, replaces any pending mossa and adunata. Levels below 8 and level 14 get one
	/// mossa; levels 8 to 13 get two, the second later than the first. The delays depend on whether
	/// the level has the base duration; story-mode level 15 gets none.
	/// </summary>
	public void LanciaMossa () {

		if(currLevel > 1) {
			// POSIZIONE a TEMPO
			CancelInvoke("LanciaAdunata");
			CancelInvoke("MossaStart");
			
			// limite tempo adunata
			float limitAdunata = 15f;

			if(GameStats.currentGameMode == GameStats.MODE_INFINITY || currLevel <= 14) {

			if(currLevel < 8 || currLevel == 14) {
				if(level_secs == GameStats.level_duration_base) timeToMossa = Random.Range(40f, 60f);
				else timeToMossa = Random.Range(25f, 32f);
				Invoke("MossaStart", timeToMossa);
			} else {
				if(level_secs == GameStats.level_duration_base) {
					timeToMossa = Random.Range(20f, 30f);
					Invoke("MossaStart", timeToMossa );
					timeToMossa = Random.Range(50f, 60f);
					Invoke("MossaStart", timeToMossa );
				} else {
					timeToMossa = Random.Range(10f, 12f);
					Invoke("MossaStart", timeToMossa );
					timeToMossa = Random.Range(30f, 33f);
					Invoke("MossaStart", timeToMossa );
					limitAdunata = 12;
				}
			}
			// Uses the last mossa delay: a short level 9 with a second mossa at 31 seconds
			// schedules the adunata 10 to 12 seconds earlier, at about 19 to 21 seconds.
			if(GameStats.levelWithAdunata) Invoke("LanciaAdunata", timeToMossa - Random.Range(10f, limitAdunata) );
			}
		}
	}
	
	/// <summary>
	/// Starts an army wave: long tile runs and armyAttack, which makes CreaEnemy3D spawn on every
	/// tick. Levels 4 to 9 attack for 0–2 and 3–6.2 seconds, levels 10 and up for 0–2 and 8–10, and
	/// lower levels for 0–3.
	/// </summary>
	public void LanciaAdunata () {
		
		sfxAdunata.Play();
		GameStats.n_TileLunga = 45;
		GameStats.armyAttack = true;
		
		if (currLevel > 3 && currLevel < 10) {
			Invoke("StopAdunata", 2.0f);
			Invoke("NewAdunata", 3f);
			Invoke("StopAdunata", 3.0f+3.2f);
		} else if (currLevel >= 10) {
			Invoke ("StopAdunata", 2);
			Invoke ("NewAdunata", 2 + 6);
			Invoke ("EndAdunata", 2+ 6 + 2);
		} else Invoke("StopAdunata", 3f);
		
	}
	
	public void StopAdunata () {
		GameStats.armyAttack = false;
	}
	
	public void NewAdunata () {
		
		GameStats.armyAttack = true;

	}
	
	
	/// <summary>
	/// Same as StopAdunata; closes the second burst in the level 10-and-up sequence.
	/// </summary>
	public void EndAdunata () {
		GameStats.armyAttack = false;	
	}
	
	
	/// <summary>
	/// Picks one of two moves with even odds: the multi-press move on gestoreMossa, or a cleared
	/// road with a long tile run, set to 15 tiles except at level 15.
	/// </summary>
	public void MossaStart () {

		if(Random.value < 0.5f) gestoreMossa.SendMessage("GoMossaMultiPress");
		else
		{
			if(currLevel != 15) GameStats.n_TileLunga = 15;
			GameStats.liberaLaStrada = true;
			GameStats.creaGrTileLungoN = true;
		}

		
	}

	public void LanciaMosseFinali () {
		// Lowers the tiles for the final moves, then alternates the move type on each call.
		GameStats.lowYtile = true;
		if(giganteMossaFinale) gestoreMossa.SendMessage("GoMossaMultiPressFinal");
		else {
			GameStats.n_TileLunga = 15;
			GameStats.liberaLaStrada = true;
			GameStats.creaGrTileLungoN = true;
		}
		giganteMossaFinale = !giganteMossaFinale;
	}

	public void GoOscilla () {
		GameStats.oscilla = true;
		oscillaScr.StartOscilla();
	} 
	
	
	public void showSnow () {
		// Particles start here; from bombaParteAlLivello onward the bomb launch chain starts too.
		particelle.emit = true;
		if(GameStats.currentLevel >= bombaParteAlLivello) lanciaBomba ();
	}

	public void UpdateTilesSpeed () {
		// Tween update callback of GoGame's speed ramp.
		GameStats.currentTileSpeed = increaseSpeedTiles;
	}

	
	/// <summary>
	/// Called every level_secs by InvokeRepeating: plays the checkpoint sound, advances the level
	/// and reapplies stats; from level 13 on the colosso is moved to the right side each time.
	/// </summary>
	public void GoNextLevel () {
		sfxCheckPoint.Play();
		currLevel++;
		GameStats.currentLevel = currLevel;
		if (hudMan) hudMan.ShowCheckpoint();

		// se sono > del colosso di lvl 12 pigli la mano
		if(currLevel >= 13) colossoScript.SpostaLatoDx();

		SetStats();
		// One rock chain at a time: CreaRoccia already reschedules itself.
		CancelInvoke("CreaRoccia");
		if(GameStats.mettiRoccia) Invoke("CreaRoccia", 10f);
	}
	
	/// <summary>
	/// Randomizes the infinity stage: spawn interval 0.2 to 0.4 seconds, maxNoEnemy 3 to 5, or 6
	/// only when the float range returns its maximum, swipe time 4 to 4.5, and a flyer group size
	/// of 0 or 1.
	/// </summary>
	public void GetNewLvl_infinity () {
		GameStats.timeToGetEnemy = Random.Range(0.2f, 0.4f);
		GameStats.maxNoEnemy = (int) Random.Range(3f, 6f);
		GameStats.limitSwipeTime = Random.Range(4f, 4.5f);
		
		// Minimum emission 10 to 29; the maximum is drawn between it and ten more.
		particelle.minEmission = Random.Range (10, 30);
		particelle.maxEmission = Random.Range (particelle.minEmission, particelle.minEmission + 10);
		Vector3 nVelocity_orizz = particelle.worldVelocity;
		float nForce = Random.Range(-5f, -1f);
		nVelocity_orizz.x = nForce;
		particelle.worldVelocity = nVelocity_orizz;
		
		Vector3 nVelocity_vert = particelle.worldVelocity;
		float nForceY = Random.Range(-2, -0.5f);
		nVelocity_vert.y = nForceY;
		particelle.worldVelocity = nVelocity_vert;
		particelle.maxSize = Random.Range(0.4f, 1.3f);
		// Fades the particles to red after a 4-second pause, as in changeParticles.
		StartCoroutine(changeParticles(Color.red));
		
		GameStats.throwArrow = true;
		GameStats.n_TileLunga = 14;
		
		// gruppo flyer
		GameStats.gruppoFlyerN = Random.Range(0, 2);
		
	}
	
	/// <summary>
	/// Entered from UpdateMe when showHeroWin is raised: stops all scheduled events, triggers the
	/// final jump and win backdrop, saves progress, collapses the colosso and fades the music out.
	/// </summary>
	public void killBoss () {
		
		
		KillInvokes ();

		
		GameStats.finalJump = true;

		hudMan.HideEnd ();
		hudMan.ShowBgNeroWin();

		// Se sono al livello massimo salvo!
		
		if(currLevel > maxWorldLevel_PRIVATE) ObscuredPrefs.SetInt (currentWorld_PRIVATE, currLevel-1);

		colossoScript.crolla();

		// SE BOSS KILLATO > SETTA MONDO
		HOTween.To (music, 1, new TweenParms().Id ("fadeMusic").Prop ("volume", 0).Delay (1).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(goToGameWin));

	}
	
	public void showVideo () {
		// Raises the end-video flag and plays the ending movie full screen with hidden controls.
		GameStats.showEndVideo1 = true;
		Handheld.PlayFullScreenMovie ("colossus_end_ch1_16_9.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
	}




	/// <summary>
	/// Stops emission, waits 4 scaled seconds, sets the first three colour keys to newColor and
	/// resumes; the particle animator needs at least three colour entries.
	/// </summary>
	public IEnumerator changeParticles (Color newColor) {
		
		//aspetto 4 secondi poi inizio a cambiare dolcemente il colore attorno
		
		particelle.emit=false;

		yield return new WaitForSeconds(4);

		ParticleAnimator particleAnimator = (ParticleAnimator) particelle.GetComponent(typeof(ParticleAnimator));
		Color[]		modifiedColors = particleAnimator.colorAnimation;
		modifiedColors[0] = newColor;
		modifiedColors[1] = newColor;
		modifiedColors[2] = newColor;

		particleAnimator.colorAnimation=modifiedColors;
		particelle.emit=true;
	}
	
	public void timeToGetEaten () {
		colossoScript.mangiaHero(hero.transform.position);
	}
	
	/// <summary>
	/// Finishes the tutorial first if it was still running, then tells every child HeroIsDead,
	/// stops the frame loop and all scheduled events, and fades the music before goToGameOver.
	/// </summary>
	public void OnHerosDead () {
		if(GameStats.tutorialStep < 9) OnEndTutorial();
		sfxDead.PlayDelayed(0.5f);

		// Zeroing tile_brake and xSwipeDelimiter stops tile braking and swipe limits from
		// lingering into the death sequence.
		GameStats.tile_brake = 0;
		GameStats.xSwipeDelimiter = 0;

		gameObject.BroadcastMessage("HeroIsDead", 0, SendMessageOptions.DontRequireReceiver);
		StopCoroutine ("StartMyGame");
		if (hudMan) {
			StartCoroutine(hudMan.ShowDead());
			hudMan.muovi_pp = false;
		}

		KillInvokes ();
		GameStats.gameIsRunning = false;
		GameStats.throwArrow = false;

		// The colosso leaves only when the hero was not eaten.
		if (!GameStats.becomeMeal) colossoScript.esci ();

		// This fade runs on scaled time, unlike the one in killBoss.
		HOTween.To (music, 1, new TweenParms().Prop ("volume", 0).Delay (1).OnComplete(goToGameOver));
	}
	
	
	/// <summary>
	/// Same stop as a death, without the sound, HUD, music fade or scene change.
	/// </summary>
	public void StopMeToKill () {
		
		gameObject.BroadcastMessage("HeroIsDead", 0, SendMessageOptions.DontRequireReceiver);
		StopCoroutine ("StartMyGame");
		KillInvokes ();
	}
	
	/// <summary>
	/// Only the methods named here are cancelled; it also stops the arrow and bonus tweens and
	/// destroys both objects.
	/// </summary>
	public void KillInvokes () {
		
		CancelInvoke ("LanciaAdunata");
		CancelInvoke ("StopAdunata");
		CancelInvoke ("NewAdunata");
		CancelInvoke ("EndAdunata");
		CancelInvoke ("GoNextLevel");
		CancelInvoke ("CreaEnemy3D");
		CancelInvoke ("CreaRoccia");
		CancelInvoke ("GoGame");
		CancelInvoke ("StartManoAttack");
		
		CancelInvoke ("showSnow");
		CancelInvoke ("MossaStart");
		CancelInvoke ("LanciaFlyingGiant");
		CancelInvoke ("LanciaFlyingGiant");
		
		particelle.emit = false;
		frecciaScript.StopMyTween();
		scriptBonus.StopMyTween();
		
		Destroy (bonus);
		Destroy (freccia);
	}
	
	/// <summary>
	/// Clears move state, saves world progress, and stores currLevel as the selected level so the
	/// next run starts there.
	/// </summary>
	public void goToGameOver () {


		resetMosse ();

		if(currLevel > maxWorldLevel_PRIVATE) ObscuredPrefs.SetInt (currentWorld_PRIVATE, currLevel-1);

		ObscuredPrefs.SetInt("PP_SEL_LEVEL", currLevel);
		
		// Normal time lets the one-second wait in the coroutine last one real second.
		Time.timeScale = 1;
		StartCoroutine(goToAfterTimeScale());

	}

	/// <summary>
	/// After a second, kills every tween, empties the spawner list, destroys the scene's objects
	/// and shows the game-over object.
	/// </summary>
	public IEnumerator goToAfterTimeScale () {
		yield return new WaitForSeconds(1);
		HOTween.Kill();
		Spawner.KillMyList();
		Spawner.spawner = null;
		ScenaDestroyer scrDestroy = scenaKiller.GetComponent(typeof(ScenaDestroyer)) as ScenaDestroyer;
		scrDestroy.KillAllObjs();
		gameOverObj.SetActive(true);
	}


	/// <summary>
	/// Plays the ending movie, then clears move state and saves progress the same way as
	/// goToGameOver.
	/// </summary>
	public void goToGameWin () {


		Time.timeScale = 1;
		showVideo ();

		resetMosse ();

		if(currLevel > maxWorldLevel_PRIVATE) ObscuredPrefs.SetInt (currentWorld_PRIVATE, currLevel-1);

		ObscuredPrefs.SetInt("PP_SEL_LEVEL", currLevel);

		StartCoroutine(onTimeScaleOkNowWin());

	}

	/// <summary>
	/// Clears tweens, spawner and scene objects as in goToAfterTimeScale, then loads the win scene.
	/// </summary>
	public IEnumerator onTimeScaleOkNowWin () {
		yield return new WaitForSeconds(1);
		HOTween.Kill();
		Spawner.KillMyList();
		Spawner.spawner = null;
		ScenaDestroyer scrDestroy = scenaKiller.GetComponent(typeof(ScenaDestroyer)) as ScenaDestroyer;
		scrDestroy.KillAllObjs();
		Application.LoadLevel("7GameWin");

	}
	/// <summary>
	/// Resets the move and input flags on static GameStats, which outlive the scene, and removes
	/// the flying giant, asking it to clean up first if it is active.
	/// </summary>
	public void resetMosse () {

		if(gobjMOssaFlyingGiant !=null && gobjMOssaFlyingGiant.activeInHierarchy)gobjMOssaFlyingGiant.SendMessage("DestroyMe");
		Destroy(gobjMOssaFlyingGiant);

		GameStats.mossa_sidesPress = false;
		GameStats.xFissa = false;
		GameStats.hideTiles = false;
		GameStats.tile_brake = 0;
		GameStats.liberaLaStrada = false;
		GameStats.elem_dontInterfere = false;
 		GameStats.mossa_swipeRuna = false;	
		GameStats.swipeEndState = false;	
		GameStats.swipeEnded = false;
		GameStats.lowYtile = false;
		GameStats.stopSpikes = false;
		GameStats.mossa_multiPress = false;
		GameStats.start_multiPress = false;
		GameStats.player_dontcontroll = false;
		GameStats.canControl = true;
		GameStats.mossa_numTouch = 0;
		GameStats.n_TileLunga = 15;
		GameStats.creaGrTileLungoN = false;

	}



	public void OnKilledTutorialEnemy () {
		// Three seconds after the tutorial enemy dies, step 4 is set, which UpdateMe turns into
		// 4.1 after hiding that enemy.
		Invoke ("OnEnemyTutorialOut", 3f);
	}


	public void OnEnemyTutorialOut () {
		GameStats.tutorialStep = 4f;
	}
	
	
	/// <summary>
	/// Per-frame logic, skipped while paused. With the game running and the hero alive it updates
	/// hero, HUD and tiles, checks for the win, ticks the bomb, runs tutorial steps, handles input
	/// for the active move, and serves bomb and earthquake requests; otherwise tile speed decays.
	/// </summary>
	public void UpdateMe () {
		
		if(GameStats.pause_active == false) {
			
			if(GameStats.gameIsRunning && !GameStats.heroIsDead) {
				
				
				if(GameStats.player_dontcontroll == false && heroScript) heroScript.UpdateMe();
				if (hudMan) hudMan.UpdateMe();
				if(GameStats.tilesCreated) tilesMan.UpdateMe();
	
				if(GameStats.showHeroWin) {
					GameStats.showHeroWin = false;
					heroScript.debugMode = true;
					GameStats.xFissaBoccettaAttiva = true;

					killBoss();

				}
				
				
				
				
				
				
				// The bomb runs only from bombaParteAlLivello onward.
				if(bomba_trans && GameStats.currentLevel >= bombaParteAlLivello) {
					bombaScript.UpdateMe ();
					
					if(bomba_trans.position.x >= limiteX_bomba) {
					} else {
						bombaScript.resetMe();
						Invoke("lanciaBomba", Random.Range(15,25));
					}
				}


				// Holds the combo start at the current time until the tutorial is over. Steps 2,
				// 3, 3.5 and 4.5 refresh the hint each frame; 4, 4.3, 5, 6 and 7 advance to 4.1,
				// 5, 5.2, 6.2 and 7.2; 8 ends the tutorial. Other values wait here until
				// tutorialStep changes.
				if(GameStats.tutorialStep <= 8) {
					ScoreContainer.startTimeCombo = Time.time;
					if(GameStats.tutorialStep == 2) {
						hudMan.ShowTutorialStep();
					} else if(GameStats.tutorialStep == 3) {
						hudMan.ShowTutorialStep();
					} else if(GameStats.tutorialStep == 3.5f) {
						enTutorial.SetActive(true);
						hudMan.ShowTutorialStep();

					} else if(GameStats.tutorialStep == 4f) {
						if(enTutorial) enTutorial.SetActive(false);
						hudMan.ShowTutorialStep();
						GameStats.tutorialStep = 4.1f;
						
					} else if(GameStats.tutorialStep == 4.3f) {
						GameStats.xFissa = false;
						GameStats.tutorialStep = 5f;
						hudMan.ShowTutorialStep();
						
					} else if(GameStats.tutorialStep == 4.5f) {
						hudMan.ShowTutorialStep();
						// solo se entra boccetta
					} else if(GameStats.tutorialStep == 5f) {
						GameStats.tutorialStep = 5.2f;
						hudMan.ShowTutorialStep();
					} else if(GameStats.tutorialStep == 6f) {
						hudMan.ShowTutorialStep();
						GameStats.tutorialStep = 6.2f;
					}  else if(GameStats.tutorialStep == 7f) {
						hudMan.ShowTutorialStep();
						GameStats.tutorialStep = 7.2f;
					} else if(GameStats.tutorialStep == 8f) {
						hudMan.ShowTutorialStep();
						OnEndTutorial();
					}
				}

				
				// Input branches are exclusive, in order: rune swipe, hand entry, sides press,
				// enemy swipe. Here each finger move whose ray hits something within 100 units
				// tweens the marker there over 0.1 seconds, ignoring timeScale, and each tween
				// step checks the cubes for hits.
				if(GameStats.mossa_swipeRuna || debugSwipe) {
					if (Input.touchCount > 0) {
					    Touch touch = Input.GetTouch(0);
					    if (touch.phase == TouchPhase.Moved) {
							Ray ray = myCamera.ScreenPointToRay(touch.position);
							if (Physics.Raycast(ray, 100)) {
								Vector3 nPos = ray.origin;
								nPos.z = zDito;
								
								ChangeSwipeTrailDuration(0.1f);
								
								HOTween.To (segnaDitoTr, 0.1f, 
										new TweenParms()
											.Prop("position", nPos, false)
											.Ease (EaseType.Linear)
											.UpdateType(UpdateType.TimeScaleIndependentUpdate)
											.OnUpdate(OnUpdateSwipe)
										);
								
								
							}
							
						}
					}
				} else if(GameStats.colosso_EntraMano) {
					// While the hand enters, the marker follows the finger at depth 24 with a
					// longer trail; on release it snaps back to depth -8.
					if (Input.touchCount > 0) {
					    Touch touch = Input.GetTouch(0);
					    if (touch.phase == TouchPhase.Moved) {
							Ray ray = myCamera.ScreenPointToRay(touch.position);
							if (Physics.Raycast(ray, 100)) {
								Vector3 nPos = ray.origin;
								nPos.z = 24;
								
								ChangeSwipeTrailDuration(0.3f);
								
								HOTween.To (segnaDitoTr, 0.1f, 
										new TweenParms()
											.Prop("position", nPos, false)
											.Ease (EaseType.Linear)
										);
							}
						} else if(touch.phase == TouchPhase.Ended) {
							int zNewDito = -8;
							Vector3 fixPosDito = segnaDitoTr.position;
							fixPosDito.z = zNewDito;
							segnaDitoTr.position = fixPosDito;
							

						}
					}
				} else if(GameStats.mossa_sidesPress || debugSidesPress) {
					// Each new touch reports a press to the HUD with latoDestro false and lowers
					// the colosso by 0.1 units.
					if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch(0);
						if(Input.touchCount > 0 && touch.phase == TouchPhase.Began) {
							bool latoDestro = false;
							hudMan.CheckSidesTouch( latoDestro );
							float nColossoY = colossoTr.position.y - 0.1f;
							Vector3 posColosso = colossoTr.position;
							posColosso.y = nColossoY;
							colossoTr.position = posColosso;

						}
					}
				} else if(GameStats.mossa_swipeNemici) {
					// Moves the marker along the finger as in the rune swipe, but without the
					// trail change or cube checks.
					if (Input.touchCount > 0) {
						if(Input.GetTouch(0).phase == TouchPhase.Moved) {
							Ray ray = myCamera.ScreenPointToRay(Input.GetTouch(0).position);
							RaycastHit hit = new RaycastHit();
							if (Physics.Raycast(ray, 100)) {
								Vector3 nPos = ray.origin;
								nPos.z = zDito;
								HOTween.To (segnaDitoTr, 0.1f, 
									new TweenParms()
										.Prop("position", nPos, false)
										.Ease (EaseType.Linear)
										.UpdateType(UpdateType.TimeScaleIndependentUpdate)
										.OnComplete(OnEndEnemySwipe)
									);
							}
						}
					}
				}
				
				// Bomb and earthquake requests are raised as GameStats flags and consumed here on
				// the next running frame.
				if(GameStats.InvocaBomba) InvocaBomba();
				if(GameStats.InvocaTerremoto) InvocaTerremoto();
				
			} else {
				// With the game stopped or the hero dead, speed decays tenfold each frame, e.g.
				// 12, 1.2, 0.12.
				GameStats.tileSpeed = 0;
				GameStats.currentTileSpeed *= 0.1f;
			}
				
			// DEBUG SPEED
			if(debugSpeed) GameStats.currentTileSpeed = GameStats.tileSpeed = newSpeedVal;
		}
	}
	
	public void OnEndEnemySwipe () {
	}

	public void OnUpdateSwipe () {
		// Cube hits are checked only until the swipe has ended.
		if(!GameStats.swipeEnded) gestoreCubi.CheckHittenChild ();
	}

	/// <summary>
	/// When allowed, a rock appears with a 30% chance just right of the tiles; it always
	/// reschedules itself every 10 seconds while mettiRoccia holds.
	/// </summary>
	public void CreaRoccia () {
		
		if(!GameStats.elem_dontInterfere && do_enemy && Random.value > 0.7f) {
			
			Vector3 placeToSpawn = Vector3.zero;
			placeToSpawn.z = 21;//z temporaneo
			bool che_gruppo = GameStats.fineGruppo;
			GameObject enemySpawn = Spawner.Spawn(enemyRoccia, new Vector3(0, 0, -2), Quaternion.identity);
			enemySpawn.transform.parent = myTransform;
			placeToSpawn.y = GameStats.hTilesNuove;
			// Spawn x ahead of the right edge, e.g. an edge at 20 with tile speed 12 gives 20.12
			// plus 3.5 to 8.
			placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
			
			// ruota solo
			Roccia scriptMagic = enemySpawn.GetComponent(typeof(Roccia)) as Roccia;
			// Rocks are thrown harder and rotate a little more from level 8 on.
			if(currLevel < 8) {
				scriptMagic.force = 7.5f;
				scriptMagic.rotazione = 170;
			} else {
				scriptMagic.force = 10;
				scriptMagic.rotazione = 180;
			}
			
			enemySpawn.transform.position = placeToSpawn;
		}
		
		if(GameStats.mettiRoccia) Invoke("CreaRoccia", 10f);
		
	}
	
	
	
	/// <summary>
	/// Spawns at most one regular enemy every maxNoEnemy+1 ticks, plus occasional flyers. With
	/// maxNoEnemy 3 the counter goes 0, 1, 2, 3 and the fourth tick spawns. An army attack forces a
	/// spawn on every tick. The chain pauses spawning while barricades act or elements are frozen,
	/// but reschedules itself whenever do_enemy is true.
	/// </summary>
	public void CreaEnemy3D () {
		if(do_enemy && !GameStats.elem_dontInterfere && GameStats.barricateInAction == 0) { 
			
			if(GameStats.armyAttack) noEnemy = GameStats.maxNoEnemy+1;
			if(noEnemy >= GameStats.maxNoEnemy) {
				noEnemy = 0;
				float forceX = 3;
				float addForceY = 0;
				Vector3 placeToSpawn = Vector3.zero;
				placeToSpawn.z = 21;//z temporaneo
				float randEnemy = Random.value;
				bool che_gruppo = GameStats.fineGruppo;


				// A flyer spawns in addition to the regular enemy. With nFlyers 5 it appears when
				// contaFlyer reaches 6; if gruppoFlyerN is 1 the counter resets to 0, giving one
				// flyer every seven spawning ticks, while a gruppoFlyerN of 10 lets flyers follow
				// on consecutive ticks until the counter passes 10.
				if(contaFlyer > nFlyers && GameStats.currentLevel > 5) {
					GameObject enemySpawn = Spawner.Spawn(enemyFlyer01, new Vector3(0, 0, -2), Quaternion.identity);
					enemySpawn.transform.parent = myTransform;
					enemySpawn.layer = 9;
					forceX = Random.Range(GameStats.minForzaX, GameStats.maxForzaX);
					SparoCannoneFlyer scrEnFlyer = enemySpawn.GetComponent(typeof(SparoCannoneFlyer)) as SparoCannoneFlyer;
					scrEnFlyer.startY = placeToSpawn.y = GameStats.hTilesNuove + Random.Range(1f, 6f) + 2;
					scrEnFlyer.incremento = Random.Range(2f, 5.5f);
					placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
					enemySpawn.transform.position = placeToSpawn;
					scrEnFlyer.force = forceX;
					scrEnFlyer.si_muove = true;
					scrEnFlyer.si_muove_y = true;
					scrEnFlyer.ondeggia_y = true;
					scrEnFlyer.forceY = Random.Range(-3.5f, 0);
					
					contaFlyer++;
					
					// default è 5
					if(contaFlyer > GameStats.gruppoFlyerN) contaFlyer = 0;
					
				} else contaFlyer++;

				// Level 1 always gets the first type; elsewhere a roll below 0.3 gives it, below
				// 0.6 the second type, otherwise one of the later types.
				if(randEnemy < 0.3f || GameStats.currentLevel == 1) {
					// enemy 1 liv 1
					GameObject enemySpawn = Spawner.Spawn(enemy3D1, new Vector3(0, 0, -2), Quaternion.identity);
					enemySpawn.layer = 9;
					forceX = Random.Range(GameStats.minForzaX_start, GameStats.maxForzaX_start);
					enemySpawn.transform.parent = myTransform;
					SparoCannone scrEn1 = enemySpawn.GetComponent(typeof(SparoCannone)) as SparoCannone;
					
					// Outside a group, 70% of first-type enemies use the loose patterns; the rest
					// run along the tile surface.
					if(Random.value > 0.3f && !che_gruppo) {
						// righe stivate > corre in su in modo sciolto (fisso se gruppo)
						if(Random.value > 0.5f) {
							
							// Half of the loose ones drop from above the screen; 5% of those form
							// a stationary pack 5 to 10 units left of the right edge.
							addForceY = GameStats.screenSize.y + Random.Range(1f, 6f);
							placeToSpawn.y = addForceY;
							if(Random.value > 0.95f) {
								// stivati
								addForceY = -Random.Range(5f, 10f);
								placeToSpawn.x = GameStats.bordoDestro + addForceY;
								forceX = 0;
								scrEn1.si_muove = false;
							} else {
								// normali
								addForceY = -Random.Range(-13f, -10f);
								placeToSpawn.x = GameStats.bordoDestro + addForceY;
								forceX = Random.Range(GameStats.minForzaX_middle, GameStats.maxForzaX_middle);
								scrEn1.si_muove = true;
							}
							
						} else {
							// righe "corridore" > posizione s costante tranne se siamo in gruppo
							forceX = Random.Range(GameStats.minForzaX_start, GameStats.minForzaX_start-2.5f);
							addForceY = GameStats.hTilesNuove + Random.Range(10f, 15f);
							placeToSpawn.y = addForceY;
							
							addForceY = Random.Range(6.5f, 18f);
							placeToSpawn.x = GameStats.bordoDestro + addForceY;
							scrEn1.si_muove = true;
						}
						enemySpawn.name = "enemyGen1_corridore_1_"+forceX;
					} else {
						// righe "corridore" > posizione s costante tranne se siamo in gruppo
						forceX = Random.Range(GameStats.minForzaX_start, GameStats.maxForzaX_start);
						placeToSpawn.y = GameStats.hTilesNuove + 0.5f;
						placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
						scrEn1.si_muove = true;
						enemySpawn.name = "enemyGen1_corridore_2"+forceX;
					}
					
					scrEn1.force = forceX;
					enemySpawn.transform.position = placeToSpawn;

					
				} else if(randEnemy < 0.6f) {
					
					// enemy 2
					GameObject enemySpawn = Spawner.Spawn(enemy3D2, new Vector3(0, 0, -2), Quaternion.identity);
					enemySpawn.layer = 9;
					forceX = 0;
					enemySpawn.transform.parent = myTransform;
					SparoCannoneEl2 scriptEnemy2 = enemySpawn.GetComponent(typeof(SparoCannoneEl2)) as SparoCannoneEl2;
					scriptEnemy2.myForce = Random.Range(3.5f, 10f);
					scriptEnemy2.si_muove = false;
					
					// Outside a group this always drops the enemy from above, 3.5 to 18 units
					// right of the edge; inside a group 70% drop and the rest start on the tiles.
					if(Random.value > 0.3f || !che_gruppo) {
						addForceY = GameStats.screenSize.y + Random.Range(3f, 6f);
						placeToSpawn.y = addForceY;
						
						addForceY = -Random.Range(2.5f, maxXToFall);
						scriptEnemy2.si_muove = true;
						addForceY = Random.Range(3.5f, 18f);
						placeToSpawn.x = GameStats.bordoDestro + addForceY;
					} else {
						placeToSpawn.y = GameStats.hTilesNuove + 0.5f;
						placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
						scriptEnemy2.si_muove = true;
					}
					
					scriptEnemy2.force = forceX;
					enemySpawn.transform.position = placeToSpawn;
				} else if(randEnemy < 1) {
					
					GameObject enemySpawn = null;
					
					// gen 3 bis

					float whichEnemy = Random.value;
					
					// The pool widens with level: above 8, four prefabs at 25% each; levels 5 to
					// 8, three at about a third; levels 1 to 4, two at half.
					if(GameStats.currentLevel > 8) {
						if(whichEnemy <= 0.25f) 
							enemySpawn = Spawner.Spawn(enemy3D3, new Vector3(0, 0, -2), Quaternion.identity);
						else if(whichEnemy <= 0.5f)
							enemySpawn = Spawner.Spawn(enemy3D4, new Vector3(0, 0, -2), Quaternion.identity);
						else if(whichEnemy <= 0.75f)
							enemySpawn = Spawner.Spawn(enemy3D5, new Vector3(0, 0, -2), Quaternion.identity);
						else
							enemySpawn = Spawner.Spawn(enemy3D6gigante, new Vector3(0, 0, -2), Quaternion.identity);
					} else if (GameStats.currentLevel > 4) {
						if(whichEnemy <= 0.33f) 
							enemySpawn = Spawner.Spawn(enemy3D3, new Vector3(0, 0, -2), Quaternion.identity);
						else if(whichEnemy <= 0.66f)
							enemySpawn = Spawner.Spawn(enemy3D4, new Vector3(0, 0, -2), Quaternion.identity);
						else
							enemySpawn = Spawner.Spawn(enemy3D5, new Vector3(0, 0, -2), Quaternion.identity);
					} else {
						if(whichEnemy <= 0.50f) 
							enemySpawn = Spawner.Spawn(enemy3D3, new Vector3(0, 0, -2), Quaternion.identity);
						else 
							enemySpawn = Spawner.Spawn(enemy3D4, new Vector3(0, 0, -2), Quaternion.identity);
					}
					enemySpawn.layer = 9;
					enemySpawn.transform.parent = myTransform;
					
					placeToSpawn.y = GameStats.hTilesNuove + 1;
					placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
					
					// Each prefab in this pool must carry SparoCannoneEl4, or the following lines
					// fail on a null reference.
					SparoCannoneEl4 scrCanEl4 = enemySpawn.GetComponent(typeof(SparoCannoneEl4)) as SparoCannoneEl4;
					float probCorrere = 0.5f;
					scrCanEl4.probDiCorrere = probCorrere;
					
					// When dropped, 75% walk in from 4 units right of the edge with force 6.5 to
					// 18, and 25% stand still between 2.5 and maxXToFall units left of it, e.g.
					// 2.5 to 10 with a game width of 30.
					if(Random.value > 0.5f || !che_gruppo) {
						addForceY = GameStats.screenSize.y + Random.Range(3f, 6f);
						placeToSpawn.y = addForceY;
						addForceY = -Random.Range(2.5f, maxXToFall);
						if(Random.value < 0.75f) {
							// < 75 % = cammina
							addForceY = 4;
							scrCanEl4.si_muove = true;
							scrCanEl4.force = Random.Range(6.5f, 18f);
							enemySpawn.name = "enemyGen3_1_1"+"_"+Random.value;
						} else {
							// > 75 % = stai fermo
							scrCanEl4.si_muove = false;
							scrCanEl4.force = 0;
							enemySpawn.name = "enemyGen3_1_2"+"_"+Random.value;
						}
						placeToSpawn.x = GameStats.bordoDestro + addForceY;
					} else {
						placeToSpawn.y = GameStats.hTilesNuove + 0.5f;
						placeToSpawn.x = GameStats.bordoDestro + GameStats.currentTileSpeed * 0.01f + Random.Range(3.5f, 8f);
						scrCanEl4.force = Random.Range(3.5f, 8f);
						scrCanEl4.si_muove = true;
						enemySpawn.name = "enemyGen3_2_"+Random.value;
					}
					
					enemySpawn.transform.position = placeToSpawn;
				} 
			} else noEnemy++;
		}

		if(GameStats.liberaLaStrada) addTime = 2;
		else addTime = 0;

		// Next tick after the enemy interval plus jitter, e.g. 0.4 seconds gives 0.2 to 0.45, or 2
		// seconds more while the road is being cleared.
		if(do_enemy) Invoke ("CreaEnemy3D", GameStats.timeToGetEnemy + addTime + Random.Range(-0.2f, 0.05f));
	}
	
	// CREA BOMBA
	public void lanciaBomba () {
		
		// Drops the bomb with a 50% chance when nothing blocks it; otherwise retries in 5 seconds.
		// After a drop, the next launch comes from UpdateMe's reset.
		if(Random.value > 0.5f && !GameStats.elem_dontInterfere && !GameStats.mossa_multiPress && GameStats.throwBomba) bombaScript.cadi();
		else Invoke ("lanciaBomba", 5);
		
	}

	/// <summary>
	/// Consumes the request, slows time to 0.05 and tells children of this object and of the tile
	/// manager HitByTerremoto. The 0.06-second Invoke runs on scaled time, so the shake begins
	/// about 1.2 real seconds later.
	/// </summary>
	public void InvocaTerremoto () {
		GameStats.InvocaTerremoto = false;
		GameStats.TerremotoInAction = true;
		manoTerremotoScr.SlapScreen();
		Invoke ("TerremotoInCorso", 0.06f);
		GameStats.current_timeScale = Time.timeScale = 0.05f;
		gameObject.BroadcastMessage("HitByTerremoto", SendMessageOptions.DontRequireReceiver);
		tilesMan.BroadcastMessage("HitByTerremoto", SendMessageOptions.DontRequireReceiver);
	}

	public void TerremotoInCorso () {
		TweenParms parms = new TweenParms ()
			.Prop ("position", new Vector3 (-4, -2, 0), true)
				.Id ("camShakeTerremoto")
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnEndTerremoto);
		// The shake ignores timeScale, so it lasts 1.5 real seconds even while time is slowed.
		HOTween.Shake (myCamObj.transform, 1.5f, parms, 0.3f, 0.12f);

	}
	public void OnEndTerremoto () {
		effettoDaSotto.particleEmitter.emit = true;
		// Clears TerremotoInAction when the shake ends; timeScale is not restored here.
		GameStats.TerremotoInAction = false;
		effettoDaSotto.particleEmitter.emit = false;
	}
	
	// INVOCA BOMBA
	public void InvocaBomba () {
		// Flashes the camera from white, consumes the request, restarts the combo timer, sends
		// KillMeBomba to every child, including the spawned enemies, shakes the camera and plays
		// the blast.
		scriptCamera.FadeDaBianco();
		GameStats.InvocaBomba = false;
		ScoreContainer.startTimeCombo = Time.time;

		gameObject.BroadcastMessage("KillMeBomba", SendMessageOptions.DontRequireReceiver);
		
		
		TweenParms parms = new TweenParms ()
			.Prop ("position", new Vector3 (-4, -2, 0), true)
				.Id ("camShakeBomba");
		HOTween.Shake (myCamObj.transform, 0.6f, parms, 0.6f, 0.12f);
		sfxBomba.Play();
	}
	
	public void ChangeSwipeTrailDuration (float nTime) {
		// Writes the trail time only when it changes.
		if(sciaDito.time != nTime) sciaDito.time = nTime;
	}
	
	/// <summary>
	/// Applies the current level: reschedules the hand and giant attacks, animates buildings on
	/// even levels up to 14, sets per-level particles, swipe time, tile length and arrow, then
	/// loads the level table, applies mode extras, schedules moves and updates the hero's run
	/// speed. Called from OnEndTutorial and each GoNextLevel.
	/// </summary>
	public void SetStats () {

	LanciaColosso ();
	LanciaFlyerGiant ();

		// ogni 2 livelli fa partire animazione palazzo
		if(currLevel%2 == 0 && currLevel <= 14) palazziScript.StartPalazziTween();

		// Cleared at every level start; GoNextLevel restarts the rock chain only if something in
		// this call sets it again.
		GameStats.mettiRoccia = false;


		// extraNoEnemy is reset each level; only levels 1 and 2 in extreme mode raise it to 2.
		if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
			GameStats.extraNoEnemy = 0;
		} else GameStats.extraNoEnemy = 0;

		int level = currLevel;

		if(level == 1) {
			if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
				GameStats.extraNoEnemy = 2;
			}
			GameStats.limitSwipeTime = GameStats.limitSwipeTime_MAX;	
			particelle.minEmission = 8; 
			particelle.maxEmission = 10; 
			float nForce = -3;
			Vector3 nVelocity = particelle.worldVelocity;
			nVelocity.x = nForce;
			particelle.worldVelocity = nVelocity;

			GameStats.n_TileLunga = 20;
			GameStats.throwArrow = false;

		} else if (level == 2) {
			
			if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
				GameStats.extraNoEnemy = 2;
			}

			GameStats.limitSwipeTime = GameStats.limitSwipeTime_MAX;
			
			particelle.minEmission = 2; 
			particelle.maxEmission = 10; 
			float nForce = -1;
			Vector3 nVelocity = particelle.worldVelocity;
			nVelocity.x = nForce;
			particelle.worldVelocity = nVelocity;
			particelle.maxSize = 1f;

			GameStats.n_TileLunga = 20;
			GameStats.throwArrow = false;

		} else if (level == 3) {
			
			GameStats.limitSwipeTime = 5.3f;			

			// entra scritta
			StartCoroutine(changeParticles(Color.yellow));
			
			// The arrow tween restarts only when arrows were off, so a running tween is left
			// alone.
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}
			GameStats.n_TileLunga = 20;
			
			
		} else if (level == 4) {
			
			oscillaScr.raddrizza ();

			GameStats.limitSwipeTime = 5.1f;
			GameStats.n_TileLunga = 19;
			GameStats.throwArrow = false;

		} else if (level == 5) {
			
			GameStats.n_TileLunga = 18;
			
			GameStats.limitSwipeTime = 5f;
			particelle.emit = false;
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}

			oscillaScr.FaiDiscesa ();
			
		} else if (level == 6) {
			
			oscillaScr.raddrizza ();

			GameStats.limitSwipeTime = 4.8f;
			GameStats.n_TileLunga = 18;
			particelle.emit = false;
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}
			
		} else if (level == 7) {
			
			GameStats.limitSwipeTime = 4.5f;
			GameStats.n_TileLunga = 18;
			particelle.minEmission = 70; 
			particelle.maxEmission = 100; 
			
			int nForce = -2;
			Vector3 nVelocity = particelle.worldVelocity;
			nVelocity.y = nForce;
			particelle.worldVelocity = nVelocity;
			StartCoroutine(changeParticles(Color.red));
			
			GameStats.throwArrow = false;
			
			oscillaScr.FaiSalita ();
			
		} else if (level == 8) {
			
			oscillaScr.raddrizza ();
			GameStats.limitSwipeTime = 4.4f;
			
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}
			GameStats.n_TileLunga = 17;
			
		} else if (level == 9) {
			
			GameStats.limitSwipeTime = 4.3f;
			particelle.minEmission = 12; 
			particelle.maxEmission = 16; 
			float nForce = -4;
			Vector3 nVelocity = particelle.worldVelocity;
			nVelocity.x = nForce;
			particelle.worldVelocity = nVelocity;
			
			nForce = -2;
			nVelocity = particelle.worldVelocity;
			nVelocity.y = nForce;
			particelle.worldVelocity = nVelocity;
			StartCoroutine(changeParticles(Color.white));
			
			GameStats.n_TileLunga = 17;
			
			GameStats.throwArrow = false;


		} else if (level == 10) {
			
			GameStats.limitSwipeTime = 4.2f;

			particelle.emit = false;
			GameStats.n_TileLunga = 16;
			
			oscillaScr.FaiDiscesa ();
			// Turning arrows off first makes the check below always restart the arrow tween on
			// level 10.
			GameStats.throwArrow = false;
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}
			
			
		} else if (level == 11) {
			
			oscillaScr.raddrizza ();
			GameStats.limitSwipeTime = 4.1f;

			GameStats.n_TileLunga = 15;
			particelle.emit = false;
			GameStats.throwArrow = false;
			
		} else if (level == 12) {
			
			GameStats.n_TileLunga = 15;
			GameStats.limitSwipeTime = 4f;
			particelle.emit = false;
			GameStats.throwArrow = false;
			
			oscillaScr.FaiSalita ();
			
		} else if (level == 13) {
			
			GameStats.limitSwipeTime = 4f;
			GameStats.n_TileLunga = 14;
			particelle.emit = true;
			if(!GameStats.throwArrow) {
				GameStats.throwArrow = true;
				frecciaScript.ReStartTween();
			}
			oscillaScr.FaiDiscesa ();
			
		} else if (level == 14) {
			
			GameStats.limitSwipeTime = GameStats.limitSwipeTime_MIN;
			particelle.minEmission = 46; 
			particelle.maxEmission = 100; 
			float nForce = -5;
			Vector3 nVelocity = particelle.worldVelocity;
			nVelocity.x = nForce;
			particelle.worldVelocity = nVelocity;
			
			nForce = -1;
			nVelocity = particelle.worldVelocity;
			nVelocity.y = nForce;
			particelle.worldVelocity = nVelocity;
			particelle.maxSize = 1.4f;
			StartCoroutine(changeParticles(Color.gray));
			
			GameStats.n_TileLunga = 14;
			// Level 14 also raises nFlyers to 8, so flyers appear less often.
			GameStats.throwArrow = true;

			// flyer attivi con frequenza più bassa
			nFlyers = 8;

			
		} else {
			
			// FINE GIOCO
			Debug.Log("LIVELLO 15 >>>   the end");
			
			// Past level 14 outside infinity mode, spawning is frozen and the level timer stops,
			// leaving the boss fight; infinity mode instead rerolls a random stage on every level.
			if(GameStats.currentGameMode != GameStats.MODE_INFINITY) {
				// un boss si attacca ti voi vincere
				GameStats.elem_dontInterfere = true;
				GameStats.maxNoEnemy = 3000;
				particelle.emit = false;
				CancelInvoke("GoNextLevel");	
			} else {
				// dopo il 20 si passa alla versione infinit y
				GetNewLvl_infinity();
			}

		}
		
		// The level table is applied after the per-level settings above, and the mode extras are
		// subtracted from its result.
		GameLevels.setLevel(currLevel);
		
		// extra modes
			GameStats.timeToGetEnemy -= GameStats.extraEnemyTime;
			// In extreme mode a timeToGetEnemy of 0.5 becomes 0.45, and on levels 1 and 2
			// maxNoEnemy drops by 2.
			GameStats.maxNoEnemy -= GameStats.extraNoEnemy;
		
			// extra more : turbo
			if(GameStats.currentGameMode == GameStats.MODE_TURBO) {
				GameStats.maxNoEnemy--;
				// Turbo removes one more skip and caps it at 4: 7 becomes 4, and 4 becomes 3.
				if(GameStats.maxNoEnemy >= 5) GameStats.maxNoEnemy = 4;
			}

		// Runs after the level data is set, since LanciaMossa reads currLevel and level_secs to
		// pick its delays.
		LanciaMossa();

		if(heroScript) heroScript.ChangeSpeedRun();
		
	}
	
	public void Main () {}
}
