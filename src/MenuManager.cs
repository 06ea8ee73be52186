/*
 * Runs the game's main menu scene. Start reads saved progress and settings from ObscuredPrefs,
 * unlocks or dims the turbo and extreme buttons, and works out off-screen positions from the
 * camera size. It then parks each NGUI page panel at one of those positions and builds reusable
 * HOTween sequences that slide pages in. Button messages move the string state current_page from
 * page to page: a sequence plays forward to enter a page and reversed to leave it, and OnBackPress
 * is the single route back. Starting a level writes PP_SELVEL-independent progress keys, may spend
 * a continue, shakes the screen, fades to black and then sends ShowAd to bannerCaller.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Start expects every public panel, sprite, label and audio field to be assigned in the scene,
/// because it dereferences them directly.
/// </summary>
public class MenuManager : MonoBehaviour {

	//______________UIPanel nomi per la gestione
	private const string PAGE_START = "PAGE_START";
	/// <summary>
	/// Together with PAGE_START, these are the only values current_page takes. Handlers compare
	/// them by string equality, so each value must stay distinct.
	/// </summary>
	private const string PAGE_CREDITS = "PAGE_CREDITS";
	private const string PAGE_OPTIONS = "PAGE_OPTIONS";
	private const string PAGE_CHARA = "PAGE_CHARA";
	private const string PAGE_WORLD = "PAGE_WORLD";
	private const string PAGE_LEVEL01 = "PAGE_LEVEL01";
	private const string PAGE_SCORE = "PAGE_SCORE";	
	private const string PAGE_GMODES = "PAGE_GMODES";	
	private const string PAGE_HELP = "PAGE_HELP";
	/// <summary>
	/// Highest pageNum the arrows may reach on the current paged view. It is 2 for game modes and
	/// stats (stats pages 0..2), 7 for help (frasiHelp and schermateHowTo indices 0..7) and 1 for
	/// character choice.
	/// </summary>
	private int maxPageSect = 2;
	/// <summary>
	/// OnVibrationPress only clears this flag on its first call, so the toggle's first change event
	/// neither writes ctrlSingelton.vibrazione nor vibrates.
	/// </summary>
	private bool firstTimeCheck = true;
	
	
	//---UI
	public UIPanel pageMenu;
	public UIPanel pageOptions;
	public UIPanel pageCredits;
	
	//--mappa
	public UIPanel pageMappa;
	public UIPanel pageReset;
	//--chara choice
	public UIPanel pageCharaSel;

	//--livelli
	public UIPanel pageLevel01;
	
	
	//_____statistiche
	public UIPanel pageSt_MyBest;
	public UIPanel pageSt_stats;
	public UIPanel pageSt_achiv;
	public UIPanel pageChara01;
	public UIPanel pageChara02;
	public UIPanel pageGameModes;
	public UIPanel pageHelp;
	//_____
	
	public UIPanel panelQuit;
	/// <summary>
	/// Start caches these transforms, and every page move tweens their localPosition.
	/// </summary>
	private Transform pageMenuTr;
	private Transform pageOptionsTr;
	private Transform pageCreditsTr;
	private Transform pageMappaTr;
	private Transform pageResetTr;
	private Transform pageCharaSelTr;
	private Transform pageLevel01Tr;
	private Transform pageSt_myBestTr;
	private Transform pageSt_statsTr;
	private Transform pageSt_achivTr;
	private Transform pageChara01Tr;
	private Transform pageChara02Tr;
	private Transform pageHelpTr;
	private Transform pageGameModesTr;
	/// <summary>
	/// Set in OnCharaConfirm. Going back from the map slides this page to the center again and
	/// chooses which paging arrow to show from it.
	/// </summary>
	private Transform charaSelected;
	private Transform quitTr;

	/// <summary>
	/// Start overwrites its localPosition from the camera's pixel size. Its x and y, plus gapResX
	/// and gapResY, become the off-screen slide distances.
	/// </summary>
	public UIAnchor anchorRif;
	
	//--POSITION
	public GameObject btnMenu;
	public GameObject btnBack;
	/// <summary>
	/// In Start every position is first copied from the menu page's scene localPosition and then
	/// changed on one axis. posCenterMappa gets z -10, posCenterHelp z -20 and posCenterQuit z
	/// -100, which put those panels in front.
	/// </summary>
	private Vector3 posCenter;
	private Vector3 posCenterMappa;
	private Vector3 posCenterHelp;
	private Vector3 posCenterQuit;
	
	/// <summary>
	/// posLeft and posRight use an absolute x of minus or plus the anchor distance. posLeftHelp and
	/// posRightHelp instead shift the help page's own x by that distance.
	/// </summary>
	private Vector3 posRight;
	private Vector3 posRightHelp;
	private Vector3 posLeft;
	private Vector3 posLeftHelp;
	private Vector3 posTop;
	private Vector3 posBottom;
	
	//---audio
	public AudioClip click_sfx;
	public AudioSource click_vibration;
	
	/// <summary>
	/// PlaySfxFoglio dereferences sfx_foglio and OnEndCreditsAnim plays sfx_goGame, so both must be
	/// assigned before those calls run.
	/// </summary>
	public AudioSource sfx_foglio; //--se c'è
	public AudioSource sfx_goGame; //--se c'è
	
	public Texture2D cameraTexture;
	/// <summary>
	/// Durations in seconds for alpha fades and position slides. The sequences built in Start
	/// capture the values they hold at that moment.
	/// </summary>
	public float timeAlpha = 0.5f;
	public float timeLocalPos = 0.5f;
	
	//---titoli
	public UISprite titolo;
	public UISprite titoloWorld;
	public UISprite titoloCapitolo;
	public UILabel labelChapter;
	
	public UISprite titoloStats;
	public UILabel labelStats;
	
	public UISprite greca1;
	public UISprite greca2;
	public UISprite crepaccio;
	public UISprite storeBtn;
	
	public UILabel chooseHero;
	
	public UISprite titoloHelp;
	public UILabel labelHowTo;
	
	public UISprite manoSin01;
	public UISprite manoSin02;
	public UISprite manoDx01;
	public UISprite manoDx02;
	public UISprite cerchioInfo;
	public UISprite schermataHowToSp;
	
	private UISprite solvilor;
	private UISprite torvenor;
	private UISprite musico;
	
	public UISprite bgQuit;
	
	//---reset values;
	Vector3 out_resetBox;

	/// <summary>
	/// The page currently shown. Each handler first checks it, so a button only acts when its page
	/// is current.
	/// </summary>
	private string current_page;
	/// <summary>
	/// OnUpdatePercorso loads it from the mode's progress key, and ResetScores clears it. OnNewGame
	/// spends a continue only when it is above 1, and sets it to 0 for infinity and extreme modes.
	/// </summary>
	private int levelsSbloccati;
	private ControllerSingleton ctrlSingelton;
	
	//--------------world1
	private List<UISprite> listaTorriW1;
	public UISprite l01_bandiera;
	public UISprite l01_torre1;
	public UISprite l01_torre2;
	public UISprite l01_torre3;
	public UISprite l01_torre4;
	public UISprite l01_torre5;
	public UISprite l01_torre6;
	public UISprite l01_torre7;
	
	public UISprite l01_skull1;
	public UISprite l01_skull2;
	public UISprite l01_skull3;
	public UISprite l01_skull4;
	public UISprite l01_skull5;
	public UISprite l01_skull6;
	public UISprite l01_skull7;
	
	//--bottoni di start o continua
	public UIImageButton btnStart;
	
	
	//--credits
	public UISprite lives;
	public UILabel credits;
	public UILabel creditsN;
	
	//--gamesModes
	public UISprite mode_story;
	public UISprite mode_infinity;
	public UISprite mode_extreme;
	public UISprite mode_turbo;
	/// <summary>
	/// Indexed by the mode id from ElementId, in the same 0..3 order as arrModesInfo.
	/// </summary>
	public UISprite[] arrTabs;
	public UISprite btnHowTo;
	public UILabel gmode_testo;
	private string[] arrModesInfo;
	
	/// <summary>
	/// Built once in Start with AutoKill(false), so Restart can replay them and Reverse plus Play
	/// can run them backwards to leave a page.
	/// </summary>
	Sequence mappaIn;
	Sequence level01In;
	Sequence creditsIn;
	Sequence statsAllIn;
	Tweener firstStatsIn;
	Sequence menuTween;
	Tweener chara1In;
	Sequence chara2In;
	Sequence gmodesIn;
	Sequence helpIn;
	Tweener quitPanelIn;
	
	//--HELP
	public string[] frasiHelp;
	public string[] schermateHowTo;
	
	//--TUTORIAL
	public GameObject myGObj;
	


	public UIPanel panelBg;
	public UISprite nero;
	/// <summary>
	/// Fades the black overlay from 1 to 0 when the menu loads. OnPressToGo reverses it to fade
	/// back to black before leaving.
	/// </summary>
	private Tweener fadeNero;
	public GameObject musicPrefab;
	
	public GameObject frecciaSin;
	public GameObject frecciaDx;

	/// <summary>
	/// Index of the current sub-page in paged views. OnTrueNext and OnTruePrev clamp it to
	/// 0..maxPageSect.
	/// </summary>
	int pageNum;
	private int current_lvl;

	public GameObject bannerCaller;
	public UISprite sp_extreme;
	public UISprite btn_extreme;
	public UILabel label_LockedExtreme;
	
	public UISprite sp_turbo;
	public UISprite btn_turbo;
	public UILabel label_LockedTurbo;
	public GameObject storeObj;
	public UIToggle checkShowTutorial;
	/// <summary>
	/// Extra offsets added to the anchor coordinates in Start. They stay 0 unless Awake sets them
	/// for 4:3 screens of at least 768 px height or for screens under 480 px.
	/// </summary>
	float gapResX;
	float gapResY;

	public UIPanel panelCheater;
	private Transform panelCheaterTR;
	public UILabel txtCheater;
	Tweener cheaterIn;
	
	/// <summary>
	/// Sets linear as the default ease, makes sure an intro music object exists, and adjusts scale
	/// and offsets for 4:3 and small screens before Start reads them.
	/// </summary>
	void Awake() {
		//FIND MUSIC
		HOTween.defEaseType = EaseType.Linear;
		// Instantiates the prefab only when no object tagged MusicaIntro exists, so returning to
		// the menu does not add a second music player.
		GameObject musicObj = GameObject.FindGameObjectWithTag ("MusicaIntro");
		if(!musicObj) {
			Object.Instantiate(musicPrefab,Vector3.zero,Quaternion.identity);
		}
		// Exact float comparison with 4/3. Any other aspect skips this scaling.
		if(Camera.main.aspect == 1.3333334f) {//4:3
			pageLevel01.transform.localScale = new Vector3(0.85f,0.85f,0.85f);
			pageChara01.transform.localScale = pageChara02.transform.localScale = new Vector3(0.85f,0.85f,0.85f);
			Vector3 tmpPos = chooseHero.transform.localPosition;
			tmpPos.x-=40;chooseHero.transform.localPosition = tmpPos;
			tmpPos = pageHelp.transform.localPosition;
			tmpPos.y-=40;pageHelp.transform.localPosition = tmpPos;
			pageHelp.transform.localScale = new Vector3(0.85f,0.85f,0.85f);
			Vector3 tmpScaleHT = titoloHelp.transform.localScale;
			titoloHelp.transform.localScale = new Vector3(tmpScaleHT.x*0.85f,tmpScaleHT.y*0.85f,tmpScaleHT.z*0.85f);
			if(Screen.height >= 768) {
				// Reads the anchor's scene position, before Start overwrites it. For example, x =
				// 1000 gives gapResX = 250 - 1000 = -750, so the horizontal slide distance in
				// Start shrinks by 750.
				gapResX = anchorRif.transform.localPosition.x*.25f - anchorRif.transform.localPosition.x;
				gapResY = anchorRif.transform.localPosition.y*.35f - anchorRif.transform.localPosition.y;
			}
		}
		//portrait cell 240x320 (anchor in alto) - sembrerebbe funzionare - 
		if(Screen.height < 480) {
			// With factor 1.8 the gap is 0.8 times the anchor coordinate. For example, y = 100
			// gives gapResY = 80, pushing off-screen positions further out. On a 4:3 screen this
			// replaces any gap set above.
			anchorRif.relativeOffset = new Vector2(.75f,.75f);
			gapResX = anchorRif.transform.localPosition.x*1.8f - anchorRif.transform.localPosition.x;
			gapResY = anchorRif.transform.localPosition.y*1.8f - anchorRif.transform.localPosition.y;
		}
	}
	// Use this for initialization
	void Start () {
		ctrlSingelton = ControllerSingleton.Instance;
		// Looked up by name. refindMenuObj, and later checkAcquisto and currencyScreen, are sent
		// only if the object exists.
		storeObj = GameObject.Find("SoomlaWindow");
		if(storeObj) {
			storeObj.SendMessage("refindMenuObj");
		}
		//--page start
		int check = ObscuredPrefs.GetInt("PP_CONTINUE");
		// A missing or non-positive continue count is seeded with GameStats.continue_begin, and
		// level 1 is saved as the current mode's progress and as PP_SEL_LEVEL. Extreme mode writes
		// no progress key here.
		if(check <= 0) {
			ObscuredPrefs.SetInt("PP_CONTINUE",GameStats.continue_begin);
			GameStats.currentLevel = 1;
			if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
			} else if(GameStats.currentGameMode == GameStats.MODE_TURBO) {
				ObscuredPrefs.SetInt("PP_W1_L_MODE_TURBO",GameStats.currentLevel); 
			} else {
				ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY",GameStats.currentLevel); 
			}
			ObscuredPrefs.SetInt("PP_SEL_LEVEL",GameStats.currentLevel);
		}
		//--turbo
		bool isUnlocked = ObscuredPrefs.GetInt("PP_W1_STORY_END") == 1?true:false;
		if(isUnlocked) {
			sp_turbo.alpha = 1;
			btn_turbo.enabled = true;
			btn_turbo.collider.enabled = true;			
			label_LockedTurbo.enabled = false;
		} else {
			sp_turbo.alpha = 0.5f;
			btn_turbo.enabled = false;
			btn_turbo.collider.enabled = false;			
			label_LockedTurbo.enabled = true;
		}
		isUnlocked = ObscuredPrefs.GetInt("PP_W1_TURBO_END") == 1?true:false;
		if(isUnlocked) {
			sp_extreme.alpha = 1;
			btn_extreme.enabled = true;
			btn_extreme.collider.enabled = true;			
			label_LockedExtreme.enabled = false;
		} else {
			sp_extreme.alpha = 0.5f;
			btn_extreme.enabled = false;
			btn_extreme.collider.enabled = false;
			label_LockedExtreme.enabled = true;
		}
		isUnlocked = ObscuredPrefs.GetInt("PP_W1_EXTREME_END") == 1?true:false;
		// PP_HIDE_TUTORIAL equal to 1 hides the tutorial, and any other value shows it. The
		// checkbox shows the inverse.
		if(ObscuredPrefs.GetInt("PP_HIDE_TUTORIAL") == 1) {
			GameStats.hideTutorial = true;
		} else {
			GameStats.hideTutorial = false;
		}
		checkShowTutorial.value = !GameStats.hideTutorial;
		
		current_page = PAGE_START;
		
		// The insertion order sets each entry's index, and so the level number of each tower and
		// skull.
		listaTorriW1 = new List<UISprite>();
		listaTorriW1.Add(l01_bandiera);
		listaTorriW1.Add(l01_skull1);
		listaTorriW1.Add(l01_torre1);
		listaTorriW1.Add(l01_skull2);
		listaTorriW1.Add(l01_torre2);
		listaTorriW1.Add(l01_skull3);
		listaTorriW1.Add(l01_torre3);
		listaTorriW1.Add(l01_skull4);
		listaTorriW1.Add(l01_torre4);
		listaTorriW1.Add(l01_skull5);
		listaTorriW1.Add(l01_torre5);
		listaTorriW1.Add(l01_skull6);
		listaTorriW1.Add(l01_torre6);
		listaTorriW1.Add(l01_skull7);
		listaTorriW1.Add(l01_torre7);
		l01_bandiera.color = Color.white;
		
		// A zero total-seconds count is treated as no saved game, and ResetScores runs.
		ScoreContainer.totGameSecs = ObscuredPrefs.GetInt("PP_TOT_SECS");
		if(ScoreContainer.totGameSecs == 0) ResetScores();
		
		
		pageMenuTr = pageMenu.transform;

		posTop = posCenter = posCenterMappa = posRight = posLeft = posBottom = pageMenuTr.localPosition;
		posCenterMappa.z = -10;
		
		pageGameModesTr = pageGameModes.transform;
		pageHelpTr = pageHelp.transform;
		posCenterHelp = pageHelpTr.localPosition;
		posCenterHelp.z = -20;
		posLeftHelp = posRightHelp = posCenterHelp;
		float baseOffcoff = 1.5f;
		// Wider screens use a smaller multiplier, so pages do not start needlessly far off-screen.
		if(Camera.main.pixelWidth > 1024) {
			baseOffcoff = 1.2f;
		}
		// Example: an 800x480 camera keeps 1.5, so the anchor moves to (1200, 720). With zero
		// gaps, posLeft.x becomes -1200, posRight.x 1200, posBottom.y -720 and posTop.y 720.
		anchorRif.transform.localPosition =  new Vector3(Camera.main.pixelWidth*baseOffcoff,Camera.main.pixelHeight*baseOffcoff,anchorRif.transform.localPosition.z);
		float bottomERif = anchorRif.transform.localPosition.y + gapResY;
		float leftERif = anchorRif.transform.localPosition.x + gapResX;
		posBottom.y = -bottomERif;
		posTop.y = bottomERif;
		
		posLeft.x = -leftERif;
		posRight.x = leftERif;
		
		posRightHelp.x+=leftERif;
		posLeftHelp.x-=leftERif;
		
		
		// The game-modes and help pages both wait to the right of the help center. gmodesIn and
		// helpIn then move them along that row.
		pageGameModesTr.localPosition = pageHelpTr.localPosition = posRightHelp;
		
		pageCharaSelTr = pageCharaSel.transform;
		pageCharaSelTr.localPosition = posBottom;
		pageCreditsTr = pageCredits.transform;
		pageCreditsTr.localPosition = posRight;
		pageMappaTr = pageMappa.transform;
		pageMappaTr.localPosition = posBottom;
		pageLevel01Tr = pageLevel01.transform;
		pageLevel01Tr.localPosition = posBottom;
		
		pageSt_myBestTr = pageSt_MyBest.transform;
		pageSt_myBestTr.localPosition = posRight;
		pageSt_statsTr = pageSt_stats.transform;
		pageSt_statsTr.localPosition = posRight;
		pageSt_achivTr = pageSt_achiv.transform;
		pageSt_achivTr.localPosition = posRight;
		
		quitTr = panelQuit.transform;
		posCenterQuit = quitTr.localPosition;
		// z -100 puts the quit panel in front of every other page while it is centered.
		posCenterQuit.z = -100;
		quitTr.localPosition = posTop;
		// The quit panel waits above center, at a y equal to bgQuit.height. The cheater panel
		// below waits at the same spot and slides to the same center.
		quitTr.localPosition = new Vector3(posTop.x,bgQuit.height,posTop.z);

		
		panelCheaterTR = panelCheater.transform;
		panelCheaterTR.localPosition = new Vector3(posTop.x,bgQuit.height,posTop.z);
		
		pageChara01Tr = pageChara01.transform;
		pageChara01Tr.localPosition = posBottom;
		pageChara02Tr = pageChara02.transform;
		pageChara02Tr.localPosition = posRight;
		pageOptionsTr = pageOptions.transform;
		pageOptionsTr.localPosition = posRight;

		pageResetTr = pageReset.transform;
		pageResetTr.localPosition = posBottom;
		
		// On the start page neither back nor menu is visible. Each page handler decides which of
		// the two to show.
		NGUITools.SetActive(btnBack,false);
		NGUITools.SetActive(btnMenu,false);

			// Lifts the menu page to posTop, fades out the store button and fades in chooseHero
			// after 0.3 s. GoToCharaSel plays it forward, and back from character choice plays it
			// reversed.
			menuTween = new Sequence(new SequenceParms()
				.AutoKill(false));
			menuTween.id = "menuTween";
			menuTween.Insert(0,HOTween.To(pageMenuTr,timeLocalPos,new TweenParms()
				.Prop("localPosition", posTop)
				.AutoKill(false)));
			// With ad-free set, the store button is destroyed instead of faded, and statsAllIn
			// below also leaves it alone.
			if(!BannerUtils.adFree) {
				menuTween.Insert(0,HOTween.To(storeBtn,timeAlpha,"alpha",0));
			} else {				
				KillStoreBtn();
			}
			menuTween.Insert(0.3f,HOTween.To(chooseHero,timeAlpha,"alpha",1));

		
		// Slides the menu left and the game-modes page to the help center, hides the title art and
		// hands, and shows the borders, label and help title.
		gmodesIn = new Sequence(new SequenceParms()
				.AutoKill(false)); 
			gmodesIn.Insert(0,HOTween.To(pageMenuTr,timeLocalPos,"localPosition",posLeft));
			gmodesIn.Insert(0,HOTween.To(pageGameModesTr,timeLocalPos,"localPosition",posCenterHelp));
			gmodesIn.Insert(0,HOTween.To(titolo,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(crepaccio,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(manoDx01,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(manoSin01,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(manoDx02,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(manoSin02,timeAlpha,"alpha",0));
			gmodesIn.Insert(0,HOTween.To(greca1,timeAlpha,"alpha",1));
			gmodesIn.Insert(0,HOTween.To(greca2,timeAlpha,"alpha",1));
			gmodesIn.Insert(0,HOTween.To(labelStats,timeAlpha,"alpha",1));
			gmodesIn.Insert(0,HOTween.To(titoloHelp,timeAlpha,"alpha",1));
		
		// Moves the game-modes page out to the left and the help page in, showing the first pair
		// of hands and the how-to label. It only makes sense after gmodesIn has run.
		helpIn = new Sequence(new SequenceParms()
					.AutoKill(false));
			helpIn.Insert(0,HOTween.To(pageGameModesTr,timeLocalPos,"localPosition",posLeftHelp));
			helpIn.Insert(0,HOTween.To(pageHelpTr,timeLocalPos,"localPosition",posCenterHelp));
			helpIn.Insert(0,HOTween.To(manoDx01,timeAlpha,"alpha",1));
			helpIn.Insert(0,HOTween.To(manoSin01,timeAlpha,"alpha",1));
			helpIn.Insert(0,HOTween.To(manoDx02,timeAlpha,"alpha",0));
			helpIn.Insert(0,HOTween.To(manoSin02,timeAlpha,"alpha",0));
			helpIn.Insert(0,HOTween.To(labelHowTo,timeAlpha,"alpha",1));
			helpIn.Insert(0,HOTween.To(greca1,timeAlpha,"alpha",0));
			helpIn.Insert(0,HOTween.To(greca2,timeAlpha,"alpha",0));
			helpIn.Insert(0,HOTween.To(labelStats,timeAlpha,"alpha",0));
		
			// Paused right away so it runs only when GoToCharaSel restarts it.
			chara1In = HOTween.To(pageChara01Tr,timeLocalPos, new TweenParms()
				.Prop("localPosition", posCenter)
				.AutoKill(false)
				.Ease(EaseType.Linear));
			chara1In.id = "chara1In";
			chara1In.Pause();
			quitPanelIn = HOTween.To(quitTr,0.2f, new TweenParms()
				.Prop("localPosition", posCenterQuit)
				.AutoKill(false)
				.Ease(EaseType.Linear));
			quitPanelIn.Pause();
			// Same slide as the quit panel, but with a 1 s delay, so the message arrives after the
			// menu fade has begun.
			cheaterIn = HOTween.To(panelCheaterTR,0.2f, new TweenParms()
				.Prop("localPosition", posCenterQuit)
				.AutoKill(false)
				.Ease(EaseType.Linear).Delay(1));
			cheaterIn.Pause();
			// The message is shown once and the flags are cleared, so the next visit to the menu
			// does not show it again.
			if(GameStats.isCheating) {
				txtCheater.text = GameStats.cheater_textToShow;
				cheaterIn.Play();
			}
			GameStats.isCheating = false;
			GameStats.cheater_textToShow = string.Empty;
			
			// Swaps the first hero page left and the second into center. OnTrueNext plays it
			// forward and OnTruePrev reversed.
			chara2In = new Sequence(new SequenceParms()
				.AutoKill(false));
			chara2In.Insert(0,HOTween.To(pageChara01Tr,timeLocalPos,"localPosition",posLeft));
			chara2In.Insert(0,HOTween.To(pageChara02Tr,timeLocalPos,"localPosition",posCenter));
			
			mappaIn = new Sequence(new SequenceParms()
				.AutoKill(false));
		mappaIn.Insert(0,HOTween.To(titolo,timeAlpha,"alpha",0));
		mappaIn.Insert(0,HOTween.To(crepaccio,timeAlpha,"alpha",0));
		mappaIn.Insert(0,HOTween.To(titoloWorld,timeAlpha,"alpha",1));
		mappaIn.Insert(0,HOTween.To(labelChapter,timeAlpha,"alpha",1));
		mappaIn.Insert(0,HOTween.To(chooseHero,timeAlpha,"alpha",0));
		mappaIn.Insert(0,HOTween.To(pageMappaTr,timeLocalPos,"localPosition",posCenterMappa));
		// Lives and credits stay hidden until level01In or infinity mode fades them in.
		lives.alpha = credits.alpha = creditsN.alpha = 0;
		creditsN.text = ""+ObscuredPrefs.GetInt("PP_CONTINUE");
		
		// Lifts the map out the top and brings the level page to center, swapping the world title
		// for the chapter title and showing the lives and credits.
		level01In = new Sequence(new SequenceParms()
				.AutoKill(false)); 
			level01In.Insert(0,HOTween.To(titoloCapitolo,timeAlpha,"alpha",1));
			level01In.Insert(0,HOTween.To(titoloWorld,timeAlpha,"alpha",0));
			level01In.Insert(0,HOTween.To(lives,timeAlpha,"alpha",1));
			level01In.Insert(0,HOTween.To(credits,timeAlpha,"alpha",1));
			level01In.Insert(0,HOTween.To(creditsN,timeAlpha,"alpha",1));
			level01In.Insert(0,HOTween.To(labelChapter,timeAlpha,"alpha",0));
			level01In.Insert(0,HOTween.To(pageMappaTr,timeLocalPos,"localPosition",posTop));
			level01In.Insert(0,HOTween.To(pageLevel01Tr,timeLocalPos,"localPosition",posCenterMappa));
		
		creditsIn = new Sequence(new SequenceParms()
				.AutoKill(false)); 
			creditsIn.Insert(0,HOTween.To(pageCreditsTr,timeLocalPos,"localPosition",posCenter));
			creditsIn.Insert(0,HOTween.To(pageMenuTr,timeLocalPos,"localPosition",posLeft));
		
			
		// OnEndInPageStats shows the right arrow when the sequence completes. firstStatsIn slides
		// in the first stats page alongside it.
		statsAllIn = new Sequence(new SequenceParms()
				.AutoKill(false)
				.OnComplete(OnEndInPageStats)); 
			statsAllIn.Insert(0,HOTween.To(titolo,timeAlpha,"alpha",0));
			statsAllIn.Insert(0,HOTween.To(crepaccio,timeAlpha,"alpha",0));
			if(!BannerUtils.adFree) {
				statsAllIn.Insert(0,HOTween.To(storeBtn,timeAlpha,"alpha",0));
			}
			statsAllIn.Insert(0,HOTween.To(titoloStats,timeAlpha,"alpha",1));
			statsAllIn.Insert(0,HOTween.To(labelStats,timeAlpha,"alpha",1));
			statsAllIn.Insert(0,HOTween.To(greca1,timeAlpha,"alpha",1));
			statsAllIn.Insert(0,HOTween.To(greca2,timeAlpha,"alpha",1));
			statsAllIn.Insert(0,HOTween.To(pageMenuTr,timeLocalPos,"localPosition",posLeft));
		
			firstStatsIn = HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posCenter);
			firstStatsIn.autoKillOnComplete = false;
			firstStatsIn.Pause();
		   
		   // The overlay starts opaque. fadeNero waits 0.2 s, fades it out over 1 s with
		   // EaseInQuint, and then calls checkAcquisto.
		   nero.alpha = 1;
		   fadeNero = HOTween.To(nero,1,new TweenParms().Ease(EaseType.EaseInQuint).Prop("alpha",0).AutoKill(false).Delay(0.2f).OnComplete(checkAcquisto)); 
		
		//--inizializzzazione array descrittivo gameModes
		arrModesInfo = new string[4];
		arrModesInfo[0] = "STORY MODE consists of four chapters. Each chapter is divided into levels, at the end of which there will be an important clash. Player's progress is automatically saved by the game and can be resumed from the last checkpoint using credits.";
		arrModesInfo[1] = "INFINITY MODE is a test of endurance and skills, where your goal is to cover as much distance as possible trying to overcome obstacles of increasing difficulty, in a endless challenge against themselves.";
		arrModesInfo[2] = "EXTREME MODE tests the more daring players: just one single attempt and if you die you have to start over. Why do you have to try? For the glory and honor... and because the pay is triple!";
		arrModesInfo[3] = "TURBO MODE is similar to STORY MODE but requires super fast reflexes to be able to stand against the high speed assault of the enemies and collect much more generous rewards.";
		
		NGUITools.SetActive(frecciaSin,false);
		NGUITools.SetActive(frecciaDx,false);
		
		AdmobAd.Instance().HideBannerAd();
	}
	
	/// <summary>
	/// Runs when the opening fade ends. It does nothing if the store object was not found.
	/// </summary>
	void checkAcquisto() {
		if(storeObj) {
			storeObj.SendMessage("checkAcquisto");
		}
	}
	
	/// <summary>
	/// Disables and destroys the collider so the button cannot receive presses, then hides and
	/// deactivates it.
	/// </summary>
	void KillStoreBtn() {
		if(storeBtn.collider) {
			storeBtn.collider.enabled = false;
			Destroy(storeBtn.collider);
		}
		storeBtn.alpha = 0;
		NGUITools.SetActiveSelf(storeBtn.gameObject,false);
	}
	
	void OnEndInPageStats() {
		NGUITools.SetActive(frecciaDx,true);
	}
	
	/// <summary>
	/// Waits 1 s, then applies the saved PP_VOLUME. If that key is absent, it sets the listener
	/// volume to 0.
	/// </summary>
	IEnumerator setStateProgressBar() {
		yield return new WaitForSeconds(1);
		if(ObscuredPrefs.HasKey("PP_VOLUME")) {	
			float vol = ObscuredPrefs.GetFloat("PP_VOLUME");	
			AudioListener.volume = vol; 
			} else { 
				AudioListener.volume = 0;
			}
	}
	
	void OnStorePress() {
		if(storeObj) {
			storeObj.SendMessage("currencyScreen");
		}
	}
	
	
	/// <summary>
	/// Acts only from the start page. It shows the menu button and hides back.
	/// </summary>
	void OnCreditsPress() {
		
		PlaySfxFoglio();
		if(current_page == PAGE_START) {
			current_page = PAGE_CREDITS;
			creditsIn.Restart();
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
		}
	}
	
	/// <summary>
	/// The mode id comes from the ElementId on the pressed button and selects both the tab and the
	/// description.
	/// </summary>
	void OnModePress(GameObject modeBtn) {
		int id = modeBtn.GetComponent<ElementId>().myId;
		
		PlaySfxFoglio();
		
		ChangeGameInfo(id);
		
	}
	
	/// <summary>
	/// The chosen tab becomes tab_sel and fades in from 0 over 0.4 s. Every other tab is reset to
	/// tab_up at full alpha. An id outside arrTabs or arrModesInfo throws.
	/// </summary>
	void ChangeGameInfo(int id) {
		UISprite tmpTab;
		tmpTab = arrTabs[id];
		tmpTab.spriteName = "tab_sel";
		tmpTab.alpha = 1;
		tmpTab.MakePixelPerfect();
		HOTween.From(tmpTab,0.4f,"alpha",0);
		gmode_testo.text = arrModesInfo[id];
		gmode_testo.width = 580; //--messo a manina perchè dona un offset migliore
		for(int i=0;i<arrTabs.Length;i++) {
			if(i!=id){
				tmpTab = arrTabs[i];
				tmpTab.spriteName = "tab_up";
				tmpTab.MakePixelPerfect();
				tmpTab.alpha = 1;
			}
		}
	}
	
	/// <summary>
	/// Each press increments ScoreContainer.tot_pressed_check and saves it as PP_CLICK_HELP, even
	/// when the current page is not the start page.
	/// </summary>
	void OnHelpPress() {
		ScoreContainer.tot_pressed_check++;
		ObscuredPrefs.SetInt("PP_CLICK_HELP", ScoreContainer.tot_pressed_check);
		PlaySfxFoglio();
		if(current_page == PAGE_START) {
			current_page = PAGE_GMODES;
			ChangeGameInfo(0);
			maxPageSect = 2;
			schermataHowToSp.spriteName = schermateHowTo[0];
			labelStats.text = "GAME MODE";
			gmodesIn.Restart();
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
		} 
	}
	
	/// <summary>
	/// Works only from the game-modes page. It opens help on page 0 of 0..7 with only the right
	/// arrow showing.
	/// </summary>
	void OnShowHands() {
		PlaySfxFoglio();
		if(current_page == PAGE_GMODES) {
			current_page = PAGE_HELP;
			maxPageSect = 7;
			schermataHowToSp.spriteName = schermateHowTo[0];
			helpIn.Restart();
			NGUITools.SetActive(btnBack,true);
			NGUITools.SetActive(btnMenu,false);
			NGUITools.SetActive(frecciaDx,true);
			NGUITools.SetActive(frecciaSin,false);

		} 
	}
	
	/// <summary>
	/// Uses one-off tweens instead of a stored sequence. The back handler slides both panels back
	/// with matching tweens.
	/// </summary>
	void OnOptionPress() {
		
		PlaySfxFoglio();
		if(current_page == PAGE_START) {
			current_page = PAGE_OPTIONS;
			HOTween.To(pageOptionsTr,timeLocalPos,"localPosition",posCenter);
			HOTween.To(pageMenuTr,timeLocalPos,"localPosition",posLeft);
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
		}
	}
	
	/// <summary>
	/// Debounces: presses within 0.1 s of each other collapse into a single OnSurePress.
	/// </summary>
	void OnBackPress() {
		CancelInvoke("OnSurePress");
		Invoke("OnSurePress",0.1f);
	}
	
	/// <summary>
	/// Undoes the current page's entry animation and steps current_page back one level: help
	/// returns to game modes, the map to character choice, a level to the map, and every other page
	/// to start.
	/// </summary>
	void OnSurePress() {
		
		PlaySfxFoglio();
		if(current_page == PAGE_OPTIONS) {
			current_page = PAGE_START;
			HOTween.To(pageOptionsTr,timeLocalPos,"localPosition",posRight);
			HOTween.To(pageMenuTr,timeLocalPos,"localPosition",posCenter);
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,false);
		} else if(current_page == PAGE_CREDITS) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,false);
			current_page = PAGE_START;
			creditsIn.Reverse();
			creditsIn.Play();
		} else if(current_page == PAGE_GMODES) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,false);
			NGUITools.SetActive(frecciaDx,false);
			NGUITools.SetActive(frecciaSin,false);
			current_page = PAGE_START;
			gmodesIn.Reverse();
			gmodesIn.Play();
		} else if(current_page == PAGE_HELP) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
			NGUITools.SetActive(frecciaDx,false);
			NGUITools.SetActive(frecciaSin,false);
			current_page = PAGE_GMODES;
			helpIn.Reverse();
			helpIn.Play();
		} else if(current_page == PAGE_CHARA) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,false);
			NGUITools.SetActive(frecciaDx,false);
			NGUITools.SetActive(frecciaSin,false);
			current_page = PAGE_START;
			//--menuPrincipale
			if(pageChara01Tr.localPosition == posCenter) {
				chara1In.Reverse();
				chara1In.Play();
			}  else {
				Sequence chara02BackTo = new Sequence();
				chara02BackTo.Append(HOTween.To(pageChara02Tr,timeLocalPos,"localPosition",posBottom));
				chara02BackTo.Append(HOTween.To(pageChara02Tr,0.01f,"localPosition",new Vector3(posRight.x,posBottom.y,posBottom.z)));
				chara02BackTo.Append(HOTween.To(pageChara02Tr,0.01f,"localPosition",posRight));
				chara02BackTo.Play();
				pageChara01Tr.localPosition = posBottom;
			}
			menuTween.Reverse();
			menuTween.Play();
		} else if(current_page == PAGE_WORLD) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
			// Shows the arrow that leads to the other hero page: right when the first page was
			// chosen, left when the second was.
			NGUITools.SetActive(frecciaDx,charaSelected == pageChara01Tr);
			NGUITools.SetActive(frecciaSin,charaSelected != pageChara01Tr);
			current_page = PAGE_CHARA;
			mappaIn.Reverse();
			mappaIn.Play();
			// The chosen hero page was lifted to posTop by OnCharaConfirm, and this brings it back
			// to center.
			HOTween.To(charaSelected,timeLocalPos,"localPosition",posCenter);
		} else if(current_page == PAGE_LEVEL01) {
			NGUITools.SetActive(btnBack,true);
			NGUITools.SetActive(btnMenu,false);
			current_page = PAGE_WORLD;
			level01In.Reverse();
			level01In.Play();
		} else if(current_page == PAGE_SCORE) {
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,false);
			NGUITools.SetActive(frecciaSin,false);
			NGUITools.SetActive(frecciaDx,false);
			current_page = PAGE_START;
			OnBackfromStats();
			statsAllIn.Reverse();
			statsAllIn.Play();
		}
		// Back on character choice the paging state is its two pages, on the chosen hero's page.
		// Every other back press leaves it at 0, and the next page's opener sets maxPageSect again.
		maxPageSect = pageNum = 0;
		if(current_page == PAGE_CHARA) { maxPageSect = 1; pageNum = charaSelected == pageChara01Tr ? 0 : 1; }
	}
	
	/// <summary>
	/// Infinity mode uses its own level duration. The other three modes use the base duration.
	/// </summary>
	void OnInfinityMode() {
		GameStats.currentGameMode = GameStats.MODE_INFINITY;
		GameStats.level_duration = GameStats.level_duration_infinity;
		OnSelectedGameMode();
	}
	
	void OnStoryMode() {
		GameStats.currentGameMode = GameStats.MODE_STORY;
		GameStats.level_duration = GameStats.level_duration_base;
		OnSelectedGameMode();
	}
	
	void OnTurboMode() {
		GameStats.currentGameMode = GameStats.MODE_TURBO;
		GameStats.level_duration = GameStats.level_duration_base;
		OnSelectedGameMode();
	}
	
	void OnExtremeMode() {
		GameStats.currentGameMode = GameStats.MODE_EXTREME;
		GameStats.level_duration = GameStats.level_duration_base;
		OnSelectedGameMode();
	}
	
	/// <summary>
	/// Sets the two-page character view (pageNum 0..1) and opens character choice.
	/// </summary>
	void OnSelectedGameMode() {
		PlaySfxFoglio();
		maxPageSect = 1;
		GoToCharaSel();
	}
	
	/// <summary>
	/// Restarts menuTween and chara1In together, so the menu lifts while the first hero page rises
	/// into center.
	/// </summary>
	void GoToCharaSel() {
		current_page = PAGE_CHARA;
		menuTween.Restart();
		chara1In.Restart();
		NGUITools.SetActive(btnBack,false);
		NGUITools.SetActive(btnMenu,true);
		NGUITools.SetActive(frecciaDx,true);
		NGUITools.SetActive(frecciaSin,false);
	}
	
	
	/// <summary>
	/// ElementId 0 picks the first hero page, and any other id picks the second. The chosen page
	/// slides to the top before the map opens.
	/// </summary>
	void OnCharaConfirm(GameObject heroBtn) {
		int id = heroBtn.GetComponent<ElementId>().myId;
		if(id == 0) {
			charaSelected = pageChara01Tr;
		} else {
			charaSelected = pageChara02Tr;
		}
		HOTween.To(charaSelected,timeLocalPos,"localPosition",posTop);
		NGUITools.SetActive(btnBack,true);
		NGUITools.SetActive(btnMenu,false);
		NGUITools.SetActive(frecciaDx,false);
		NGUITools.SetActive(frecciaSin,false);
		GoToMap();
	}
	
	void GoToMap() {
		PlaySfxFoglio();
		current_page = PAGE_WORLD;
		mappaIn.Restart();
	}
	
	/// <summary>
	/// Refreshes the continue count. Infinity mode skips the level page and starts at once, and
	/// OnNewGame spends no continue there because it sets levelsSbloccati to 0.
	/// </summary>
	void OnLevel01() {
		creditsN.text = ""+ObscuredPrefs.GetInt("PP_CONTINUE");
		if(GameStats.currentGameMode == GameStats.MODE_INFINITY) {
			HOTween.To(lives,timeAlpha,"alpha",1);
			HOTween.To(credits,timeAlpha,"alpha",1);
			creditsN.alpha = 1;
			HOTween.Shake(pageMappaTr,1.8f ,
					new TweenParms().Prop("position", new Vector3(0.2f,0.1f,0),true),0.1f,0.1f);
			OnNewGame();
		} else {
			OnUpdatePercorso();
			PlaySfxFoglio();
			current_page = PAGE_LEVEL01;		
			level01In.Restart();
		}
	}
	
	/// <summary>
	/// The key is "PP_W1_L_" plus the mode value. Start and OnNewGame use the literal keys
	/// PP_W1_L_MODE_STORY and PP_W1_L_MODE_TURBO, so this read matches them only when the mode
	/// values are those suffixes.
	/// </summary>
	void OnUpdatePercorso() {
		levelsSbloccati = ObscuredPrefs.GetInt("PP_W1_L_" + GameStats.currentGameMode); //CURRENT MODE
		print("CURRENT >>> "+"PP_W1_L_" + GameStats.currentGameMode+"   __levelsSbloccati "+levelsSbloccati);
		
		UISprite tmpTorre;
		// The loop runs i from 0 to Count - 1. Each entry's ElementId is set to its index, and its
		// UIButtonMessage and BoxCollider are destroyed.
		for(int i=-1,lsiz=listaTorriW1.Count;++i<lsiz;) {
				tmpTorre = listaTorriW1[i];
				tmpTorre.gameObject.GetComponent<ElementId>().myId = i;
				Destroy(tmpTorre.gameObject.GetComponent<UIButtonMessage>());
				Destroy(tmpTorre.gameObject.GetComponent<BoxCollider>());
				// Entries below levelsSbloccati keep their look, locked even entries turn black,
				// and locked odd entries get the black skull sprite. For example, levelsSbloccati
				// = 3 leaves indices 0..2 untouched, gives index 3 the black skull and blackens
				// the tower at index 4.
				if(i < levelsSbloccati) {
			} else if(i % 2 == 0) {
				tmpTorre.color = Color.black;
			} else {
				tmpTorre.spriteName = "miniSkullBlack";
			}
		}
		// The flag at index 0 is always white, even with no levels unlocked.
		listaTorriW1[0].color = Color.white;
	}
	
	/// <summary>
	/// Called by the volume slider. It sets the listener volume and GameStats.music_volume and
	/// saves the value as PP_VOLUME.
	/// </summary>
	public void OnVolumeSliderChange() {
			AudioListener.volume = GameStats.music_volume = UIProgressBar.current.value;
			ObscuredPrefs.SetFloat("PP_VOLUME",UIProgressBar.current.value);
	}
	
	/// <summary>
	/// A checked box means show the tutorial, stored as 0. Unchecked stores 1, which Start reads
	/// back as hideTutorial.
	/// </summary>
	public void OnTutorialPress() {
		int tutorial = 0;
		if(!UIToggle.current.value) {
			tutorial = 1;
		} else {
			tutorial = 0;
		}
		GameStats.hideTutorial = !UIToggle.current.value;
		ObscuredPrefs.SetInt("PP_HIDE_TUTORIAL",tutorial);
	}
	
	
	public void OnVibrationPress() {
		if(!firstTimeCheck) {
			ctrlSingelton.vibrazione = UIToggle.current.value;
			if(ctrlSingelton.vibrazione) {
				Handheld.Vibrate();
			}
		}
		firstTimeCheck = false;
			
	}
	
	void ResetScores() {
		print("________________RESET");
		
		ScoreContainer.ResetSaveGame();
		levelsSbloccati = 0;
	}
	
	/// <summary>
	/// The level is the tower's index + 1, so index 4 gives level 5. OnNewGame then writes
	/// PP_SEL_LEVEL again from GameStats.currentLevel, which for story and turbo comes from the
	/// saved mode progress.
	/// </summary>
	void OnPressTorriW1(GameObject torre) {
		print("OnPressTorriW1 "+torre.GetComponent<ElementId>().myId);
		current_lvl = 1+torre.GetComponent<ElementId>().myId;
		print(" current_lvl "+current_lvl);
		ObscuredPrefs.SetString("PP_CURRENT_WORLD","WORLD1");
		ObscuredPrefs.SetInt("PP_SEL_LEVEL",current_lvl);
		OnNewGame();
	}
	
	/// <summary>
	/// Skips the sound while it is still playing, so rapid presses do not overlap. Each play uses a
	/// random pitch between 0.8 and 1.
	/// </summary>
	void PlaySfxFoglio() {
		if(!sfx_foglio.isPlaying) {
			sfx_foglio.pitch = Random.Range(0.8f,1);
			sfx_foglio.Play();
		}
	}
	
	/// <summary>
	/// On the start page the device back button toggles the quit panel. On any other page it acts
	/// like the back button.
	/// </summary>
	void OnPressDeviceBack() {
		if(current_page == PAGE_START) {
			OnShowQuitAlert();
		} else {
			OnBackPress();
		}
	}
	
	/// <summary>
	/// Slides the quit panel in unless it is already centered, in which case it slides it back out.
	/// </summary>
	void OnShowQuitAlert() {
		if(quitTr.localPosition != posCenterQuit) {
			quitPanelIn.Restart();
		} else {
			quitPanelIn.Reverse();
			quitPanelIn.Play();
		}
		
	}
	
	public void onPressContinueCheater() {
		if(panelCheaterTR.localPosition != posCenterQuit) {
			cheaterIn.Restart();
		} else {
			cheaterIn.Reverse();
			cheaterIn.Play();
		}
	}
	
	/// <summary>
	/// The 0.3 s delay lets the press feedback finish. Repeated presses reset the timer.
	/// </summary>
	void OnYesPress() {
		CancelInvoke("OnRealPressYes");
		Invoke("OnRealPressYes",0.3f);
	}
	
	/// <summary>
	/// Fades the music and sets the default ease to EaseOutQuad before loading the named scene.
	/// </summary>
	void OnRealPressYes() {
		FadeOutMusic();
		HOTween.defEaseType = EaseType.EaseOutQuad;
		Application.LoadLevel("0EsciConAd");
	}
	
	void OnNoPress() {
		CancelInvoke("OnRealPressNo");
		Invoke("OnRealPressNo",0.3f);
	}
	
	void OnRealPressNo() {
		OnShowQuitAlert();
	}
	
	/// <summary>
	/// Disables the start button's collider first, so a second press cannot start another game
	/// while the animations run.
	/// </summary>
	void OnNewGame() {
		btnStart.collider.enabled = false;
		btnStart.normalSprite = "btn_start_over";
	//---per il reset
		if(GameStats.currentGameMode == GameStats.MODE_INFINITY) {
			GameStats.currentLevel = 1;levelsSbloccati = 0;
		} else if(GameStats.currentGameMode == GameStats.MODE_EXTREME) {
			GameStats.currentLevel = 1;levelsSbloccati = 0;
		} else if(GameStats.currentGameMode == GameStats.MODE_TURBO) {
			GameStats.currentLevel = ObscuredPrefs.GetInt("PP_W1_L_MODE_TURBO");
		} else if(GameStats.currentGameMode == GameStats.MODE_STORY) {
			GameStats.currentLevel = ObscuredPrefs.GetInt("PP_W1_L_MODE_STORY");
		}
		// Infinity and extreme always start at level 1. Turbo and story resume from their saved
		// progress key.
		ObscuredPrefs.SetInt("PP_SEL_LEVEL",GameStats.currentLevel); //--Variabile che viene letta dalla scena di gioco
		// Only resuming past level 1 costs a continue. For example, PP_CONTINUE 3 becomes 2, and
		// the label animates from red and from ten times its scale. Start reseeds the count
		// whenever it reaches 0 or below.
		if(levelsSbloccati > 1) {
			int tmpContinue = ObscuredPrefs.GetInt("PP_CONTINUE");
			tmpContinue--;
			ObscuredPrefs.SetInt("PP_CONTINUE",tmpContinue);
			creditsN.text = ""+tmpContinue;
			HOTween.From(creditsN,0.6f,new TweenParms().Prop("color",Color.red).Ease(EaseType.EaseInQuint).OnComplete(OnEndCreditsAnim));
			HOTween.From(creditsN.transform,0.4f, new TweenParms().Prop("localScale",new Vector3(10,10,0),true));
		} else {
			OnEndCreditsAnim();
		}
	}
	
		
	/// <summary>
	/// Plays the go sound, shakes the level page and background for 1.8 s and fades the music. The
	/// background shake's completion calls OnPressToGo.
	/// </summary>
	void OnEndCreditsAnim() {
		sfx_goGame.Play();
		HOTween.Shake(pageLevel01.gameObject.transform,1.8f ,
					new TweenParms().Prop("position", new Vector3(-0.1f,-0.1f,0),true),0.1f,0.08f);
		HOTween.Shake(panelBg.gameObject.transform,1.8f ,
					new TweenParms().Prop("position", new Vector3(-0.1f,-0.1f,0),true).OnComplete(OnPressToGo),0.1f,0.08f);
		FadeOutMusic();
	}
	
	/// <summary>
	/// Runs the opening fade backwards to go black, and hands off after 0.6 s.
	/// </summary>
	void OnPressToGo() {
		fadeNero.Reverse();
		fadeNero.Play();
		Invoke("OnPressedToGo",0.6f);
	}
		
	/// <summary>
	/// Destroys the intro music so the next scene does not keep it. It stops every HOTween tween
	/// before asking for the ad.
	/// </summary>
	void OnPressedToGo() {
		GameObject musicObj = GameObject.FindGameObjectWithTag ("MusicaIntro");
		if(musicObj) {
			Destroy(musicObj);
		}
		HOTween.Kill();
		ShowAd();
	}
	
	void ShowAd() {
		if(bannerCaller != null) {
			bannerCaller.SendMessage("ShowAd");
		}
	}
		
	/// <summary>
	/// Opens stats on page 0 of 0..2. statsAllIn clears the menu while firstStatsIn brings in the
	/// first stats page.
	/// </summary>
	void OnScoresPress() {
		PlaySfxFoglio();
		if(current_page == PAGE_START) {
			current_page = PAGE_SCORE;
			maxPageSect = 2;
			statsAllIn.Restart();
			firstStatsIn.Restart();
			NGUITools.SetActive(btnBack,false);
			NGUITools.SetActive(btnMenu,true);
			labelStats.text = "MY BEST";
		}
	}
	
	/// <summary>
	/// A 0.2 s debounce, so several arrow taps count as one step.
	/// </summary>
	void OnNext() {
		CancelInvoke("OnTrueNext");
		Invoke("OnTrueNext",0.2f);
	}
	
	/// <summary>
	/// Moves forward one page, clamped to maxPageSect, hiding the right arrow at the end and always
	/// showing the left one. For example, on help at page 6, one tap reaches 7 and hides the right
	/// arrow.
	/// </summary>
	void OnTrueNext() {
		pageNum++;
		PlaySfxFoglio();
		if(pageNum >= maxPageSect) {
			pageNum = maxPageSect;
			NGUITools.SetActive(frecciaDx,false);
		} else {
			NGUITools.SetActive(frecciaDx,true);
		}
		NGUITools.SetActive(frecciaSin,true);
		if(current_page == PAGE_HELP) {
			doHowToSeq();
			labelHowTo.text = frasiHelp[pageNum];
			schermataHowToSp.spriteName = schermateHowTo[pageNum];
		} else if(current_page == PAGE_SCORE) {
			OnStatsPage();
		} else if(current_page == PAGE_CHARA) {
			chara2In.Restart();
		}
	}
	
	void OnPrev() {
		CancelInvoke("OnTruePrev");
		Invoke("OnTruePrev",0.2f);
	}
	
	
	/// <summary>
	/// Moves back one page, clamped at 0, hiding the left arrow there and always showing the right
	/// one.
	/// </summary>
	void OnTruePrev() {
		pageNum--;
		PlaySfxFoglio();
		if(pageNum <= 0) {
			pageNum = 0;
			NGUITools.SetActive(frecciaSin,false);
		} else {
			NGUITools.SetActive(frecciaSin,true);
		}
		NGUITools.SetActive(frecciaDx,true);

		if(current_page == PAGE_HELP) {
			doHowToSeq();
			labelHowTo.text = frasiHelp[pageNum];
			schermataHowToSp.spriteName = schermateHowTo[pageNum];
		} else if(current_page == PAGE_SCORE) {
			OnStatsPage();
		} else if(current_page == PAGE_CHARA) {
			chara2In.Reverse();
			chara2In.Play();
		}
	}
	
	/// <summary>
	/// Chooses the hand images by pageNum: 0..1 show the first pair, 2..3 the second pair (tinted
	/// red on page 3), and 4..7 move the info circle to a per-page spot and fade it in after 0.1 s.
	/// </summary>
	void doHowToSeq() {
		cerchioInfo.alpha = 0;
		Sequence seqHt = new Sequence();
		// Each call puts the help page at z -31 at the help center.
		pageHelpTr.localPosition = new Vector3(posCenterHelp.x,posCenterHelp.y,-31);
		if(pageNum <=1) {
			seqHt.Insert(0,HOTween.To(manoDx01,0.25f,"alpha",1));
			seqHt.Insert(0,HOTween.To(manoSin01,0.25f,"alpha",1));
			seqHt.Insert(0,HOTween.To(manoDx02,0.25f,"color",new Color(1,1,1,0.01f)));
			seqHt.Insert(0,HOTween.To(manoSin02,0.25f,"alpha",0.01f));
			seqHt.Insert(0,HOTween.To(cerchioInfo,0.15f,"alpha",0.01f));
		} else if(pageNum <= 3) {
			seqHt.Insert(0,HOTween.To(manoDx01,0.25f,"alpha",0.01f));
			seqHt.Insert(0,HOTween.To(manoSin01,0.25f,"alpha",0.01f));
			seqHt.Insert(0,HOTween.To(manoSin02,0.25f,"alpha",1));
			seqHt.Insert(0,HOTween.To(cerchioInfo,0.15f,"alpha",0.01f));
			if(pageNum == 2) {
				seqHt.Insert(0,HOTween.To(manoDx02,0.25f,"color",new Color(1,1,1,1)));
			} else {
				seqHt.Insert(0,HOTween.To(manoDx02,0.25f,"color",new Color(1,0.7f,0.7f,1)));
			}
		} else {
			seqHt.Insert(0,HOTween.To(manoDx01,0.25f,"alpha",1));
			seqHt.Insert(0,HOTween.To(manoSin01,0.25f,"alpha",0.01f));
			seqHt.Insert(0,HOTween.To(manoSin02,0.25f,"alpha",1));
			seqHt.Insert(0,HOTween.To(manoDx02,0.25f,"color",new Color(1,1,1,0.01f)));
			
			if(pageNum == 4) {
				seqHt.Insert(0,HOTween.To(cerchioInfo.transform,0.1f,"localPosition",new Vector3(22,59,1),false));
			} else if(pageNum == 5) {
				seqHt.Insert(0,HOTween.To(cerchioInfo.transform,0.1f,"localPosition",new Vector3(160,63,1),false));
			} else if(pageNum == 6) {
				seqHt.Insert(0,HOTween.To(cerchioInfo.transform,0.1f,"localPosition",new Vector3(160,45,1),false));
			} else if(pageNum == 7) {
				seqHt.Insert(0,HOTween.To(cerchioInfo.transform,0.1f,"localPosition",new Vector3(0,-155,0),false));
			} 
			seqHt.Insert(0.1f,HOTween.To(cerchioInfo,0.15f,"alpha",0.75f));
		}
		seqHt.Play();
		// Each call moves all four hand sprites 0.1 further along z, so repeated paging adds to
		// their depth.
		manoDx01.transform.localPosition = new Vector3(manoDx01.transform.localPosition.x,manoDx01.transform.localPosition.y,manoDx01.transform.localPosition.z+0.1f);
		manoDx02.transform.localPosition = new Vector3(manoDx02.transform.localPosition.x,manoDx02.transform.localPosition.y,manoDx02.transform.localPosition.z+0.1f);
		manoSin01.transform.localPosition = new Vector3(manoSin01.transform.localPosition.x,manoSin01.transform.localPosition.y,manoSin01.transform.localPosition.z+0.1f);
		manoSin02.transform.localPosition = new Vector3(manoSin02.transform.localPosition.x,manoSin02.transform.localPosition.y,manoSin02.transform.localPosition.z+0.1f);
	}
	
	/// <summary>
	/// Slides the first two stats pages by pageNum, in the same way as cases 0 and 1 of
	/// OnStatsPage. Any other pageNum does nothing.
	/// </summary>
	void OnCharaPage() {
		switch(pageNum) {
		case 0:
			labelStats.text = "MY BEST";
			HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posCenter);
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posRight);
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posRight);
			break;
		case 1:
			labelStats.text = "GAME STATS";
			HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posLeft);
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posCenter);
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posRight);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Puts the page for pageNum at center, with earlier pages on the left and later pages on the
	/// right, and sets the header text to match.
	/// </summary>
	void OnStatsPage() {
		switch(pageNum) {
		case 0:
			labelStats.text = "MY BEST";
			HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posCenter);
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posRight);
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posRight);
			break;
		case 1:
			labelStats.text = "GAME STATS";
			HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posLeft);
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posCenter);
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posRight);
			break;
		case 2:
			labelStats.text = "ACHIEVEMENTS";
			HOTween.To(pageSt_myBestTr,timeLocalPos,"localPosition",posLeft);
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posLeft);
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posCenter);
			break;
		default :
			break;
		}
	}
	
	/// <summary>
	/// Page 0 rewinds firstStatsIn. On pages 1 and 2 the earlier pages snap back to the right and
	/// the visible page slides out right. pageNum ends at 0 in every case.
	/// </summary>
	void OnBackfromStats() {
		switch(pageNum) {
		case 0:
			firstStatsIn.Reverse();
			firstStatsIn.Play();
			break;
		case 1:
			pageSt_myBestTr.localPosition = posRight;
			HOTween.To(pageSt_statsTr,timeLocalPos,"localPosition",posRight);
			break;
		case 2:
			pageSt_myBestTr.localPosition = pageSt_statsTr.localPosition = posRight;
			HOTween.To(pageSt_achivTr,timeLocalPos,"localPosition",posRight);
			break;
		default:
			break;
		}
		pageNum = 0;
	}
	
	/// <summary>
	/// Fades the tagged music's volume to 0 over 0.8 s after a 0.4 s delay, without stopping or
	/// destroying the object.
	/// </summary>
	void FadeOutMusic() {
		GameObject musicObj = GameObject.FindGameObjectWithTag ("MusicaIntro");
		if(musicObj) {
			AudioSource audio = musicObj.audio;
			HOTween.To(audio,0.8f,new TweenParms().Prop("volume",0).Delay(0.4f));
		}
	}

}
