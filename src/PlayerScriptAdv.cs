/*
 * Drives the hero: it reads touch and optional keyboard input, picks run, jump, fall and attack
 * animations, hits enemies with short raycasts while attacking, fires projectiles, charges a held
 * thrust attack, and reacts to collisions with hazards and bonuses. Start caches components and
 * looks up scene objects, and UpdateMe then needs those caches each frame, so it must run after
 * Start. State is shared through static GameStats and ScoreContainer fields and the static
 * shooting flag, which UpdateMe sets and the collision handlers read to choose between taking
 * damage and breaking things. Damage flows through HitMe, and every death path ends in
 * KillTheHero, which is guarded by GameStats.heroIsDead and destroys this GameObject.
 */
using UnityEngine; using System.Collections; using System; using System.Collections.Generic; using Holoville.HOTween; using Holoville.HOTween.Core;

[Serializable]
public class PlayerScriptAdv : MonoBehaviour
{
    /// <summary>
    /// When true, Start and every UpdateMe call force GameStats.energy to 3000, UpdateMe lifts the
    /// hero to y 16 whenever y drops to 1 or below, and immortal enemies and rocks no longer kill.
    /// </summary>
    public bool debugMode;      //modalità provvisoria, solo per tester
    /// <summary>
    /// When true, UpdateMe overwrites jumpButton and fireButton from the "Jump" and "Fire1" buttons
    /// before it reads touches, and touches can then still set either one to true.
    /// </summary>
    public bool keyboardActive; //disattivare questa opzione quando si compila e usa il gioco 
    /// <summary>
    /// Start moves the hero to y 30, and each UpdateMe call then sets both y and x to 300.
    /// </summary>
    public bool spostaInAlto;
    /// <summary>
    /// Either this flag or GameStats.xFissa pins the hero's x to 14 on every UpdateMe call.
    /// </summary>
    public bool xFissa;

    /// <summary>
    /// Length of the rightward sword ray in UpdateMe; Start also derives distanzaColpoGiu from it,
    /// so 4 gives a downward reach of 2.
    /// </summary>
    public float distanzaColpo = 4f;	//distanza min di gemaggio del raggio di collisione che deve colpire il gem con cui si scontra Meal
    /// <summary>
    /// The inspector value does not survive: Start replaces it with distanzaColpo * 0.5.
    /// </summary>
    public float distanzaColpoGiu = 2f;

    /// <summary>
    /// Mirror of GameStats.energy refreshed in Start and at the top of UpdateMe; the damage code
    /// reads and writes GameStats.energy directly.
    /// </summary>
    public int myEnergy;     //energia personale del personaggio corrente
    public GameObject chara3d;

    /// <summary>
    /// While hitByEnemy is true, UpdateMe flips this renderer on and off every call so the model
    /// blinks, and OnEndHit turns it back on.
    /// </summary>
    public GameObject chara3dwharr; //chara3d che fa devdTornaNormale
    private Animation myAnims;

    // nomi delle animazioni
    public string myRun = "run";
    public string myAttack = "attack02";
    public string myAttackVolante = "attack01";
    public string myAttackAffondo = "affondo";
    public string myAttackDalCielo = "attack02";
    public string myJump = "jump02";
    public string myDoubleJump = "doubleJump";
    public string myAtterraJump = "atterraJump";
    public string myFall = "fall";
    public GameObject gigante; //gigante che si muoverà avanti e indietro per i suoi attacchi
    public GameObject scudoFuoco; //sfera energetica
    /// <summary>
    /// Static, so it is one value for every instance; UpdateMe sets it true while any of the three
    /// attack animations plays or fire is pressed, and contact handlers then break enemies,
    /// barricades and arrows instead of taking damage.
    /// </summary>
    [NonSerialized] public static bool shooting;
    /// <summary>
    /// Invulnerability window: HitMe sets it and removes no energy while it is true; OnEndHit,
    /// scheduled with Invoke, clears it.
    /// </summary>
    bool hitByEnemy;

    int points_teschi;	//conta punti separato, questo mi serve per non interrompere il conto dei punti di score per i teschi presi
    /// <summary>
    /// True from ShowSferaEnergetica until StopSferaEnergetica; while set, HitMe removes no energy
    /// and ENEMYIMMORTAL contacts don't kill.
    /// </summary>
    bool show_sfera = false;

    //referenze scena
    public GameObject cam;      //mi serve per poterla shakerare quando viene colpito
    public GameObject gestoreLevels; //mi serve per informarlo se Meal corre o no
    LevelScript gestoreLevelsScrp;

    /// <summary>
    /// Latched input: touches and keyboard only ever set these to true, and UpdateMe clears each
    /// one once it has used it.
    /// </summary>
    private bool jumpButton, fireButton;
    private GameObject myGameObj;               // cache GameObject
    private CharacterController myController;   // CharacterController 
    private Transform myTransform;              //cache Transform
    //---------------------------
    private ControllerSingleton inputCtrl;      //refrenza al controllo current score
    public AudioClip[] audioClips;
    public AudioSource sfxSparo02;
    public GameObject uiHud;                    //hudmanager, mi serve solo per richiamarlo
    HudManager hudMan;
    public GameObject esplosioneGemma;
    public GameObject esplosioneSangue;
    public GameObject fumoPiedi;
    public GameObject sparks;
    public GameObject cuboSpada;
    TrailRenderer trailSpada;

    //variabili di controllo
    int comboSecs;
    /// <summary>
    /// Timestamp of the last projectile; UpdateMe turns it into tempoProiettile, the seconds since
    /// then, which must exceed GameStats.timeToProiettile before the next shot.
    /// </summary>
    float startTimeProiett; //tempo da quando fa partire il proiettile l'ultima volta
    float tempoProiettile;
    /// <summary>
    /// -1 means the falling-saver timer is not running; otherwise it holds the time the saver was
    /// first seen active.
    /// </summary>
    float fallingSaverTime = -1;

