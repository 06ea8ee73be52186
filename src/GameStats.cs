/*
 * Holds the game's shared state as static fields and constants, so every script reads and writes
 * the same values and they outlive scene loads. ResetForNewGame starts each run. It measures the
 * main camera's view in world units and finds the player and the tiles box by their GameTags tags.
 * It then allocates a fresh enemy array and sets the per-run flags, counters and speeds back to
 * starting values. It needs Camera.main to exist and the tagged objects to be in the scene when
 * called; otherwise the camera calls throw or hero and tiles end up null. Fields that
 * ResetForNewGame does not assign, such as currentLevel, level_duration, extraTileSpeed and
 * attracter, keep their values from one run to the next.
 */
using UnityEngine;

public class GameStats : MonoBehaviour {
	
	public const string segretone = "YOUR_SECRET_KEY";
	public const string fraseCheater = " Credits. \n Seriously? \n\n [930000]SOLRALOR[-] will punish you[-]";
	

	/////////////// INFO UTENTE ////	
	public static bool isCheating = false;
	/// <summary>
	/// These user fields are static and ResetForNewGame never touches them, so they last for the
	/// whole process.
	/// </summary>
	public static string cheater_textToShow = string.Empty;
	public static string uid = string.Empty;
	public static string first_name = "vuoto";
	public static string last_name = "vuoto";
	public static bool EndOfTrialPeriod = false;/// passa a true quand la data supera il trial period
	public static bool isLowRes = false; /// per telefonini deboli (vedi)

	
	
	
	/////////////// PER DEBUG SOLTANTO ////	
	public const string USER_HASE_RATED = "USER_HASE_RATED";
	
	
	////////////// LIVELLI //////////
	public const string scena0_esciConAd = "0EsciConAd";
	public const string scena1_intro = "1GameIntro";
	public const string scena2_menu = "2MenuNGui";
	public const string scena3_store = "scena3_store";
	public const string scena4_loading = "4LoadingToGame";
	public const string scena5_gameW1 = "5Game_WORLD1";
	public const string scena6_gameOver = "6GameOverNGui";
	public const string scena7_win = "7GameWin";

	/// <summary>
	/// The base and infinity durations are compile-time constants; level_duration at the end of the
	/// class starts from level_duration_base.
	/// </summary>
	public const int level_duration_base = 90;
	public const int level_duration_infinity = 60;
	
	/////////////////////// MORTI /////////////////////////
	public const string youAreDead = "youAreDead"; 
	public const string eatenAlive = "eatenAlive"; 
	public const string burnInHell = "burnInHell"; 
	
	/// <summary>
	/// The fields from here to arrEnemy are filled by ResetForNewGame, except distanziatore,
	/// nTilesBoccetta and tileAtterraggio, which it leaves as they are.
	/// </summary>
	public static GameObject hero; 
	public static GameObject tiles; 
	public static float halfScreenW_px;
	public static float halfScreenH_px;
	public static Vector3 screenSize;
	public static float bordoDestro;
	public static float bordoSin;
	public static float bordoSin_forMeal;
	public static Vector3 centroCamera;
	public static Vector3 puntoZeroPixel;
	public static float distanziatore;
	/// <summary>
	/// This is a different field from nTileBoccetta further down, which starts at 13; this one
	/// starts at 0.
	/// </summary>
	public static int nTilesBoccetta;
	public static Transform tileAtterraggio;
	public static GameObject[] arrEnemy;
	
	
	///// CATEGORIA PROIETTILI  - PER POWERUP  ////////
	public const float attracterConst = -0.49f;

