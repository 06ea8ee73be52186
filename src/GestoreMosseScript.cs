/*
 * Runs two boss moves that hand control from one step to the next through HOTween OnComplete
 * callbacks, with shared state kept in static GameStats flags. In the swipe move, GoMossaSwipe
 * leads to OnEndTweenSwipe and then to OnEndTweenScontro. In the multi-press duel,
 * ActivateMultiPress leads to OnInPosizione, OnCtrlHeroPos runs on every update, then
 * OnFineMultiPress and OnEndMossonaMultiPress follow. Each sequence runs independently of the time
 * scale, so it keeps real-time length while the game is slowed to 0.2 or 0.1. Start must run
 * before either move, because it caches the transforms, components and rest rotation those steps
 * use.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class GestoreMosseScript : MonoBehaviour {
	public GameObject hero;
	private Transform heroTr;
	public GameObject hud;
	public HudManager hudMan;
	private bool pressed;
	private bool pressedMulti;
	public GameObject segnaDito;
	public GameObject giganteMossaSlice;
	public Animation giganteMS_anim;
	private Transform giganteMossaSliceTr;
	private Quaternion giganteMossaSliceRot;
	private SparoCannone scr;
	private PlayerScriptAdv playerScript;
	public GameObject tendinaBg;
	public GameObject prefabEnMultiPress;
	public GameObject enemySfida;
	public GameObject giganteSfida;
	public ScontroGiganteScript giganteScrp;
	private AudioSource myAudio;
	public AudioSource sfxFineSfida;
	/// <summary>
	/// Used as a timer: OnFineMultiPress tweens it to 100 over 3 real seconds, and the tween's
	/// completion triggers OnEndMossonaMultiPress, which sets it back to 0.
	/// </summary>
	public float varPerTempo;
	private Tweener twTempoSfidaMP;
	public AudioSource sfxScontro;
	public AudioSource sfxSpadaSuGigante;
	public GameObject alone;
	public GameObject aloneGfx;
	private Transform aloneTrans;
	private float aloneSize;
	/// <summary>
	/// Taps still needed to win the duel; OnCtrlHeroPos lowers it and OnEndMossonaMultiPress
	/// refills it from fullResist.
	/// </summary>
	public int resistenzaGigante = 50;
	/// <summary>
	/// Refill value for resistenzaGigante, taken from its Inspector value in Start. After duels
	/// past level 15 or in infinity mode it grows by 3 but is capped at 45, so a starting value of
	/// 50 becomes 53 and is then clamped down to 45.
	/// </summary>
	private int fullResist = 50;
	private Vector3 posHero;
	private Vector3 posGigante;
	private Sequence tweenSfida;
	public ParticleEmitter esplSotto;
	private ParticleEmitter esplSottoEmit;
	public GameObject mossaCerchioDellaMorte;

	void Start () {
		this.fullResist = this.resistenzaGigante;
		this.playerScript = this.hero.GetComponentInChildren(typeof(PlayerScriptAdv)) as PlayerScriptAdv;
		this.hudMan = this.hud.GetComponent(typeof(HudManager)) as HudManager;
		this.heroTr = this.hero.transform;
		this.myAudio = this.audio;
		this.aloneTrans = this.alone.transform;
		this.giganteMS_anim = this.giganteMossaSlice.GetComponentInChildren(typeof(Animation)) as Animation;
		this.giganteMossaSliceTr = this.giganteMossaSlice.transform;
		// The rest rotation is saved here so GoMossaSwipe can restore it, because both ending
		// branches of the swipe rotate the slice by a relative amount.
		this.giganteMossaSliceRot = this.giganteMossaSliceTr.rotation;
		this.giganteMossaSlice.SetActive(false);
	}

	void GoMossaSwipe () {
		this.giganteMossaSlice.SetActive(true);
		this.giganteMossaSliceTr.rotation = this.giganteMossaSliceRot;
		this.esplSotto.emit = true;
		GameStats.creaGrTileLungoN = false;
		this.segnaDito.transform.position = new Vector3(21, 12.5f, -8);
		this.giganteMossaSliceTr.position = new Vector3(GameStats.screenSize.x, 0, GameStats.screenSize.z - 2);
		this.giganteMossaSlice.tag = GameTags.ENEMYSWIPE;
		this.scr = this.giganteMossaSlice.GetComponent(typeof(SparoCannone)) as SparoCannone;
		foreach (Transform trans in this.giganteMossaSliceTr) {
			trans.tag = GameTags.ENEMYSWIPE;
		}
		GameStats.player_dontcontroll = true;
		GameStats.elem_dontInterfere = true;
		GameStats.tile_brake = -5;
		// The marker is moved again to the screen centre; z is then set through a copy because
		// Vector3 is a struct.
		this.segnaDito.transform.position = GameStats.screenSize * 0.5f;
		Vector3 position = this.segnaDito.transform.position;
		position.z = -8;
		this.segnaDito.transform.position = position;
		// The game drops to slow motion, but the sequence below uses time-scale-independent
		// updates, so it still lasts limitSwipeTime real seconds.
		GameStats.current_timeScale = Time.timeScale = 0.2f;
		this.hud.SendMessage("SwipeAttackBegin");
		this.playerScript.PlayAttackAnim();
		Sequence ts = new Sequence(new SequenceParms().OnComplete(new TweenDelegate.TweenCallback(this.OnEndTweenSwipe)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		Vector3 screenSize = GameStats.screenSize;
		// Hero and slice tween to the same point near the top centre of the screen, and completion
		// hands over to OnEndTweenSwipe.
		if (this.giganteMossaSlice)
			ts.Insert(0, HOTween.To(this.giganteMossaSliceTr, GameStats.limitSwipeTime, 
			                      new TweenParms().Prop("position", new Vector3(screenSize.x * .5f, screenSize.y - 3, this.heroTr.position.z), false)));
		if (this.hero)
			ts.Insert(0, HOTween.To(this.heroTr, GameStats.limitSwipeTime, 
			                      new TweenParms().Prop("position", new Vector3(screenSize.x * .5f, screenSize.y - 3, this.heroTr.position.z), false)));
		ts.Play();
		this.pressed = true;
		this.myAudio.Play();
		// The jump animation is slowed to fit longer swipe windows: if limitSwipeTime is twice
		// limitSwipeTime_MIN, the speed is 0.7 × 1/2 = 0.35.
		this.giganteMS_anim["attackJump"].speed = 0.7f*GameStats.limitSwipeTime_MIN/GameStats.limitSwipeTime;
		this.giganteMS_anim.Play("attackJump");
	}

	/// <summary>
	/// The outcome is read from GameStats.swipeEndState. On success the boss count rises, the hero
	/// spins through six 0.2 s loops and rises, and the slice tips 270° and drops away over 1.8 s.
	/// On failure the slice turns and exits left over 1.6 s. Either sequence ends in
	/// OnEndTweenScontro.
	/// </summary>
	void OnEndTweenSwipe () {
		this.esplSotto.emit = false;
		GameStats.current_timeScale = 1;
		if (GameStats.swipeEndState) {
			if (this.hero) {
				this.giganteMS_anim.CrossFade("exult", 1);
				ScoreContainer.totBossBeaten++;
				this.sfxFineSfida.Play();
				GameStats.xSwipeDelimiter = -3;
				Sequence sequence = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(new TweenDelegate.TweenCallback(this.OnEndTweenScontro)));
				Vector3 heroOffset = new Vector3(GameStats.tileAtterraggio.position.x - 4, GameStats.tileAtterraggio.position.y + 9, this.heroTr.position.z);
				// Only the last two assignments to heroOffset take effect. The relative move
				// leaves the hero 2 units below the screen top; for example, with a screen height
				// of 20 and hero y of 7, the offset is 11 and the hero ends at 18. Horizontally it
				// ends 10.3 units right of spawnPoint.
				heroOffset = Vector3.zero;
				heroOffset.y += 2.5f;
				heroOffset.x = 4;
				heroOffset.y = GameStats.screenSize.y - this.heroTr.position.y - 2;
				heroOffset.x = GameStats.spawnPoint.x - this.heroTr.position.x + 10.3f;
				sequence.Insert(0, HOTween.To(this.heroTr, 0.2f, 
												new TweenParms().Prop("eulerAngles", new Vector3(0, 0, 360), true)
												.Ease(EaseType.Linear).Loops(6, LoopType.Restart)));
				sequence.Insert(0, HOTween.To(this.heroTr, 1.65f, 
				                              new TweenParms().Prop("position", heroOffset, true)
				                              ));
				sequence.Insert(0, HOTween.To(this.giganteMossaSliceTr, 1.8f, 
				                      new TweenParms().Prop("eulerAngles", new Vector3(270, 0, 0), true)
				                      ));
				sequence.Insert(0, HOTween.To(this.giganteMossaSliceTr, 1.8f, 
				                              new TweenParms().Prop("position", new Vector3(GameStats.bordoSin+10, this.giganteMossaSliceTr.position.y-40, this.giganteMossaSliceTr.position.z+65), false)));
				sequence.Play();
			}
			// The landing tile is cleared after any successful swipe, even when the hero object is
			// missing.
			GameStats.tileAtterraggio = null;
		} else if (this.giganteMossaSlice) {
			Sequence ss = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(new TweenDelegate.TweenCallback(this.OnEndTweenScontro)));
			ss.Insert(0, HOTween.To(this.giganteMossaSliceTr, 0.8f, 
				                        new TweenParms().Prop("eulerAngles", new Vector3(-30,120,0), true)));
			ss.Insert(0, HOTween.To(this.giganteMossaSliceTr, 1.6f, 
				                        new TweenParms().Prop("position", new Vector3(GameStats.bordoSin-15, -10, this.giganteMossaSliceTr.position.z-3), false)));
			ss.Play();
			this.giganteMS_anim.CrossFade("exult", 0.5f);
		}

		if (this.hudMan)
			this.hudMan.EndSwipeAttack();
	}

	

	/// <summary>
	/// Halts every tween targeting the hero, the swipe slice or the duel giant, skipping any that
	/// are absent.
	/// </summary>
	public void StopMeToKill () {
		if(this.hero)			HOTween.Kill(this.heroTr);
		if (this.giganteMossaSlice)
			HOTween.Kill (this.giganteMossaSliceTr);
		if (this.giganteSfida)
			HOTween.Kill (this.giganteSfida.transform);
	}

	/// <summary>
	/// Ends a swipe move: normal time returns and the swipe flags are cleared. On level 15 outside
	/// infinity mode, it queues long tiles (turbo gives 60+15 = 75, otherwise 30), keeps
	/// elem_dontInterfere set and starts the circle-of-death move. Otherwise low tiles are turned
	/// off.
	/// </summary>
	void OnEndTweenScontro () {
		GameStats.current_timeScale = Time.timeScale = 1;
		this.giganteMossaSlice.SetActive(false);
		this.giganteMS_anim.CrossFade("fall", 1.6f);
		GameStats.tile_brake = 0;
		GameStats.liberaLaStrada = false;
		GameStats.elem_dontInterfere = false;
		GameStats.mossa_swipeRuna = false;
		GameStats.swipeEndState = false;
		GameStats.swipeEnded = false;
		this.pressed = false;
		if (GameStats.currentLevel == 15 && (GameStats.currentGameMode != GameStats.MODE_INFINITY)) {
			GameStats.creaGrTileLungoN = true;
			if (GameStats.currentGameMode == GameStats.MODE_TURBO)
				GameStats.n_TileLunga = 60+GameStats.currentLevel;
			else
				GameStats.n_TileLunga = 30;
			GameStats.elem_dontInterfere = true;
			this.mossaCerchioDellaMorte.SetActive(true);
			this.mossaCerchioDellaMorte.SendMessage("GoMossa");
		} else
			GameStats.lowYtile = false;
	}

	/// <summary>
	/// Prepares the duel's long tile run (turbo gives 130+level, so level 10 gets 140; otherwise
	/// 65). An object tagged GIGANTEGIALLO with a ScontroGiganteScript must exist, because its
	/// StartAttack is called straight away.
	/// </summary>
	void GoMossaMultiPress () {
		if (GameStats.currentGameMode == GameStats.MODE_TURBO)
			GameStats.n_TileLunga = 130+GameStats.currentLevel;
		else
			GameStats.n_TileLunga = 65;
		GameStats.creaGrTileLungoN = true;
		GameStats.lowYtile = true;
		GameStats.mossa_multiPress = true;
		this.giganteSfida = GameObject.FindGameObjectWithTag(GameTags.GIGANTEGIALLO);
		this.giganteScrp = this.giganteSfida.GetComponent(typeof(ScontroGiganteScript)) as ScontroGiganteScript;
		this.giganteScrp.StartAttack();
	}

	/// <summary>
	/// Does nothing if the hero is dead. Over 0.8 s the hero moves to 4 left of the camera centre
	/// and the giant to 3 right and 1.5 lower. From 0.6 s the halo scales up to the full screen
	/// width, then OnInPosizione runs.
	/// </summary>
	public void ActivateMultiPress () {
		if (!GameStats.heroIsDead) {
			this.sfxScontro.Play();
			this.tendinaBg.SetActive(true);
			GameStats.player_dontcontroll = true;
			GameStats.start_multiPress = true;
			this.aloneSize = GameStats.screenSize.x;
			this.pressedMulti = true;
			this.playerScript.LanciaSfidaMultipress();
			// These targets are kept in fields because OnInPosizione reuses them and only replaces
			// x.
			this.posHero = this.heroTr.position;
			this.posGigante = this.giganteSfida.transform.position;
			this.posHero.x = GameStats.centroCamera.x - 4;
			this.posGigante.x = GameStats.centroCamera.x + 3;
			this.posGigante.y -= 1.5f;
			Sequence sequence = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(new TweenDelegate.TweenCallback(this.OnInPosizione)));
			sequence.Insert(0, HOTween.To(this.heroTr, 0.8f, 
				              new TweenParms().Ease(EaseType.EaseInOutSine).Prop("position", this.posHero, false)));
			sequence.Insert(0, HOTween.To(this.giganteSfida.transform, 0.8f, 
				                        new TweenParms().Ease(EaseType.EaseInSine).Prop("position", this.posGigante, false).Prop("localRotation", new Vector3(0, 0, 10), true)));
			sequence.Insert(0.6f, HOTween.To(this.aloneTrans, 0.45f, 
				              new TweenParms().Ease(EaseType.EaseInOutSine).Prop("position", new Vector3(0, 0, 3), true).Prop("localScale", new Vector3(this.aloneSize, this.aloneSize, 1))));
			sequence.Play();
		}
	}
	/// <summary>
	/// Starts the 6.5-second real-time duel at a 0.1 time scale. Hero and giant drift towards the
	/// left edge while the red halo shrinks to half the screen width. OnCtrlHeroPos checks taps on
	/// every update, and if time runs out OnFineMultiPress settles the result.
	/// </summary>
	void OnInPosizione () {
		if (!GameStats.heroIsDead) {
			this.sfxSpadaSuGigante.pitch = 1.35f;
			this.sfxSpadaSuGigante.Play();
			if (this.hud)
				this.hud.SendMessage("MultiPressAttackBegin");
			GameStats.current_timeScale = Time.timeScale = 0.1f;
			this.posHero.x = GameStats.bordoSin_forMeal + 2;
			this.posGigante.x = GameStats.bordoSin_forMeal + 9;
			this.aloneSize = GameStats.screenSize.x * 0.5f;
			this.aloneGfx.renderer.material.color = UnityEngine.Color.red;
			this.tweenSfida = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnUpdate(new TweenDelegate.TweenCallback(this.OnCtrlHeroPos)).OnComplete(new TweenDelegate.TweenCallback(this.OnFineMultiPress)));
			this.tweenSfida.Insert(0, HOTween.To(this.aloneTrans, 3+3.5f, 
				              new TweenParms().Ease(EaseType.EaseInOutSine).Prop("localScale", new Vector3(this.aloneSize, this.aloneSize, 1))));
			this.tweenSfida.Insert(0, HOTween.To(this.heroTr, 3+3.5f, 
				                        new TweenParms().Ease(EaseType.EaseInOutSine).Prop("position", this.posHero, false)));
			this.tweenSfida.Insert(0, HOTween.To(this.giganteSfida.transform, 3+3.5f, 
				                        new TweenParms().Ease(EaseType.EaseInOutSine).Prop("position", this.posGigante, false)));
			this.tweenSfida.Insert(0, HOTween.To(this.giganteSfida.transform, 3+3.5f, 
				                        new TweenParms().Ease(EaseType.EaseInOutSine).Prop("localRotation", new Vector3(0, -10, 0), true)));
			this.tweenSfida.Play();
		}
	}
	/// <summary>
	/// Only the first touch's Began phase counts, so each new tap removes one point. Starting from
	/// 50, fifty taps reach 0 and the 51st drops below 0, which clamps it and ends the duel at
	/// once. With no touches at all, mossa_numTouch keeps its last value.
	/// </summary>
	void OnCtrlHeroPos () {
		if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Began) { // Began
				GameStats.mossa_numTouch = 1;
				this.resistenzaGigante--;
				if (this.resistenzaGigante < 0) {
					this.resistenzaGigante = 0;
					this.tweenSfida.Pause();
					this.tweenSfida.Kill();
					this.OnFineMultiPress();
				}
			} else
				GameStats.mossa_numTouch = 0;
	}
	/// <summary>
	/// Restores the halo and the HUD, then decides the result on resistenzaGigante &lt;= 0. A duel
	/// that times out at exactly 0 still counts as a win; otherwise the giant pushes and the player
	/// dies. Past level 15 or in infinity mode, fullResist is raised instead of clearing
	/// elem_dontInterfere.
	/// </summary>
	void OnFineMultiPress () {
		this.sfxScontro.Stop();
		this.tendinaBg.SetActive(false);
		this.pressedMulti = false;
		Vector3 position = this.aloneTrans.position;
		position.z = -10;
		this.aloneTrans.position = position;
		this.aloneTrans.localScale = new Vector3(1, 1, 1);
		this.aloneGfx.renderer.material.color = UnityEngine.Color.white;
		if (this.hud)
			this.hud.SendMessage("HideMultiPress");
		if (this.resistenzaGigante <= 0) {
			ScoreContainer.totBossBeaten++;
			this.giganteScrp.EndAttack();
			this.playerScript.FineSfida();
			this.sfxSpadaSuGigante.pitch = 0.65f;
			this.sfxSpadaSuGigante.Play();
		} else {
			this.giganteScrp.SpintaToKill();
			this.playerScript.KillFromSpinta();
		}
		if (GameStats.currentLevel <= 15 && (GameStats.currentGameMode != GameStats.MODE_INFINITY))
			GameStats.elem_dontInterfere = false;
		else {
			this.fullResist += 3;
			if (this.fullResist > 45)
				this.fullResist = 45;
		}
		GameStats.mTouch_value = 0;
		// This 3-second real-time delay runs while Time.timeScale is still 0.1; it is only
		// restored in the callback.
		HOTween.To(this, 3,
		           new TweenParms().Prop("varPerTempo", 100).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(new TweenDelegate.TweenCallback(this.OnEndMossonaMultiPress)));
	}
	/// <summary>
	/// Refills resistance for the next duel and restores normal time, then takes the same level-15
	/// branch as OnEndTweenScontro with a fixed 30 tiles.
	/// </summary>
	void OnEndMossonaMultiPress () {
		this.resistenzaGigante = this.fullResist;
		this.varPerTempo = 0;
		GameStats.current_timeScale = Time.timeScale = 1;
		if (GameStats.currentLevel == 15 && (GameStats.currentGameMode != GameStats.MODE_INFINITY)) {
			GameStats.creaGrTileLungoN = true;
			GameStats.n_TileLunga = 30;
			GameStats.elem_dontInterfere = true;
			this.mossaCerchioDellaMorte.SetActive(true);
			this.mossaCerchioDellaMorte.SendMessage("GoMossa");
		} else
			GameStats.lowYtile = false;
	}
	/// <summary>
	/// A variant of GoMossaMultiPress with a fixed 55-tile run in every mode, where the giant
	/// starts with AttackFromSky.
	/// </summary>
	void GoMossaMultiPressFinal () {
		Debug.Log("GoMossaMultiPressFinal");
		GameStats.n_TileLunga = 55;
		GameStats.creaGrTileLungoN = true;
		GameStats.lowYtile = true;
		GameStats.mossa_multiPress = true;
		this.giganteSfida = GameObject.FindGameObjectWithTag(GameTags.GIGANTEGIALLO);
		this.giganteScrp = this.giganteSfida.GetComponent(typeof(ScontroGiganteScript)) as ScontroGiganteScript;
		this.giganteScrp.AttackFromSky();
	}
}