    /// <summary>
    /// Seconds the right-side touch has been held; on the ground, reaching GameStats.timeAffondo
    /// starts the thrust.
    /// </summary>
    float timeAffondo; //tempo che il bottone è tenuto premuto
    float startTimeAffondo; //inizio conteggio delo start time affondo
    /// <summary>
    /// Set when the thrust animation starts; the first UpdateMe call after it stops playing spawns
    /// one fire projectile and clears this flag.
    /// </summary>
    bool playAffondo; //parte quando l'animazione è finita
    public ParticleEmitter sbuffo;
    Controller2DFixedX scriptCs; //controller custom

    public GameObject proiettile;
    public GameObject proiettileFire;
    public GameObject proiettileIce;
    public Sequence seq_sferaEnergetica;
    AudioSource myAudio;
    public GameObject objMossa;
    /// <summary>
    /// Set by a TRIGGERPLAYER contact; the next jump sends GoMossaSwipe to objMossa and clears it,
    /// so each trigger fires the move once.
    /// </summary>
    public bool inTrigger; //se sta in area trigger mossa, parte su premuto, settare false da parte di chi spinge
    /// <summary>
    /// Set by a right-side touch that begins below the pause limit and cleared when a right-side
    /// touch ends, when a thrust starts, and by LanciaSfidaMultipress and FineSfida.
    /// </summary>
    public bool premuto; //true se qualcuno tiene premuto

    /// <summary>
    /// Last speed written to the run animation; ChangeSpeedRun compares against it so the animation
    /// state is written only when the speed changes.
    /// </summary>
    float runSpeed = 1;
    float newRunSpeed = 1;
    

    /// <summary>
    /// Start gives both the model's starting local position; UpdateMe applies posChara3d_jump while
    /// the fall animation plays and posChara3d_ground otherwise.
    /// </summary>
    Vector3 posChara3d_ground, posChara3d_jump;
    /// <summary>
    /// Gate for projectiles: set false when the sword ray touches an enemy while attacking, set
    /// true when the ray hits nothing or an attack hits a non-enemy, and left unchanged when the
    /// ray hits something while not attacking.
    /// </summary>
    bool canShoot = true;
    GameObject mossaGmObj;
    GestoreMosseScript mossaScr;
    GameObject enemySfida;
    bool multiTouch;
    public GameObject tuboLuce;
    /// <summary>
    /// The falling saver moves this transform under the hero and messages tuboLuce when it lifts
    /// the hero back up.
    /// </summary>
    public Transform tuboLuceTr;
    public Tweener tweenLuce;
    
    /// <summary>
    /// Caches components and scene objects, restarts every timer at the current time and sets up
    /// the animation states; scene objects that aren't assigned are looked up by name or tag, and
    /// the HUD, tube and moves lookups are skipped quietly when nothing is found.
    /// </summary>
    void Start()
    {
        myAudio = audio;
        // Touch y starts at the bottom of the screen, so touches within 75 pixels of the top are
        // ignored for jump and fire; on a 1080-pixel-tall screen the limit is 1005.
        GameStats.limiteYtouchPausa = Screen.height - 75;
        // All of these start at now; KillTheHero later turns time_oneGame from this start stamp
        // into the length of the game.
        ScoreContainer.time_oneGame = ScoreContainer.startTimeCombo = startTimeProiett = timeAffondo = startTimeAffondo = Time.time;
        comboSecs = 0; tempoProiettile = 0;
        // In debug mode the hero starts with 3000 energy instead of the stored value.
        if (debugMode) GameStats.energy = 3000;
        scudoFuoco.renderer.enabled = false;
        myTransform = transform;
        // myTransform must be cached on the line above, since this move uses it.
        if (spostaInAlto) { Vector3 posy = myTransform.position; posy.y = 30; myTransform.position = posy; }
        myGameObj = gameObject;
        myAnims = chara3d.animation;
        myAnims.Stop();
        myEnergy = GameStats.energy;

        scriptCs = myGameObj.GetComponent(typeof(Controller2DFixedX)) as Controller2DFixedX;
        myAnims[myAttack].speed = 1.5f;
        AnimationState jState = myAnims[myJump];
        // Putting the jump on layer 1 and playing it once lets it override the layer-0 run and
        // fall animations until it ends.
        jState.layer = 1;
        jState.wrapMode = WrapMode.Once;

        inputCtrl = ControllerSingleton.Instance;
        // inputCtrl can be missing, and then the current score is simply not reset.
        if (inputCtrl) inputCtrl.currentScore = 0;

        myController = GetComponent(typeof(CharacterController)) as CharacterController;

        if (gestoreLevels) gestoreLevelsScrp = gestoreLevels.GetComponent(typeof(LevelScript)) as LevelScript;
        if (!uiHud) uiHud = GameObject.Find("HudManager");
        if (uiHud) hudMan = uiHud.GetComponent(typeof(HudManager)) as HudManager;
        trailSpada = cuboSpada.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
        trailSpada.enabled = false;
        
        myAnims.Play(myAttack, PlayMode.StopAll); 
        // Sets the run speed from the current tile speed before the first UpdateMe call; it needs
        // myAnims from above.
        ChangeSpeedRun();
        posChara3d_ground = chara3d.transform.localPosition;
        posChara3d_jump = posChara3d_ground;

        if (!mossaGmObj) mossaGmObj = GameObject.FindGameObjectWithTag(GameTags.MOSSE);
        if (mossaGmObj) mossaScr = mossaGmObj.GetComponent(typeof(GestoreMosseScript)) as GestoreMosseScript;

        if (!tuboLuce) tuboLuce = GameObject.Find("TuboLuce");
        if (tuboLuce){
            tuboLuceTr = tuboLuce.transform;
            // The tween aims at the hero's x at Start time and mid-screen y; it is disabled and
            // paused right away, so it does not move the tube by itself.
            tweenLuce = HOTween.To(tuboLuceTr, 0.2f, new TweenParms().Prop("position", new Vector3(myTransform.position.x, GameStats.screenSize.y * 0.5f, tuboLuceTr.position.z)));
            tweenLuce.enabled = false; tweenLuce.Pause();
        }

        // Recomputed here, so the downward ray is always half the rightward one.
        distanzaColpoGiu = distanzaColpo * 0.5f;
    }