	public static void ResetForNewGame()
	{
		
		// Camera.main is looked up once and used for every conversion below, so all edges come
		// from the same camera.
		Camera cam = Camera.main;
		screenSize. x = Screen.width; 
		screenSize. y = Screen.height;
		// screenSize first holds the pixel width and height, then is overwritten with the
		// world-space point of the top-right screen corner. A z of 0 means zero distance from the
		// camera, so x and y span the screen only for an orthographic camera.
		screenSize = cam.ScreenToWorldPoint(new Vector3(screenSize.x,screenSize.y,0));
		
		// FindGameObjectWithTag returns null when nothing carries the tag, so hero is null if the
		// player is not spawned yet.
		hero = GameObject.FindGameObjectWithTag(GameTags.PLAYER);
		
		tiles = GameObject.FindGameObjectWithTag(GameTags.TILESBOX);
		
		// The right edge is the world x of the top-right corner computed above.
		bordoDestro = screenSize. x; 
		
		// Only x of the top-left corner is kept, giving the left screen edge in world units.
		bordoSin = cam.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).x;
		// This is shifted 2 world units inside the left edge; a left edge at -8 gives -6.
		bordoSin_forMeal = bordoSin +2;
		
		// Half-screen sizes stay in pixels: a 1280x720 screen gives 640 and 360.
		halfScreenW_px = Screen.width * 0.5f;
		halfScreenH_px = Screen.height * 0.5f;
		
		// World-space position of the bottom-left pixel, with the same z of 0 as the corner above.
		puntoZeroPixel = cam.ScreenToWorldPoint(Vector3.zero);
		// This records where the camera is at reset time, not where it moves later.
		centroCamera = cam.transform.position;
		
		// Each reset makes a new array of 20 null slots and drops references to the previous one.
		arrEnemy = new GameObject[20];
		