    /// <summary>
    /// CharacterController sweeps and rigidbody contacts both go to CheckCollision, so the two
    /// kinds of contact are treated the same.
    /// </summary>
    public void  OnControllerColliderHit(ControllerColliderHit collision)
    {
        CheckCollision(collision.collider);
    }

    public void  OnCollisionEnter(Collision collision)
    {
        CheckCollision(collision.collider);
    }

    /// <summary>
    /// Body contact with enemies while not attacking. For a ground enemy the components
    /// SparoCannoneEl2, SparoCannone and SparoCannoneEl4 are tried in that order and the first one
    /// found is used; the hero is hurt only if that enemy is not freezed and has energy left, but
    /// the enemy is told of the contact in every case. A flyer hurts whenever it has a
    /// SparoCannoneFlyer.
    /// </summary>
    public void  CheckCollision(Collider col)
    {
        if (col.CompareTag(GameTags.ENEMY) && !shooting) {   //se c'è un nemico e non sta sparando perchè è morto
            SparoCannoneEl2 sparoSc2 = col.gameObject.GetComponent(typeof(SparoCannoneEl2)) as SparoCannoneEl2;
            if (sparoSc2) { if (!sparoSc2.script.freezed && sparoSc2.script.energy > 0) HitMe(); sparoSc2.OnCollisioneWith(myGameObj.tag); }
            else {
                SparoCannone sparoSc = col.gameObject.GetComponent(typeof(SparoCannone)) as SparoCannone;
                if (sparoSc) { if (!sparoSc.script.freezed && sparoSc.script.energy > 0) HitMe(); sparoSc.OnCollisioneWith(myGameObj.tag); }
                else {
                    SparoCannoneEl4 sparoSc4 = col.gameObject.GetComponent(typeof(SparoCannoneEl4)) as SparoCannoneEl4;
                    if (sparoSc4) { if (!sparoSc4.script.freezed && sparoSc4.script.energy > 0) HitMe(); sparoSc4.OnCollisioneWith(myGameObj.tag); }
                }
            }
        }
        if (col.CompareTag(GameTags.ENEMYFLYER) && !shooting) {  //se c'è un nemico che non siparando perchè è morto
            SparoCannoneFlyer sc = col.gameObject.GetComponent(typeof(SparoCannoneFlyer)) as SparoCannoneFlyer;
            if (sc) HitMe();
        }
    }

    /// <summary>
    /// Each tag is tested in turn with independent ifs, so one contact runs every branch its tag
    /// matches; pickups, hazards and special events all land here.
    /// </summary>
    public void  OnTriggerEnter(Collider col)
    {
        // A hero already killed this frame by another contact is not counted again.
        if (col.CompareTag(GameTags.DEADZONE) && !GameStats.heroIsDead) {
            GameStats.burnDead = true; GameStats.energy = 0; ScoreContainer.totHeroFalls++; KillTheHero();
        }

        // A barricade breaks when the hero is attacking and otherwise kills; a repeated kill in
        // the same frame stops at KillTheHero's own heroIsDead check.
        if (col.CompareTag(GameTags.ENEMYBARRICATA)) {
            if (shooting) { BarricataScript barricataSc = col.GetComponent(typeof(BarricataScript)) as BarricataScript; barricataSc.HittenBySword(); }
            else { GameStats.burnDead = true; GameStats.energy = 0; KillTheHero(); }
        }
        
        #region Eventi speciali benigni o meno

        //se colpisce il fianco finale del livello iper-infinito
        if (col.CompareTag(GameTags.TRIGGERPLAYER)) {
            inTrigger = true;
            // The trigger is detached from its tile and moved 5 units past GameStats.bordoDestro,
            // which puts it out of reach after one contact.
            col.transform.parent = null; //lo tolgo dalla sua tile, perchè potrebbe andare da sola
            Vector3 pos = col.transform.position; pos.x = GameStats.bordoDestro +5; col.transform.position = pos;
        }
        if(col.CompareTag(GameTags.ENEMYSWIPE)) {//se colpisce il nemico swiping
            FadeCameraGame fdSc = cam.GetComponent(typeof(FadeCameraGame)) as FadeCameraGame;
                // The outcome depends only on GameStats.swipeEndState: a red fade and death before
                // the swipe has finished, an attack animation and a white fade after.
                if (!GameStats.swipeEndState) {  //se non è arrivata a fine corsa, viene divorato
                    GameStats.energy = 0; KillTheHero();  fdSc.FadeDaRosso();
                } else { //se è arrivato a fine corsa, il giocatore lo sconfigge
                    PlayAttackAnim();  fdSc.FadeDaBianco();
                } 
            }

        // While a multi-press challenge or a swipe-rune move runs, arrows, bottles, immortal
        // enemies, rocks and spikes have no effect.
        if(!GameStats.start_multiPress && !GameStats.mossa_swipeRuna) { //se non stanno avvenendo il multiplayer po qualche sistema per mangiare
            if (col.CompareTag(GameTags.ENEMYFRECCINA)) {
                // Touching an arrow stops arrow movement whether or not the hero is attacking.
                GameStats.timeToMoveArrow = false;
                if (!shooting) HitMe(); //se non sta sparando
                else { myAudio.clip = audioClips[8]; myAudio.Play(); } //sennò rompe la freccia
            }
            if (col.CompareTag(GameTags.BOCCETTAMACCHIA)) {
                GameStats.macchiaNera = true; ScoreContainer.totBlackBottle ++;
                myAudio.clip = audioClips[3]; myAudio.Play(); hudMan.ShowMacchia();
            }
            if (col.CompareTag(GameTags.BOCCETTAOSCILLA)) {
                myAudio.clip = audioClips[3]; ScoreContainer.totGreenBottle ++; myAudio.Play(); gestoreLevelsScrp.GoOscilla();
            }
            if (col.CompareTag(GameTags.ENEMYIMMORTAL)) {
                // Game speed returns to normal before the kill check, even when debug mode or the
                // shield saves the hero.
                Time.timeScale = 1;
                if (!debugMode && !show_sfera) {GameStats.energy = 0; KillTheHero();}
            }
            if (col.CompareTag(GameTags.ENEMYROCCE) && !debugMode && !GameStats.heroIsDead) { GameStats.energy = 0; KillTheHero(); ScoreContainer.totDeadByRock ++;}
            if (col.CompareTag(GameTags.SPIKES)) {
                SpikesColliderCheck spikesSc = col.gameObject.GetComponent(typeof(SpikesColliderCheck)) as SpikesColliderCheck;
                // Spikes hurt only when not freezed and while the thrust animation is not playing,
                // so a thrust crosses them unharmed.
                if(!spikesSc.freezed && !myAnims.IsPlaying(myAttackAffondo)) HitMe();
            }
            if (col.CompareTag(GameTags.POPINGSPIKES)) {
                SpikesAnimatedCheck psSC = col.gameObject.GetComponent(typeof(SpikesAnimatedCheck)) as SpikesAnimatedCheck;
                // Popping spikes hurt only while their fuori flag is set.
                if(psSC.fuori) HitMe();
            }
        }
        if (col.CompareTag(GameTags.BOCCETTA)) {
            myAudio.clip = audioClips[9]; myAudio.Play();
            // Exact float comparison: only a tutorial step of exactly 5 reports the bottle.
            if (GameStats.tutorialStep == 5f) gestoreLevelsScrp.TutBoccettaPresa();
        }
        if (col.CompareTag(GameTags.MANONA)) { GameStats.energy = 0; KillTheHero();} //viene divorato da una mano

        #endregion


        if (col.CompareTag(GameTags.BONUSGEMMA)) {
            // A bonus gem is worth 1000 points, plus a sound, an explosion effect at the gem and
            // the gem's own OnTaken.
            ScoreContainer.score += 1000;
            if (hudMan && hudMan) hudMan.ContaGemmeBonus();
            myAudio.clip = audioClips[4];
            myAudio.Play();
            Instantiate(esplosioneGemma, col.transform.position, Quaternion.identity);
            BonusGemmaScript bgSc = col.transform.GetComponent(typeof(BonusGemmaScript)) as BonusGemmaScript;
            bgSc.OnTaken();
        }

        if (col.CompareTag(GameStats.BonusGenerico))  //teschi, cuori, ruberascore, ruberacenergia
        {
            BonusGenericoScript bgSc = col.transform.GetComponent(typeof(BonusGenericoScript)) as BonusGenericoScript;
            bgSc.OnTaken();

            // The kind of bonus is read from the tag of its gfx object: a red heart adds a heart
            // with a sound and effect, and any other tag starts the HUD bonus message coroutine.
            if (hudMan) {if (bgSc.gfx.tag == "BonusCuoreRosso"){ //prendendo un cuore segue un suono diverso dagli altri
                    hudMan.GetCuore(); ScoreContainer.totHeartsTaken ++;
                    myAudio.clip = audioClips[4]; myAudio.Play();
                    Instantiate(esplosioneGemma, col.transform.position, Quaternion.identity);
                    BonusGenericoScript bgSc2 = col.transform.GetComponent(typeof(BonusGenericoScript)) as BonusGenericoScript;
                    bgSc2.OnTaken();
                }else StartCoroutine(hudMan.ShowBonus(bgSc.gfx.tag)); //prendendo dei bonus normali scatta il suono e fa comparire un messaggio
            }
            myAudio.PlayOneShot(audioClips[4], 0.6f);
            myAudio.clip = audioClips[4]; myAudio.Play();
        }
    }

    //----------------------------------
    //---------- metodi ----------------
    //----------------------------------

    public void PlayAttackAnim()
    {myAnims.Play(myAttackVolante, PlayMode.StopAll);}

    /// <summary>
    /// Run animation speed follows the level scroll speed: a currentTileSpeed of 15 gives 15 *
    /// 0.067 = 1.005.
    /// </summary>
    public void  ChangeSpeedRun()
    {
        newRunSpeed = GameStats.currentTileSpeed * 0.067f;
        if (runSpeed != newRunSpeed) myAnims[myRun].speed = newRunSpeed;
        runSpeed = newRunSpeed;
    }


    /// <summary>
    /// Per-frame logic, in this order: run speed and position rules, timers, then, unless the death
    /// case below applies, falling saver, movement controller, hit blink, combo expiry, sword ray,
    /// input, animation choice, the shooting flag, projectiles, thrust, the left-border check, HUD
    /// and the model offset. The position rules and timers run even in that death case.
    /// </summary>
    public void  UpdateMe()
    {
        ChangeSpeedRun();
        myEnergy = GameStats.energy;

        if (spostaInAlto) { Vector3 posy = myTransform.position; posy.y = 300; myTransform.position = posy; Vector3 posx = myTransform.position; posx.x = 300; myTransform.position = posx; }
        // During tutorial steps 5 and 5.2 the hero cannot go further left than one unit past
        // bordoSin_forMeal.
        if (GameStats.tutorialStep == 5f || GameStats.tutorialStep == 5.2f) if (myTransform.position.x < GameStats.bordoSin_forMeal + 1) { Vector3 posx = myTransform.position; posx.x = GameStats.bordoSin_forMeal + 1; myTransform.position = posx; }
        if (xFissa || GameStats.xFissa) { Vector3 posx = myTransform.position; posx.x = 14; myTransform.position = posx; }
        // While the bottle effect is active, x creeps right by 0.2 per call until it reaches 14.
        if (GameStats.xFissaBoccettaAttiva) if (myTransform.position.x < 14) { Vector3 posx = myTransform.position; posx.x = myTransform.position.x + 0.2f; myTransform.position = posx; }

        if (debugMode) { if (myTransform.position.y <= 1) { Vector3 posy = myTransform.position; posy.y = 16; myTransform.position = posy; }
            GameStats.energy = 3000;
        }
        // Whole seconds since the last kill; the cast truncates, so 2.9 seconds counts as 2.
        comboSecs = (int)(Time.time - ScoreContainer.startTimeCombo);
        tempoProiettile = Time.time - startTimeProiett;

        // The rest of the frame is skipped only when all three flags are true at once.
        if(GameStats.heroIsDead && GameStats.becomeMeal && GameStats.mossa_multiPress){ //nessuna azione
            }//usata per l'animazione di morte
        else {
            #region parti comuni
            if (GameStats.fallingSaver) {
                // The first active frame records the start; once fallingSaver_duration has passed,
                // the saver switches off and the HUD bonus light is hidden.
                if (fallingSaverTime == -1) fallingSaverTime = Time.time;
                if (Time.time - fallingSaverTime >= GameStats.fallingSaver_duration){fallingSaverTime = -1; GameStats.fallingSaver = false; hudMan.HideBonusAcceso();}
                else if (myTransform.position.y <= 1) {
                    tuboLuceTr.position = myTransform.position;
                    Vector3 posTubo = tuboLuceTr.position; posTubo.y = -110; tuboLuceTr.position = posTubo;
                    tuboLuce.SendMessage("ComeSaverLight", SendMessageOptions.DontRequireReceiver);
                    Vector3 posy = myTransform.position; posy.y = GameStats.screenSize.y + 2; myTransform.position = posy;
                    ScoreContainer.totFalligSaver++;
                }
            } else fallingSaverTime = -1;

            // The movement controller runs after the saver has moved the hero, so it starts from
            // the rescued position.
            scriptCs.UpdateMe();

            if (hitByEnemy) chara3dwharr.renderer.enabled = !chara3dwharr.renderer.enabled;
            // The combo resets to 0 once comboSecs exceeds GameStats.comboTime; until then a
            // nonzero counter is sent to the HUD every frame.
            if (comboSecs > GameStats.comboTime) {
                ScoreContainer.combo_counter = 0; if (hudMan) hudMan.ContaCombo(ScoreContainer.combo_counter);
            } else if (ScoreContainer.combo_counter > 0) if (hudMan) hudMan.ContaCombo(ScoreContainer.combo_counter);
            #endregion
            //Cast a ray straight down.
            RaycastHit hit = new RaycastHit();
            // Three rays are cast: one to the right and two straight down, distanzaColpoGiu and 3
            // long (the direction's length does not count). Hit holds whichever ray succeeded first.
            if (Physics.Raycast(myTransform.position, Vector3.right, out hit, distanzaColpo) || Physics.Raycast(myTransform.position, Vector3.down * distanzaColpoGiu, out hit, distanzaColpoGiu) || Physics.Raycast(myTransform.position, Vector3.down * distanzaColpoGiu, out hit, 3)) {
                Debug.DrawLine(myTransform.position, myTransform.position + Vector3.right * distanzaColpo, Color.green);
                Debug.DrawLine(myTransform.position, myTransform.position + Vector3.down * distanzaColpoGiu, Color.red);

                //change idle or walking animation depending on if we hit a tagged object  (suppongo killer)
                if (shooting) {
                    if (hit.collider.CompareTag(GameTags.ENEMY) || hit.collider.CompareTag(GameTags.ENEMYFLYER)) { //st + KP6
                        SparoCannoneEl2 sparoSc2 = hit.collider.gameObject.GetComponent(typeof(SparoCannoneEl2)) as SparoCannoneEl2;
                        bool nonCiSonoAltriControlli = true;
                        if (hit.rigidbody){
                            if(nonCiSonoAltriControlli) {
                            SparoCannoneFlyer flSc = hit.collider.gameObject.GetComponent(typeof(SparoCannoneFlyer)) as SparoCannoneFlyer;
                            if (!flSc) {
                                // Knockback for non-flyers: x is the offset to the enemy times 50
                                // to 59, y is replaced by 220 to 299, and the total is scaled by
                                // 3000; an enemy 2 units to the right with a factor of 55 gets an
                                // x force of 2 * 55 * 3000 = 330000.
                                Vector3 force = hit.rigidbody.transform.position - myTransform.position;
                                force.x = force.x * UnityEngine.Random.Range(50, 60);
                                force.y = UnityEngine.Random.Range(220, 300);
                                force.z = force.z + UnityEngine.Random.Range(-10, -20);
                                Vector3 pos = myTransform.position;
                                // The push is applied at a point shifted randomly in y and z
                                // around the hero; a z of exactly 0 becomes 3.
                                pos.y = pos.y + UnityEngine.Random.Range(-15, 15);
                                pos.z = pos.z + UnityEngine.Random.Range(-15, 15);
                                if (pos.z == 0) pos.z = 3;
                                // All rigidbody constraints are removed so the body can fly freely
                                // in every axis.
                                hit.rigidbody.constraints = RigidbodyConstraints.None;
                                hit.rigidbody.AddForceAtPosition(force * 3000, pos);
                            }
                            // An enemy whose energy is already 0 still gets KilledBySword, but
                            // gives no score, combo or kill count.
                            bool noScore = false;
                            SparoCannone sparoSc = hit.collider.gameObject.GetComponent(typeof(SparoCannone)) as SparoCannone;
                            if (sparoSc) {if (sparoSc.script.energy == 0) noScore = true; sparoSc.script.KilledBySword();}
                            else if (sparoSc2) {if (sparoSc2.script.energy == 0) noScore = true; sparoSc2.script.KilledBySword();}
                                else {
                                    SparoCannoneEl4 sparoSc4 = hit.collider.gameObject.GetComponent(typeof(SparoCannoneEl4)) as SparoCannoneEl4;
                                    if (sparoSc4) {if (sparoSc4.script.energy == 0)noScore = true; sparoSc4.script.KilledBySword();}
                                    else if (flSc) {if (flSc.script.energy == 0) noScore = true; flSc.script.KilledBySword();}
                                }
                            canShoot = false;
                            if (!noScore) {
                                // A scoring sword kill is worth 250 points and restarts the combo
                                // timer that comboSecs measures.
                                ScoreContainer.score += 250;
                                ScoreContainer.startTimeCombo = Time.time;
                                ScoreContainer.combo_counter++;
                                ScoreContainer.totKills++;
                            }
                            myAudio.clip = audioClips[2]; if (myAudio.clip == audioClips[2] && !myAudio.isPlaying) myAudio.Play();
                            }
                        }
                    }else if (hit.collider.CompareTag(GameTags.ENEMYTUTORIAL)) { if (GameStats.tutorialStep < 8){ //se non ha ancora imparato a uccidere
                        Element3DCCTutorial tutSc = hit.collider.gameObject.GetComponentInChildren(typeof(Element3DCCTutorial)) as Element3DCCTutorial;
                        if (tutSc) tutSc.KilledBySword();
                    }
                    }else if (hit.collider.CompareTag(GameTags.ENEMYBARRICATA)) {
                        if (shooting) { BarricataScript barricataSc = hit.collider.gameObject.GetComponent(typeof(BarricataScript)) as BarricataScript; barricataSc.HittenBySword(); }
                        else { GameStats.burnDead = true; GameStats.energy = 0; KillTheHero(); }
                    } else canShoot = true;
                    // Whatever the chain above did, an enemy or flyer in the ray keeps projectiles
                    // from firing this frame.
                    if (hit.collider.CompareTag(GameTags.ENEMY)) canShoot = false;
                    if (hit.collider.CompareTag(GameTags.ENEMYFLYER)) canShoot = false;
                    // An arrow in the ray while attacking is destroyed for 500 points and counted
                    // as broken.
                    if (hit.collider.CompareTag(GameTags.ENEMYFRECCINA)) {
                        GameStats.timeToMoveArrow = false;
                        FlyingElemColliderCheck felCk = hit.collider.gameObject.GetComponentInChildren(typeof(FlyingElemColliderCheck)) as FlyingElemColliderCheck;
                        felCk.KillMe(true); ScoreContainer.score += 500; ScoreContainer.totArrowBroken++;
                        myAudio.clip = audioClips[6]; myAudio.Play();
                    }
                }
            } else canShoot = true;

            //----------------------------------------------------------------------
            //-------------------- INPUT E CHECK SU BOTTONI ------------------------
            //----------------------------------------------------------------------

            if (keyboardActive) { jumpButton = Input.GetButton("Jump"); fireButton = Input.GetButton("Fire1"); }

            #region eliminazione touches, sono fissi in GameStats 1 e 2
            // Only touches that begin or end are read. A begin right of the centre band and below
            // the pause limit presses fire and restarts the hold timer; one left of the band
            // presses jump. With halfScreenW_px 540 and centroAreaFranca 50, x above 590 fires, x
            // below 490 jumps, and touches in between do nothing.
            int i = 0; Touch[] myTouches = Input.touches; int myTouchesLen;
            for (myTouchesLen = myTouches.Length; i < myTouchesLen; i++){
                if (myTouches[i].phase == TouchPhase.Began) {
                    if (myTouches[i].position.x > GameStats.halfScreenW_px + GameStats.centroAreaFranca)
                        #region area destra schermo
                        if (myTouches[i].position.y < GameStats.limiteYtouchPausa){
                            premuto = true;fireButton = true;startTimeAffondo = Time.time; //TOUCH2
                            // Skips the left-side test for a touch already used as fire.
                            continue;}
                        #endregion
                    if (myTouches[i].position.x < GameStats.halfScreenW_px - GameStats.centroAreaFranca)
                        if (myTouches[i].position.y < GameStats.limiteYtouchPausa) jumpButton = true; //TOUCH1
                } else
                    if (myTouches[i].phase == TouchPhase.Ended) 
                        if (myTouches[i].position.x > GameStats.halfScreenW_px + GameStats.centroAreaFranca)
                            premuto = false; //TOUCH2
            }
            #endregion
            // On the ground a jump press shows the jump animation unless fire is also pressed;
            // with no jump and no attack playing, the run animation fades in.
            if (myController.isGrounded) {
                if (jumpButton == true) {
                    if (inTrigger) {objMossa.SendMessage("GoMossaSwipe"); inTrigger = false;}
                    if (!fireButton) myAnims.CrossFade(myJump, 0.1f, PlayMode.StopAll);
                    jumpButton = false;
                }else if (!fireButton && !myAnims.IsPlaying(myAttack) && !myAnims.IsPlaying(myAttackVolante) && !myAnims.IsPlaying(myAttackAffondo))
                    myAnims.CrossFade(myRun, 0.1f);
            }else{//in aria
                if (jumpButton == true) {
                    if (inTrigger) {objMossa.SendMessage("GoMossaSwipe"); inTrigger = false;}
                    // With double jump enabled, the second cross-fade replaces the jump one at
                    // once, so a jump pressed in the air shows the double-jump animation.
                    if (!fireButton) { myAnims.CrossFade(myJump, 0.1f, PlayMode.StopAll);
                        if(GameStats.doubleJump) myAnims.CrossFade(myDoubleJump, 0.1f, PlayMode.StopAll);}
                    jumpButton = false;
                }else if (!fireButton)
                    if (myController.velocity.y < 0) //se sta cadendo la gravità va verso il basso
                        if (!myAnims.IsPlaying(myAttackVolante))
                            myAnims.CrossFade(myFall, 0.1f);
            }
            // A final jump forces the jump animation and restarts it whenever it is not playing.
            if (GameStats.finalJump && !myAnims.IsPlaying(myJump)) myAnims.CrossFade(myJump, 0.1f, PlayMode.StopAll);
           
                // Computed after this frame's animation choices, so a fire press counts as
                // attacking before its animation has begun.
                if (myAnims.IsPlaying(myAttack) || myAnims.IsPlaying(myAttackVolante) || myAnims.IsPlaying(myAttackAffondo) || fireButton) shooting = true; else shooting = false; 
                trailSpada.enabled = shooting;
            //-------------------------------------------------   AFFONDO
            if(premuto)timeAffondo = Time.time - startTimeAffondo; else { timeAffondo = 0; startTimeAffondo = Time.time;}

            // Fire starts a ground or air attack only when no attack animation is playing, but a
            // projectile can be spawned on every press.
            if (fireButton) {
                if (!myAnims.IsPlaying(myAttack) && !myAnims.IsPlaying(myAttackVolante) && !myAnims.IsPlaying(myAttackAffondo))
                    if (myController.isGrounded) { //quando è a terra
                        myAnims.CrossFade(myAttack, 0.1f, PlayMode.StopAll);
                        myAudio.clip = audioClips[1];myAudio.Play();
                    } else {myAnims.CrossFade(myAttackVolante, 0.1f, PlayMode.StopAll);sfxSparo02.Play();}//else se è in volo

                Vector3 posSparo = myTransform.position;posSparo.x = posSparo.x + 4;posSparo.y = posSparo.y + 1.5f; //sparo da lui
                // A shot needs ammo, a clear ray and the cooldown; the default projectile is
                // swapped for the fire or ice one by the name in GameStats.ProiettileAttivo, and
                // it spawns 4 units ahead and 1.5 up.
                if (GameStats.ammo > 0 && canShoot)
                    if (tempoProiettile > GameStats.timeToProiettile) {
                        GameObject proiett = proiettile; string bonussesAtt = GameStats.ProiettileAttivo;
                        if (bonussesAtt == "BonusProiettiliFire") proiett = proiettileFire;
                            else if (bonussesAtt == "BonusProiettiliIce") proiett = proiettileIce;

                        GameStats.ammo--;
                        Spawner.Spawn(proiett, posSparo, Quaternion.identity); 
                        startTimeProiett = Time.time;
                    }
                fireButton = false;
            }
            if (myController.isGrounded) {
                // Holding long enough on the ground starts the thrust; resetting the timer and
                // premuto makes each hold give one thrust.
                if (timeAffondo >= GameStats.timeAffondo) {
                    myAnims.CrossFade(myAttackAffondo, 0.1f, PlayMode.StopAll);
                    startTimeAffondo = Time.time; premuto = false;
                    playAffondo = true;
                }
            }
            // Runs on the first frame after the thrust animation has ended, giving one fire
            // projectile and one spikes-breaker count.
            if (playAffondo && !myAnims.IsPlaying(myAttackAffondo)) {
                Vector3 posSparo = myTransform.position;posSparo.x = posSparo.x + 4;posSparo.y = posSparo.y + 1.5f; //sparo da lui
                Spawner.Spawn(proiettileFire, posSparo, Quaternion.identity);
                playAffondo = false;
                ScoreContainer.totSpikesBraker ++;
            }
            //--------------------------------------------------------
            float xm = myTransform.position.x; float perc = 0;
            // Near the left edge the exhaust particles turn on and perc feeds the HUD warning:
            // with bordoSin_forMeal 2 and x 6, perc is 3 / 6 = 0.5. Beyond x 10, perc stays 0.
            if (xm <= 10) { sbuffo.emit = true; perc = (GameStats.bordoSin_forMeal + 1) / xm;
                // Past the left border the hero is pinned at the border, the eaten animation
                // starts and the kill comes timeGetMeal + 0.5 seconds later. Once eaten, later
                // frames under the border count, animate and schedule nothing more.
                if (xm < GameStats.bordoSin_forMeal && !GameStats.eatenDead) {
                    ScoreContainer.totEatenAlive++;
                    Vector3 posx = myTransform.position; posx.x = GameStats.bordoSin_forMeal; myTransform.position = posx;
                    GameStats.eatenDead = true; gestoreLevelsScrp.timeToGetEaten(); //lancio animazione
                    Invoke("KillTheHero", GameStats.timeToGetMeal + 0.5f);
                    if (hudMan) hudMan.Colpito(100);
                }
            } else sbuffo.emit = false;
            if (hudMan) {hudMan.ContaPunti(ScoreContainer.score);hudMan.ShowDistanceAlert(perc);}

            // The model's local offset depends on whether the fall animation is playing.
            if (myAnims.IsPlaying(myFall)) chara3d.transform.localPosition = posChara3d_jump;
            else chara3d.transform.localPosition = posChara3d_ground;
        }
    }