		pause_active = false;
		heroIsDead = false;
		doubleJump = false;
		becomeMeal = false;
		eatenDead = false;
		burnDead = false;
		colossoDondola = true;
		colosso_EntraMano = false;
		throwBomba = false;
		throwArrow = false;
		timeToMoveArrow = false;
		canControl = true;
		elem_dontInterfere = false;
		barricateInAction = 0;
		liberaLaStrada = false;
		mossa_multiPress = false;
		start_multiPress = false;
		mossa_sidesPress = false;
		mossa_swipeRuna = false;
		mossa_swipeNemici = false;
		swipeEnded = false;
		tilesCreated = false;
		// tileSpeed and currentTileSpeed return to their field defaults of 15 and 1.5, but
		// extraTileSpeed is not reset.
		tileSpeed = 15;
		currentTileSpeed = 1.5f;
		hideTiles = false;
		creaGrTileLungoN = false;
		tile_brake = 0;
		lowYtile = false;
		// tile_maxY is restored from save_tileMaxY rather than a literal, so changing
		// save_tileMaxY changes where every new game starts; both begin at 10.
		tile_maxY = save_tileMaxY;
		armyAttack = false;
		swipeEndState = false;
		// Energy returns to 3, the same as its field initializer.
		energy = 3;
		cascoEnergy = 0;
		xFissaBoccettaAttiva = false;
		xFissa = false;
		ammo = -1;
		// The chained assignment sets both fields to BonusVuoto ("-"). BonusVuoto is a mutable
		// static, so changing it would change this reset value; ProiettileAttivo is not reset
		// here.
		BonusPreso = BonusAttivo = BonusVuoto;
		mossa_numTouch = 0;
		swipe_value = 0;
		mTouch_value = 0;
		xSwipeDelimiter = 0;
		// tutorialStep is a float; -1 is the value it is reset to and also its starting value.
		tutorialStep = -1;
		current_timeScale = 1;
		showHeroWin = false;
		fallingSaver = false;
		InvocaBomba = false;
		InvocaTerremoto = false;
		TerremotoInAction = false;
		noBonus = false;
	}
	
	/// <summary>
	/// currentLevel and currentLevelShare are not touched by ResetForNewGame, so the level carries
	/// over between games.
	/// </summary>
	public static int currentLevel = 1;
	public static int currentLevelShare = 1;
	
	public static double misuraTextures = 3.494162; // larghezza a 320
	
	public static int nextSidePress = 1;
	public static int comboTime = 3;
	
	
	public static bool levelWithBarricade = false;
	public static bool levelWithPulloutSpikes = false;
	public static int spazioTraSpikes = 5;
	
	
	public static Vector3 posLontano = new Vector3(-200,-200,-200);
	public static Vector3 posGfxTorri = new Vector3(0,0.2f,6f);
	
	public static bool levelWIthSpikes = true;
	public static float minRandValueSpikes = 0.75f;
	
	public static int hDiffTraTiles = 1;
	public static float hTilesNuove = 6.0f;
	public static float hTilesCollider = 6.2f;
	
	////// TILES STATS /////
	public static int tile_maxY = 10;  /// zona dove posso arrivare io
	public static int tile_maxY_withHand = 2;  /// zona dove posso arrivare io
	
	public static int tile_minY = 1;
	public static int tile_maxDiffY = 3;
	
	/// <summary>
	/// ResetForNewGame reads this to restore tile_maxY.
	/// </summary>
	public static int save_tileMaxY = 10; // salvavita :)
	
	public static float current_timeScale = 1;
	
	public static float timeAffondo = 0.65f;

	
	/////// CASI PRECISI ////////////////
	public static float zMakeMeFall = 10f; // tileZ  da dove parte la tila caduta = 10
	public static float yPosRifTorri = 0;
	
	/////// fine gruppo ///////
	public static bool fineGruppo = false;
	
	// x la prossima esplosione
	public static bool stopSpikes = false;
	
	///// SPRINT /////
	public static float sprinter = 0; // intensita
	public static float SPRINT_POWER = 11f; // piu piccolo piu veloce il dashing!
	public static float SPRINT_NEGATIVE = -26f;
	public static float SPRINT_REDUCER = 0.958f;
	
	/// <summary>
	/// attracter starts from attracterConst (-0.49), and ResetForNewGame does not restore it.
	/// </summary>
	public static float attracter = attracterConst;
	public static float attracterHit = -0.43f;
	public static float xSwipeDelimiter = 0;
	
	//////// SCENA LEVEL  ////////
	public static bool gemmeX2 = false;
	public static bool gemmeSoloGrandi = false;
	public static int salvaVita = 0;
	public static bool salvaVitaForever = false;
	
	public static float gemStartDelay = 7;
	public static float gemMinAttesaNext = 3;
	public static float gemMaxAttesaNext = 7;
	
	public static int nTilesPerBonus_min = 65;
	public static int nTilesPerBonus_max = 110;
	
	public static Vector3 posBoccetta = new Vector3(0,4f,-2f);
	public static Vector3 posBoccetta_air = new Vector3(0,10f,-2f);
	
	public static Vector3 posCuore = new Vector3(0,12,-2);
	
	
	/// <summary>
	/// A separate field from nTilesBoccetta near the top; the two hold different values.
	/// </summary>
	public static int nTileBoccetta = 13;
	
	public static int gemmaVal = 1;
	public static int gemmaPiccola = 1;
	public static int gemmaGrossa = 3;
	public static int valPerGemmaGrossa = 3;
	
	public static float proiettileSpeed = 13.5f;
	public static float timeToProiettile = 0.3f;
	
	public static int ammo = -1; //  -1 player disarmato   0 uso senza proiettili   1 con proiettili
	public static int ammoPack = 30;
	public static int ammoFirePack = 10;
	public static int ammoIcePack = 10;
	public static int spintaProiettile = 100;
	/// <summary>
	/// ResetForNewGame sets this back to 0 on each new game.
	/// </summary>
	public static int cascoEnergy = 0; // 2 o 1
	
	public static int tempoScudoEnergia = 0;
	public static int maxTempoScudoEnergia = 12;
	
	
	public static bool fallingSaver = false;
	public static int fallingSaver_duration = 20;
	
	public static bool throwArrow = false;
	public static bool timeToMoveArrow = false;
	public static int minTimeToArrow = 20;
	public static int maxTimeToArrow = 30;
	
	
	public static bool throwBomba = false;
	
	public static float tempoXFissa = 10;
	public static bool xFissaBoccettaAttiva = false;
	public static bool xFissa= false;
	
	/// <summary>
	/// These bonus-name fields are mutable statics, while the specific bonus names below are const;
	/// "-" marks no bonus.
	/// </summary>
	public static string ProiettileAttivo = "-";
	public static string BonusPreso = "-";
	public static string BonusAttivo = "-";
	public static string BonusVuoto = "-";
	public static string BonusGenerico = "BonusGenerico";
	
	public const string BonusCascoA = "BonusCascoA";
	public const string BonusCascoOro = "BonusCascoOro";
	public const string BonusCuoreRosso = "BonusCuoreRosso";
	
	public const string BonusCuorePietra = "BonusCuorePietra"; // x sviluppi futuri
	public const string BonusCuorePietraX2 = "BonusCuorePietraX2"; // x sviluppi futuri
	
	public const string BonusScudoEnergia = "BonusScudoEnergia";
	public const string BonusScudoEnergiaMaxi = "BonusScudoEnergiaMaxi";
	public const string BonusProiettili = "BonusProiettili"; // x normali
	public const string BonusProiettiliFire = "BonusProiettiliFire"; // x prox fire
	public const string BonusProiettiliIce = "BonusProiettiliIce"; // x sviluppi futuri
	public const string BonusBomba = "BonusBomba";
	
	public const string BonusTerremoto= "BonusTerremoto";
	public const string BonusFallingSaver = "BonusFallingSaver";
	
	
	
	// prox sviluppi
	public const string BonusAttaccoSwipe = "BonusAttaccoSwipe";
	public const string BonusBoccettaXFissa = "BonusBoccettaXFissa";
	public const string BonusCinghiale = "BonusCinghiale";
	
	/// level info
	public static bool InvocaBomba = false;
	public static bool InvocaTerremoto = false;
	public static bool TerremotoInAction = false;
	
	
	/// mossso
	public static float limitSwipeTime_MAX = 5.5f;
	public static float limitSwipeTime_MIN = 3.9f;
	/// <summary>
	/// limitSwipeTime starts equal to limitSwipeTime_MAX, and ResetForNewGame does not reset it.
	/// </summary>
	public static float limitSwipeTime = 5.5f;
	
	public static bool showHeroWin = false;
	
	public static bool noBonus = false;
	
	/// mosse
	
	public static int centroAreaFranca = 55; // centro entro cu c'è un range dove si puo fare lo swipe :) con prop_diff calcolata
	public static int limiteYtouchPausa = 0;
	
	public static int numTileBaratro = 6; // tile lunghe 4 ce ne stanno 6-7 in baratro!
	public static int numTileBaratroBK = 6;
	
	/// <summary>
	/// Declares two booleans on one line; ResetForNewGame sets both back to false.
	/// </summary>
	public static bool swipeEndState = false ,swipeEnded = false;
	
	public static Vector3 spawnPoint = new Vector3(12,12,21);
	
	
	public static float screenToPixel = 0f; // Coordinate Ridimensionanti per 100% fedelta con qual^ risoluzione o densita
	public static float prop_diff = 1f; // 640 / 480
	
	public static float music_volume = 1.0f;
	
	public static bool pause_active = false; // serve anche nelle call apple
	
	public static bool heroIsDead = false;
	public static bool ground = false; // a terra, scritto da Controller2DFixedX
	
	public static bool gameIsRunning = false;
	
	public static int continue_begin = 5;
	
	//// QUANDO IL PLAYER VIENE MANGIATO, allora non serve più la spinta in X asse
	public static bool becomeMeal = false;
	
	public static bool burnDead = false;
	public static bool eatenDead = false;
	
	public static bool canControl = true;
	public static bool elem_dontInterfere = false;
	
	public static int barricateInAction = 0; // 0 nessuna 1 shake   2 Grande    3 in affondo morte masticata
	
	public static float timeBarricataStradaLibera = 3.0f;
	
	public static bool hideTiles = false;
	
	public static bool lowYtile = false;
	
	public static bool player_dontcontroll = false;
	
	/// <summary>
	/// ResetForNewGame puts energy back to this same starting value of 3.
	/// </summary>
	public static int energy = 3;
	
	public static float tile_brake = 0;
	public static bool endlessMode = false;
	
	
	public static float tileSpeed = 15; // default
	public static float currentTileSpeed = 1.5f;
	/// <summary>
	/// Not reset by ResetForNewGame, so any extra speed stays into the next game.
	/// </summary>
	public static float extraTileSpeed = 0;
	
	
	//// COLOSSO ////
	public static bool colossoDondola = true;
	public static bool colosso_EntraMano = false;
	public static int colosso_Energy = 10;
	
	
	
	//// MOSSE-X-BONUS  ////
	public static bool mossa_swipeRuna = false;
	/// <summary>
	/// Two fields are declared here; both are cleared by ResetForNewGame.
	/// </summary>
	public static bool mossa_multiPress = false, start_multiPress = false;
	public static bool mossa_sidesPress = false;
	public static bool mossa_swipeNemici = false;
	
	public static float time_swipeNemici = 2.5f;
	
	
	
	//// PAVIMENTO GALEONE ///
	public static bool galeoneOscillante = false;
	public static int galeoneOscillaType = 0;  /// 0 su 1 giù
	
	//// NAVE ARMATA ///
	public static bool armyAttack = false;
	
	
	//// RE ZOMBI  - boccetta mossa ///
	public static bool macchiaNera = false;
	
	//// RE ZOMBI - boccetta oscilla
	public static bool oscilla = false;
	
	/////// GESTIONE RUOTA GALEONE
	public static float mossa_numTouch = 0;
	public static float swipe_value = 0;
	public static float mTouch_value = 0;
	public static float TOUCH_REDUCER = 0.95f;
	
	////// BARRICATE
	public static bool creaGrTileLungoN = false;
	public static bool liberaLaStrada = false;
	
	public static int n_TileLunga = 25;
	
	public static int gr_minW = 4;
	public static int gr_maxW = 16;
	
	public static int gruppoFlyerN = 0;
	
	public static int maxNoEnemy = 10;
	public static bool mettiRoccia = false; //vedi player_oneMotion
	public static bool levelWithAdunata = false;
	public static int extraNoEnemy = 0;
	public static float extraEnemyTime = 0f;
	
	public static float kmSpeed = 0;
	
	public static bool tilesCreated = false;
	
	
	
	//// TUTORIAL ////
	public static float timeToGetMeal = 1;
	public static float player_hit_time = 0.6f;
	public static float spintaHit = 1.5f;
	public static float timeToGetEnemy = 0.85f;
	
	//// PER SAPERE CHE STEP ESEGUIRE ////
	public static float tutorialStep = -1;
	public static float tutorialSpikesFuori = -1;
	public static int maxLvlTutorial = 1;
	public static int gapAltar = 0;
	
	//// DOPO VEDE TUTORIAL - disabilità messaggi twitter! ////
	public static bool hideTutorial = false;
	
	public static int gemsForSharePoint = 5;
	
	
	public static bool doubleJump = false;
	public static bool finalJump = false;
	
	
	/// <summary>
	/// currentGameMode starts empty. The MODE_ values are mutable statics, not constants, so
	/// comparisons depend on them staying unchanged.
	/// </summary>
	public static string currentGameMode = string.Empty;
	public static string MODE_STORY = "MODE_STORY";
	public static string MODE_EXTREME = "MODE_EXTREME";
	public static string MODE_INFINITY = "MODE_INFINITY";
	public static string MODE_TURBO = "MODE_TURBO";

	
	public static bool showEndVideo1  = false;
	public static float minForzaX = 15f;
	public static float maxForzaX = 20f;
	
	public static float minForzaX_start = 5f;
	public static float maxForzaX_start = 8f;
	
	public static float minForzaX_middle = 8f;
	public static float maxForzaX_middle = 12.5f;
	
	/// <summary>
	/// Starts at level_duration_base (90). ResetForNewGame does not reset it, so a value set for
	/// one mode, such as level_duration_infinity (60), stays until it is assigned again.
	/// </summary>
	public static int level_duration = level_duration_base;
	
}