    //--------------------------------------------
    //---------EVENTI SPECIALI--------------------
    //--------------------------------------------

    public void  LanciaSfidaMultipress()
    {
        startTimeAffondo = Time.time; premuto = false;
        playAffondo = false;
        timeAffondo = 0;
        myAnims[myAttackAffondo].wrapMode = WrapMode.ClampForever;
        myAnims.CrossFade(myAttackAffondo, 0.1f, PlayMode.StopAll);
        enemySfida = mossaScr.giganteSfida;
    }
    public void  FineSfida()
    {
        myAnims[myAttackAffondo].wrapMode = WrapMode.Once;
        startTimeAffondo = Time.time; premuto = false;
        myAnims.CrossFade(myAttack, 0.1f);// speed dalla mossa
        // offsetX is the x offset from the current position to two units past spawnPoint.x. The
        // final true makes the tween relative, so the hero slides by offsetX along x.
        float offsetX = GameStats.spawnPoint.x - myTransform.position.x + 2;
        HOTween.To(myTransform, 0.8f, "position", new Vector3(offsetX, 0, 0), true);
    }

    public void  KillFromSpinta()
    {KillTheHero();}

    /// <summary>
    /// Every call moves the hero to z 21 and resets the combo, even during invulnerability or the
    /// shield. Without armour (cascoEnergy 0), one energy is lost: reaching 0 kills, and otherwise
    /// the hero is pushed left by spintaHit, the camera shakes and invulnerability lasts
    /// player_hit_time. With armour only a short 0.3-second window starts, and cascoEnergy is not
    /// changed here.
    /// </summary>
    public void  HitMe()
    {
        Vector3 pos = myTransform.position; pos.z = 21; myTransform.position = pos;
        ScoreContainer.combo_counter = 0;
        if (!hitByEnemy && !show_sfera) 
            if (GameStats.cascoEnergy == 0) {
                GameStats.energy--;
                if (GameStats.energy == 0) KillTheHero();
                else {
                    myAudio.clip = audioClips[3];
                    if (myAudio.enabled) myAudio.Play();
                    hitByEnemy = true;
                    if (!GameStats.xFissaBoccettaAttiva) { Vector3 posx = myTransform.position; posx.x = myTransform.position.x - GameStats.spintaHit; myTransform.position = posx; }
                    if (cam)
                        if (myGameObj) {
                            HOTween.Shake(cam.transform, 0.8f, "position", new Vector3(-4, -2, 0), true, 0.3f, 0.12f);
                            // Cancelling first means a repeated hit restarts the invulnerability
                            // window instead of ending it early.
                            CancelInvoke("OnEndHit");
                            Invoke("OnEndHit", GameStats.player_hit_time);
                        } else HOTween.Shake(cam.transform, 0.8f, "position", new Vector3(-4, -4, 0), true, 0.3f, 0.12f);
                }
                // The HUD hit notice is sent after the energy loss, on the killing hit as well.
                if (hudMan) hudMan.Colpito(-1);
            } else {
                hitByEnemy = true;
                if (hudMan) hudMan.ColpitoArmatura(1);
                Invoke("OnEndHit", 0.3f);
            }
    }

    public void  OnEndHit()
    {
        hitByEnemy = false;
        chara3dwharr.renderer.enabled = true;
    }

    /// <summary>
    /// Shows the shield for maxTempoScudoEnergia seconds, then calls StopSferaEnergetica. The first
    /// call builds a sequence of a one-second 180-degree rotation looped maxTempoScudoEnergia
    /// times, a 0.3-second pop to scale 5, and a tween toward scale 3 for the rest of the time.
    /// AutoKill(false) keeps the sequence alive, so later calls restart it rather than build a new
    /// one.
    /// </summary>
    public IEnumerator ShowSferaEnergetica(int tipo) //chiara di luna = 0    fiorellino azzurrino = 1
    {
        if (seq_sferaEnergetica != null)if (seq_sferaEnergetica != null) seq_sferaEnergetica.Pause();
        show_sfera = true;
        scudoFuoco.transform.localScale = new Vector3(1, 1, 1);
        scudoFuoco.renderer.enabled = true;
        // Type 0 tints the shield grey and type 1 light blue; any other value keeps the previous
        // tint.
        if (tipo == 0) scudoFuoco.renderer.material.SetColor("_TintColor", Color.grey);
        else if (tipo == 1) scudoFuoco.renderer.material.SetColor("_TintColor", new Color(0.08f, 0.78f, 1));

        if (seq_sferaEnergetica == null) {
            TweenParms parmsBollaTw = new TweenParms()
                .Prop("rotation", new Vector3(0, 180, 0))
                .Loops(GameStats.maxTempoScudoEnergia, LoopType.Incremental)
                .Ease(EaseType.EaseInOutSine)
                .Id("tweenBolla")
                .AutoKill(false);

            TweenParms parmsScale = new TweenParms()
                .Prop("localScale", Vector3.one * 3)
                .Ease(EaseType.EaseInOutSine)
                .Id("tweenBollaScale")
                .AutoKill(false);

            seq_sferaEnergetica = new Sequence(new SequenceParms().AutoKill(false));
            seq_sferaEnergetica.Insert(0, HOTween.To(scudoFuoco.transform, 1, parmsBollaTw));
            seq_sferaEnergetica.Insert(0, HOTween.To(scudoFuoco.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 5).Ease(EaseType.EaseOutBack)));
            seq_sferaEnergetica.Insert(0.3f, HOTween.To(scudoFuoco.transform, GameStats.maxTempoScudoEnergia - 0.3f, parmsScale));
            seq_sferaEnergetica.Play();
        } else seq_sferaEnergetica.Restart();
        // Five seconds of shield, for example, means five rotation loops of 180 degrees each, 900
        // degrees in all.
        yield return new WaitForSeconds((float)GameStats.maxTempoScudoEnergia);
        StopSferaEnergetica();
    }

    /// <summary>
    /// Acts only when GameStats.tempoScudoEnergia equals 1: it then sets it to 0, pauses and hides
    /// the shield, resets its scale and ends damage protection. The HUD bonus light is turned off
    /// only when no other bonus is held.
    /// </summary>
    public void  StopSferaEnergetica()
    {
        if (GameStats.tempoScudoEnergia == 1) {
            if (seq_sferaEnergetica != null)if (seq_sferaEnergetica != null) seq_sferaEnergetica.Pause();
            GameStats.tempoScudoEnergia = 0;
            scudoFuoco.renderer.enabled = false;
            show_sfera = false;
            scudoFuoco.transform.localScale = new Vector3(1, 1, 1);
            if (GameStats.BonusPreso == GameStats.BonusVuoto) hudMan.HideBonusAcceso();
        }
    }
    //--------------------------------------------
    //-------------------KILLSTAH--------------------
    //--------------------------------------------

    public void  KillTheHero()
    {
        // A second deadly contact in the same frame, before the hero is gone, kills nothing more.
        if (GameStats.heroIsDead) return;
        ScoreContainer.totHeroDeads++;
        ScoreContainer.time_oneGame = Time.time - ScoreContainer.time_oneGame;
        showBlood();
        GameStats.heroIsDead = true;
        gestoreLevelsScrp.OnHerosDead();
        myAudio.PlayOneShot(audioClips[3], 0.6f);
        if (inputCtrl && inputCtrl.vibrazione) Handheld.Vibrate();
        Destroy(myGameObj);
    }

    /// <summary>
    /// Blood appears at the hero's position with z set to 2.
    /// </summary>
    public void  showBlood()
    {Vector3 pos = myTransform.position; pos.z = 2; Instantiate(esplosioneSangue, pos, Quaternion.identity);}

    /// <summary>
    /// Cancels a scheduled KillTheHero, such as the one after being eaten, and any pending
    /// OnEndHit, and kills every tween on the shield's transform.
    /// </summary>
    public void  StopMeToKill()
    {CancelInvoke("KillTheHero");CancelInvoke("OnEndHit");HOTween.Kill(scudoFuoco.transform);}	//fa il salto dalla cima-in fondo
}
