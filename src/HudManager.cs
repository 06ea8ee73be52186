/*
 * Drives the in-game NGUI heads-up display: score, gem, distance and combo counters, hearts, ammo,
 * the bonus altar, the tutorial prompts, the rune swipe and multi-press special moves, the pause
 * box and the game-over screen. Game logic reads and writes shared static state in GameStats and
 * ScoreContainer, and this class mirrors that state in widgets, mostly through HOTween tweens and
 * sequences built once in Start and restarted later. UpdateMe is the per-frame entry point and is
 * called from outside rather than by Unity. Several sequences call back into private handlers
 * (OnEndBonusTypeSeq, NextTutStep, OnSwipeAttackIn and others) that move the state on, so those
 * callbacks define the order of each effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using VoidDelegate = UIEventListener.VoidDelegate;

public class HudManager : MonoBehaviour {

	public UIPanel panelPP;
	public UIAnchor anchorPP;
	/// <summary>
	/// Scrolling dust sprites under anchorPP; stays unset on low-res devices, where the anchor is
	/// destroyed instead.
	/// </summary>
	private UISprite[] ppSprite;

	public AudioSource sfxBonusPress;
	public	GameObject nguiGameObject;
	public	UISprite hit_1;
	public	UISprite hit_2;
	public	UISprite hit_3;
	public	UISprite hit_4;
	public	GameObject gr_combo;
	private UIAnchor comboAnchor;
	public	UILabel combo_num;
	/// <summary>
	/// Resting scale of the combo digits; comboCifreScale is the same plus 0.1 on x and y and is
	/// the scale the digits pop from.
	/// </summary>
	private Vector3 comboCifreScaleStart;
	private Vector3 comboCifreScale;
	/// <summary>
	/// Last combo value shown, so ContaCombo only animates when the value actually changes.
	/// </summary>
	private int numComboAttuale;
	/// <summary>
	/// Combo group anchor offsets: "in" is its designed place, "out" is the same with x set to 1.0,
	/// used to park it aside.
	/// </summary>
	private Vector2 v3_comboText_in;
	private Vector2 v3_comboText_out;
	public	UISprite	segnaFreccina;
	public UILabel puntiCorsaTxt;
	public	UILabel checkPointTxt;
	public	UILabel ammoTxt;
	public	UILabel levelTxt;
	public	UILabel gameTypeTxt;
	public	UILabel puntiKillsTxt;
	public	UILabel puntiGemmeTxt;
	
	public	UILabel bonusTypeTxt;
	public	UILabel lbPressSinDx;
	public	UILabel lbFinishHim;
	private string punti_str;
	private int numZeri;
	private int lastTxtPos;
	private int posTxt;
	private int w_schermo;
	private int h_schermo;
	private	string km_t;
	private Camera mainCam;
	public	UISprite cuore1;
	public	UISprite cuore2;
	public	UISprite cuore3;
	/// <summary>
	/// Hearts in order; heart i is lit while i is below GameStats.energy.
	/// </summary>
	private UISprite[] arrCuori;
	public	UISprite proximityAlert;
	private Color proximityAlert_color;
	public	UISprite gOver_sprite;
	public	UISprite gOverBlood_sprite;
	public	GameObject panelGameOver;
	public	UISprite proiettili_spr;
	public	UISprite bonus_spr;
	public	UISprite capitello_btn;
	public	UISprite capitelloAcceso_spr;
	public	UISprite iconaAmmo_spr;
	private GameObject player;
	private Color white_hidden;
	private Color white_visible;
	public	GameObject scenaKiller;
	public	GameObject panelBonus;
	public	GameObject	panelMossaSwipe;
	public    UISprite sliceTesto_sp;
	public	UISprite runa01;
	public	UISprite runa02;
	public	UISprite runa03;
	public	UISprite runa04;
	public UILabel cifraRuna01;
	public UILabel cifraRuna02;
	public UILabel cifraRuna03;
	public UILabel cifraRuna04;
	public	GameObject	swipeCubi;
	/// <summary>
	/// Index of the next rune the player must hit in the swipe move, 0 to 3; reaching 4 means all
	/// were hit in order.
	/// </summary>
	private int runeUrtate;
	public	UISprite   ditoUpMultiTouch;
	public	UISprite   ditoDownMultiTouch;
	public	UISprite   ditoSingolo;
	public	UISprite   swipeDitoSingolo;
	public UILabel labelInfoAttacco;
	private Sequence tweenDitoMultiT;
	public	GameObject pausePanel;
	public	UILabel  vibrationLabel;
	public	UISprite	macchia;
	/// <summary>
	/// Dummy tween target: HOTween animates it from 0 to 10 purely as a timer that fires OnComplete
	/// after a set real-time duration.
	/// </summary>
	public	int	varHotween;
	
	private Sequence tweenHit;
	private Sequence bonusTypeSeq;
	private Sequence macchiaTw;
	private Sequence ditoSingoloTw;
	
	private	ControllerSingleton	ctrlSingelton;
	public UIAnchor anchorRifTR;
	public UIAnchor anchorRifBL;

	public	ParticleEmitter	emitFireInner;
	public	ParticleEmitter	emitFireOuter;

	public	UISprite	infoDitoTap;
	public	UISprite	skipLabel;

	/// <summary>
	/// Tint given to a heart once its point of energy is lost.
	/// </summary>
	public Color col_cuoreSpento = Color.black;

	/// <summary>
	/// Half-width and half-height of the HUD in anchor units, read from the top-right reference
	/// anchor in Start; 1 only until Start runs.
	/// </summary>
	private float wAnc = 1f;
	private float hAnc = 1f;
	public	GameObject boxPanel;
	public	GameObject boxHud;
	public	UISprite bgNero;
	public GameObject rateGObj;
	public GameObject shareGObj;
	public UIAnchor anchor_tl;
	public UIAnchor anchor_tr;
	public UIAnchor anchor_tc;
	public UIAnchor anchorPausa_tl;
	public int contaCoso;
	public	bool	muovi_pp = true;

	void Start() {
		// The box panel is pushed to z 1000 for the whole run; showGameOverPanel moves it back to
		// z 0.
		boxPanel.transform.position = new Vector3(boxPanel.transform.position.x, boxPanel.transform.position.y, 1000);

		ctrlSingelton = ControllerSingleton.Instance;
		mainCam = Camera.main;

		// The top-right anchor sits at (+half width, +half height) of the HUD, so its local
		// position gives the extents used to place swipe runes.
		wAnc = anchorRifTR.transform.localPosition.x;
		hAnc = anchorRifTR.transform.localPosition.y;
		segnaFreccina.alpha = 0.0f;
		capitelloAcceso_spr.alpha = 0.0f;
		Vector3 pos_capitello = capitello_btn.transform.localPosition;
		// The stored altar gap shifts the altar button, its lit overlay and the bonus icon right
		// by the same amount so they stay stacked.
		GameStats.gapAltar = ObscuredPrefs.GetInt("PP_ALTAR_GAP");
		pos_capitello.x += GameStats.gapAltar;
		capitello_btn.transform.localPosition = pos_capitello;
		capitelloAcceso_spr.transform.localPosition = pos_capitello;
		pos_capitello = bonus_spr.transform.localPosition;
		pos_capitello.x += GameStats.gapAltar;
		bonus_spr.transform.localPosition = pos_capitello;
		
		white_hidden = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		white_visible = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		hit_1.alpha = 0;
		hit_2.alpha = 0;
		hit_3.alpha = 0;
		hit_4.alpha = 0;
		// Red screen-edge flash: each side goes from alpha 1 back to its current 0 in 0.6 s;
		// AutoKill is off so Colpito can restart it.
		tweenHit = new Sequence (new SequenceParms().AutoKill(false).Id("HitLatiSchermo"));
		tweenHit.Insert(0, HOTween.From(hit_1, 0.6f, "alpha", 1));
		tweenHit.Insert(0, HOTween.From(hit_2, 0.6f, "alpha", 1));
		tweenHit.Insert(0, HOTween.From(hit_3, 0.6f, "alpha", 1));
		tweenHit.Insert(0, HOTween.From(hit_4, 0.6f, "alpha", 1));
		// Completing it at once leaves the flash at its end state (invisible) until the first hit.
		tweenHit.Complete();
		comboCifreScaleStart = combo_num.transform.localScale;
		comboCifreScale = comboCifreScaleStart + new Vector3(0.1f, 0.1f, 0);
		proximityAlert_color = proximityAlert.color;
		proximityAlert_color.a = 0.0f;
		proximityAlert.color = proximityAlert_color;
		arrCuori = new[] {cuore1, cuore2, cuore3};
		player = GameObject.FindWithTag("Player");
		
		ammoTxt.text = string.Empty;
		iconaAmmo_spr.alpha = 0.0f;
		checkPointTxt.alpha = 0.0f;
		// downPos keeps the designed spot of the bonus name; the label is then lifted 400 units so
		// the sequence can slide it back down.
		Vector3 origPos = bonusTypeTxt.transform.localPosition;
		Vector3 downPos = origPos;
		bonusTypeTxt.alpha = 0.0f;
		origPos = bonusTypeTxt.transform.localPosition;
		origPos.y += 400;
		bonusTypeTxt.transform.localPosition = origPos;
		
		TweenDelegate.TweenCallback OnBonusTypeComplete = OnEndBonusTypeSeq;
		// Bonus name banner: fades in over 0.3 s while sliding down over 0.4 s, fades out from 2.0
		// s, then OnEndBonusTypeSeq disables it.
		bonusTypeSeq = new Sequence( new SequenceParms().AutoKill(false).OnComplete(OnBonusTypeComplete).Id("BonusTween"));
		bonusTypeSeq.Insert(0, HOTween.To(bonusTypeTxt, 0.3f, "alpha", 1));
		bonusTypeSeq.Insert(0, HOTween.To(bonusTypeTxt.transform, 0.4f, new TweenParms().Prop("localPosition", downPos).Ease(EaseType.EaseOutSine)));
		bonusTypeSeq.Insert(2.0f, HOTween.To(bonusTypeTxt, 0.3f, "alpha", 0));
		bonusTypeSeq.enabled = false;
		sliceTesto_sp.alpha = 0;
		runa01.alpha = 0.0f;
		runa02.alpha = 0.0f;
		runa03.alpha = 0.0f;
		runa04.alpha = 0.0f;
		cifraRuna01.alpha = 0.0f;
		cifraRuna02.alpha = 0.0f;
		cifraRuna03.alpha = 0.0f;
		cifraRuna04.alpha = 0.0f;
		NGUITools.SetActive(panelMossaSwipe, false);
		NGUITools.SetActiveChildren(panelBonus, false);
		NGUITools.SetActive(panelGameOver, false);
		NGUITools.SetActive(pausePanel, false);
		comboAnchor = gr_combo.GetComponent<UIAnchor>();
		// Start with the combo group parked at the "out" offset; ContaCombo slides it in once a
		// combo above 1 appears.
		v3_comboText_in = comboAnchor.relativeOffset;
		v3_comboText_out = v3_comboText_in;
		v3_comboText_out.x = 1.0f;
		comboAnchor.relativeOffset = v3_comboText_out;
		// Low-res devices drop the dust layer entirely; UpdateMe tests the same flag before
		// touching ppSprite.
		if (GameStats.isLowRes) {
			Destroy(anchorPP.gameObject);
		}
		else {
			ppSprite = anchorPP.GetComponentsInChildren<UISprite>();
		}
		ditoUpMultiTouch.gameObject.SetActive(false);
		ditoDownMultiTouch.gameObject.SetActive(false);
		
		// Two-finger hint blinks forever (yoyo, 0.1 s per half) and runs on real time, so it still
		// moves while the game is slowed.
		tweenDitoMultiT = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).AutoKill(false).Loops(-1, LoopType.Yoyo));
		tweenDitoMultiT.Insert(0, HOTween.To(ditoUpMultiTouch, 0.1f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear)));
		tweenDitoMultiT.Insert(0, HOTween.To(ditoDownMultiTouch, 0.1f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear)));
		
		infoDitoTap.alpha = 0.0f;
		skipLabel.alpha = 0.0f;
		float seqDur = 0.8f;
		TweenDelegate.TweenCallback OnInfoComplete = OnEndDitoInfo;
		// Single-finger swipe hint: the finger and trail fade in, move 300 units right (relative),
		// the trail stretches then shrinks, and both fade out; it plays 5 times at 2.5x speed and
		// then OnEndDitoInfo hides the hint label.
		ditoSingoloTw = new Sequence( new SequenceParms().AutoKill(false).Loops(5, LoopType.Restart).OnComplete(OnInfoComplete).Id("ditoSingoloTw"));
		ditoSingoloTw.Insert(0, HOTween.To(ditoSingolo, seqDur * 0.25f, new TweenParms().Prop("alpha", 1.0f, true)));
		ditoSingoloTw.Insert(0, HOTween.To(swipeDitoSingolo, seqDur * 0.25f, new TweenParms().Prop("alpha", 1.0f, true)));
		ditoSingoloTw.Insert(0, HOTween.To(ditoSingolo.transform, seqDur, new TweenParms().Prop("localPosition", new Vector3(300,0,0), true)));
		ditoSingoloTw.Insert(0, HOTween.To(swipeDitoSingolo.transform, seqDur, new TweenParms().Prop("localPosition", new Vector3(300,0,0), true)));
		ditoSingoloTw.Insert(0, HOTween.To(swipeDitoSingolo.transform, seqDur * 0.15f, new TweenParms().Prop("localScale", new Vector3(2,0,0), true)));
		ditoSingoloTw.Insert(seqDur*0.5f, HOTween.To(swipeDitoSingolo.transform, seqDur * 0.15f, new TweenParms().Prop("localScale", new Vector3(1,0,0), true)));
		ditoSingoloTw.Insert(seqDur + 0.4f, HOTween.To(ditoSingolo, seqDur, new TweenParms().Prop("alpha", 0)));
		ditoSingoloTw.Insert(seqDur - 0.1f, HOTween.To(swipeDitoSingolo, 0.2f, new TweenParms().Prop("alpha", 0)));
		ditoSingoloTw.enabled = false;
		ditoSingoloTw.timeScale = 2.5f;
		TweenDelegate.TweenCallback OnMacchiaComplete = OnEndMacchiaTw;
		// Screen blot: appears at alpha 0.86 over 0.2 s while growing from 0.9 scale, holds, then
		// from 3 s fades over 5 s; OnEndMacchiaTw clears GameStats.macchiaNera.
		macchiaTw = new Sequence( new SequenceParms().OnComplete(OnMacchiaComplete).AutoKill(false).Id("macchiaTween"));
		macchiaTw.Insert(0, HOTween.To(macchia, 0.2f, "alpha", 0.86f));
		macchiaTw.Insert(0, HOTween.From(macchia.transform, 0.2f, "localScale", new Vector3(0.9f, 0.9f, 1)));
		macchiaTw.Insert(3.0f, HOTween.To(macchia, 5.0f, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseOutQuint)));
		macchiaTw.enabled = false;
		checkPurchasedItems();
		// The skip control exists only on tutorial levels; its button's default colour is forced
		// to full alpha so hover and press states don't reset it to invisible.
		if (GameStats.currentLevel<=GameStats.maxLvlTutorial) {
			UIButtonColor skipButtonColor = skipLabel.gameObject.GetComponent<UIButtonColor>();
			Color skipColor = skipLabel.color;
			skipColor.a = 1.0f;
			skipButtonColor.defaultColor = skipColor;
			HOTween.To(skipLabel, 1.0f, new TweenParms().Prop("alpha", 1.0f).Delay(2.0f));
		} else {
			NGUITools.Destroy(skipLabel);
			Destroy(skipLabel.collider);
			Destroy(skipLabel.gameObject);
		}
		
		// Gem total is loaded from storage here and written back in OnQuit.
		ScoreContainer.gems_tot = ObscuredPrefs.GetInt("PP_MY_GEMS");
		puntiGemmeTxt.text = ScoreContainer.gems_tot.ToString();
	}

	/// <summary>
	/// While the banner ad shows, the top anchors shift down by 0.12 of the screen and the pause
	/// anchor to -0.145, making room for the banner; hideBanner undoes this after
	/// BannerUtils.inGameTime seconds.
	/// </summary>
	public void startBannerTimer() 
	{
		anchor_tl.relativeOffset = anchor_tr.relativeOffset = anchor_tc.relativeOffset =  new Vector2(0.0f, -0.12f);
		anchorPausa_tl.relativeOffset = new Vector2(0.025f, -0.145f);
		// showGameOverPanel and OnQuit cancel this pending call by name, so the name string must
		// stay in step with the method.
		Invoke ("hideBanner", BannerUtils.inGameTime);
	}

	private void hideBanner()
	{
		AdmobAd.Instance().HideBannerAd();
		anchor_tl.relativeOffset = anchor_tr.relativeOffset = anchor_tc.relativeOffset = new Vector2(0.0f, 0.0f);
		anchorPausa_tl.relativeOffset = new Vector2(0.025f, -0.025f);
	}

	/// <summary>
	/// Runs when the single-finger hint has played its 5 loops.
	/// </summary>
	private void OnEndDitoInfo() {
		ditoSingoloTw.enabled = false;
		HideInfoAttacco();
	}
	private void OnEndMacchiaTw() {
		macchiaTw.enabled = false;
		GameStats.macchiaNera = false;
	}
	private void OnEndBonusTypeSeq() {
		bonusTypeSeq.enabled = false;
	}
	private void checkPurchasedItems() {
	}
	
	/// <summary>
	/// Removes this component, its own object and the separate NGUI root object.
	/// </summary>
	public	void StopMeToKill() {
		Destroy(this);
		Destroy(gameObject);
		Destroy(nguiGameObject);
	}

	/// <summary>
	/// Ignored once the hero is dead or being eaten, so the hint doesn't reappear over the death
	/// screen.
	/// </summary>
	public	void MultiPressAttackBegin() {
		
		if (!GameStats.heroIsDead && !GameStats.becomeMeal) {
			ditoUpMultiTouch.gameObject.SetActive(true);
			ditoDownMultiTouch.gameObject.SetActive(true);
			tweenDitoMultiT.Restart();
		}
	}
	/// <summary>
	/// Label fade runs on real time so it stays readable during slow motion; restarts the swipe
	/// hint from its first loop.
	/// </summary>
	public	void ShowInfoAttacco(string testo) {
		labelInfoAttacco.text = testo;
		HOTween.To(labelInfoAttacco, 0.3f, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		ditoSingoloTw.enabled = true;
		ditoSingoloTw.Restart();
	}
	public	void HideInfoAttacco() {
		HOTween.To(labelInfoAttacco, 0.3f, new TweenParms().Prop("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	/// <summary>
	/// Final-blow state: shows the tap hint, fades in the caption and starts both fire emitters;
	/// after 10 s OnLevelCleared flags the hero win regardless of input.
	/// </summary>
	public	void ShowFinishHim() {
		ditoUpMultiTouch.gameObject.SetActive(true);
		ditoDownMultiTouch.gameObject.SetActive(true);
		tweenDitoMultiT.Restart();
		
		HOTween.To(lbFinishHim, 0.6f, new TweenParms().Prop("alpha", 1));
		emitFireInner.emit = true;
		emitFireOuter.emit = true;
		Invoke("OnLevelCleared", 10);
	}
	/// <summary>
	/// Sets the outer fire straight to the emission caps that CheckSidesTouch otherwise reaches one
	/// step at a time.
	/// </summary>
	public	void ShowEndFire() {
		emitFireOuter.maxEmission = 300;
		emitFireOuter.minEmission = 160;
		emitFireInner.emit = true;
		emitFireOuter.emit = true;
	}

	void OnLevelCleared() {
		GameStats.showHeroWin = true;
	}
	
	public	void HideEnd() {
		Debug.Log ("HideEnd");
		tweenDitoMultiT.Pause();
		ditoUpMultiTouch.gameObject.SetActive(false);
		ditoDownMultiTouch.gameObject.SetActive(false);
		ditoUpMultiTouch.alpha = 0.0f;
		ditoDownMultiTouch.alpha = 0.0f;
		HideCapitello();
	}

	/// <summary>
	/// The fade to black is time-scale independent and delayed 0.6 s; when it finishes,
	/// BringBackTimeScale sets normal speed again.
	/// </summary>
	public void ShowBgNeroWin() {
		bgNero.gameObject.SetActive(true);
		HOTween.To(bgNero, 1.0f, new TweenParms().Prop("alpha", 1).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.6f).OnComplete(BringBackTimeScale));
	}

	void BringBackTimeScale() {
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Each call raises outer fire emission by one, capped at 300 max and 160 min, so repeated side
	/// presses build the fire up.
	/// </summary>
	public	void	CheckSidesTouch(bool pressDx) {
			if (emitFireOuter.maxEmission < 300) {emitFireOuter.maxEmission += 1;}
			if (emitFireOuter.minEmission < 160) {emitFireOuter.minEmission += 1;}
	}
	
	/// <summary>
	/// Prompts a right tap and puts the lower finger 50 px inside the right half-screen edge;
	/// nextSidePress 1 records which side is expected next.
	/// </summary>
	void ResetSidesTouch() {
		lbPressSinDx.text = "TAP RIGHT";
		ditoDownMultiTouch.transform.localPosition = new Vector3(GameStats.halfScreenW_px - 50, 0, 0);
		GameStats.nextSidePress = 1;
	}
	
	/// <summary>
	/// Ends the multi-press move: gives control back, clears the move flags and restores the
	/// long-tile count to 15; monsters may interfere again only 3 s later, via
	/// RiattivaMostriDopoMultiPress.
	/// </summary>
	public	void	HideMultiPress() {
		GameStats.lowYtile = false;
		GameStats.stopSpikes = false;
		GameStats.mossa_multiPress = false;
		GameStats.start_multiPress = false;
		GameStats.player_dontcontroll = false;
		GameStats.canControl = true;
		GameStats.mossa_numTouch = 0.0f;
		GameStats.n_TileLunga = 15;
		GameStats.creaGrTileLungoN = false;
		tweenDitoMultiT.Pause();
		ditoUpMultiTouch.gameObject.SetActive(false);
		ditoDownMultiTouch.gameObject.SetActive(false);
		Invoke("RiattivaMostriDopoMultiPress", 3.0f);
	}
	private	void	RiattivaMostriDopoMultiPress() {
		GameStats.elem_dontInterfere = false;
	}
	/// <summary>
	/// Starts the rune swipe move: runes are hidden, their digit labels enabled, the cubes
	/// activated, and the intro sequence built; OnSwipeAttackIn runs when the last rune has landed.
	/// </summary>
	public	void	SwipeAttackBegin() {
		runa01.color = white_hidden;
		runa02.color = white_hidden;
		runa03.color = white_hidden;
		runa04.color = white_hidden;
		cifraRuna01.enabled = true;
		cifraRuna02.enabled = true;
		cifraRuna03.enabled = true;
		cifraRuna04.enabled = true;
		NGUITools.SetActive(panelMossaSwipe, true);
		swipeCubi.GetComponent<GestoreCubi>().ActiveCubes();
		runeUrtate = 0;
		TweenDelegate.TweenCallback tweenComplete = OnSwipeAttackIn;
		Sequence sliceAnim = new Sequence (new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(tweenComplete));
		// If the combo group is visible, it slides out as part of the intro so it doesn't cover
		// the runes.
		if (comboAnchor.relativeOffset != v3_comboText_out) {
			HOTween.Kill(comboAnchor);
			sliceAnim.Insert(0, HOTween.To(comboAnchor, 0.3f, new TweenParms().Prop("relativeOffset", v3_comboText_out, false).Ease(EaseType.EaseInQuad).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		}
		string[] posCubArr = new[] {
			"leftUp",
			"rightUp",
			"leftDown",
			"rightDown",
		};
		// Fisher-Yates shuffle: i walks 3, 2, 1 and swaps with a random j in 0..i, so each rune
		// lands in a different random quadrant.
		for (int i = posCubArr.Length-1; i > 0; i--) {
			int j = Random.Range (0, i + 1);
			string k = posCubArr [i];
			posCubArr[i] = posCubArr[j];
			posCubArr[j] = k;
		}
		
		// The "slice" caption fades in over 0.1 s; the four runes then fly in at 0.4, 0.6, 0.8 and
		// 1.0 s, in the order they must be hit.
		float delThis = 0.1f;
		sliceAnim.Insert(0, HOTween.To(sliceTesto_sp, delThis, new TweenParms().Prop("color", white_visible).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		GestoreCubi gc = swipeCubi.GetComponent<GestoreCubi>();
		delThis = 0.4f;
		CreaCerchioSwipe(runa01, delThis, 0, sliceAnim, posCubArr[0], gc.c0);
		delThis = 0.6f;
		CreaCerchioSwipe(runa02, delThis, 1, sliceAnim, posCubArr[1], gc.c1);
		delThis = 0.8f;
		CreaCerchioSwipe(runa03, delThis, 2, sliceAnim, posCubArr[2], gc.c2);
		delThis = 1.0f;
		CreaCerchioSwipe(runa04, delThis, 3, sliceAnim, posCubArr[3], gc.c3);
		
		sliceAnim.Play();
		
	}
	
	/// <summary>
	/// Once the runes are in place, each digit label is moved onto its rune while keeping the
	/// label's own z, so the number draws at the right depth, then all digits are shown and the
	/// caption fades after 1 s.
	/// </summary>
	private	void	OnSwipeAttackIn() {
		GameStats.mossa_swipeRuna = true;
		Vector3 myTestPos = runa01.transform.position;
		float myTestPosZ = cifraRuna01.transform.position.z;
		myTestPos.z = myTestPosZ;
		cifraRuna01.transform.position = myTestPos;
		myTestPos = runa02.transform.position;
		myTestPosZ = cifraRuna02.transform.position.z;
		myTestPos.z = myTestPosZ;
		cifraRuna02.transform.position = myTestPos;
		myTestPos = runa03.transform.position;
		myTestPosZ = cifraRuna03.transform.position.z;
		myTestPos.z = myTestPosZ;
		cifraRuna03.transform.position = myTestPos;
		myTestPos = runa04.transform.position;
		myTestPosZ = cifraRuna04.transform.position.z;
		myTestPos.z = myTestPosZ;
		cifraRuna04.transform.position = myTestPos;
		cifraRuna01.alpha = 1.0f;
		cifraRuna02.alpha = 1.0f;
		cifraRuna03.alpha = 1.0f;
		cifraRuna04.alpha = 1.0f;
		HOTween.To(sliceTesto_sp, 0.2f, new TweenParms().Prop("color", white_hidden).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(1.0f));
		
	}
	
	/// <summary>
	/// Picks a random spot for a rune inside its quadrant, keeping 70 to 85 units from the centre
	/// lines and the edges; x keeps at least 140 from the centre. Example with wAnc 480: "leftUp" x
	/// lies in -395..-140, y in 70..hAnc-85. The matching hit cube is then placed in world space
	/// under that spot.
	/// </summary>
	void	CreaCerchioSwipe(UISprite	sp, float	myDelay, int	conta, Sequence	mySequence, string new_posiz, GameObject cubo) {
		float offsetMin = 70;
		float offsetMax = 85f;
		Vector2 initPos = new Vector2(0,0);
		switch (new_posiz) {
				case "leftUp":
					initPos.x = Random.Range (-wAnc + offsetMax, -offsetMin*2);
					initPos.y = Random.Range (offsetMin, hAnc - offsetMax);
					break;
				case "rightUp":
					initPos.x = Random.Range (offsetMin*2, wAnc - offsetMax);
					initPos.y = Random.Range (offsetMin, hAnc - offsetMax);
					break;
				case "leftDown":
					initPos.x = Random.Range (-wAnc + offsetMax, -offsetMin*2);
					initPos.y = Random.Range (-offsetMin, -hAnc + offsetMax);
					break;
				case "rightDown":
					initPos.x = Random.Range (offsetMin*2, wAnc - offsetMax);
					initPos.y = Random.Range (-offsetMin, -hAnc + offsetMax);
					break;
		}
		// z comes from the sprite's world position.
		sp.transform.localPosition = new Vector3(initPos.x, initPos.y, sp.transform.position.z);
		
		// HUD units to pixels offset from the screen centre, e.g. x -300 with wAnc 480 and
		// halfScreenW_px 640 gives -400 px; adding half the screen width (640) yields screen x
		// 240.
		Vector3 myTestPos = new Vector3(initPos.x *GameStats.halfScreenW_px/wAnc, initPos.y *GameStats.halfScreenH_px/hAnc, sp.transform.position.z);
		
		myTestPos.x += Screen.width * 0.5f;
		myTestPos.y += Screen.height * 0.5f;
		myTestPos = mainCam.ScreenToWorldPoint(myTestPos);
		// The cube's world depth is fixed at -8 whatever the conversion returns.
		myTestPos.z = -8;
		cubo.transform.position = myTestPos;
		
		mySequence.Insert(myDelay, HOTween.To(sp, 0.3f, new TweenParms().Prop("alpha", 1.0f).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		// The rune flies in from the HUD centre while spinning one full turn, starting at its
		// myDelay time in the shared sequence.
		mySequence.Insert(myDelay, HOTween.From(sp.transform, 0.3f, new TweenParms()
			.Prop("localPosition", new Vector3(0,0, sp.transform.position.z), false)
			.Prop("eulerAngles", new Vector3(0,0, 360), true)
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		
	}
	
	/// <summary>
	/// Called as each rune is hit: the expected index advances and the rune turns green; the fourth
	/// correct hit ends the move as a success. Any out-of-order hit ends it at once as a failure
	/// and paints every rune red.
	/// </summary>
	public	void	SegnaRuna(int idRuna) {
		if (idRuna == runeUrtate) {
			runeUrtate++;
			if (runeUrtate == 4) {GameStats.swipeEnded = true;
				GameStats.swipeEndState = true;}
			switch (idRuna) {
				case 0:
				default:
					runa01.color = Color.green;
					break;
				case 1:
					runa02.color = Color.green;
					break;
				case 2:
					runa03.color = Color.green;
					break;
				case 3:
					runa04.color = Color.green;
					break;
			}
		}
		else {
			GameStats.swipeEndState = false;
			GameStats.swipeEnded = true;
			runa04.color = runa03.color = runa02.color = runa01.color = runa01.color = Color.red;
		}
	}
	
	/// <summary>
	/// Closes the swipe move on real time: restores normal speed and control, hides the digits and
	/// animates the runes out according to swipeEndState; OnSwipeAttackOut hides the panel
	/// afterwards.
	/// </summary>
	public	void	EndSwipeAttack() {
		sliceTesto_sp.alpha = 0.0f;
		swipeCubi.GetComponent<GestoreCubi>().DeactiveCubes();
		GameStats.player_dontcontroll = false;
		GameStats.hideTiles = false;
		
		Time.timeScale = 1.0f;
		cifraRuna01.alpha = 0.0f;
		cifraRuna02.alpha = 0.0f;
		cifraRuna03.alpha = 0.0f;
		cifraRuna04.alpha = 0.0f;
		cifraRuna01.enabled = false;
		cifraRuna02.enabled = false;
		cifraRuna03.enabled = false;
		cifraRuna04.enabled = false;
		
		TweenDelegate.TweenCallback tweenComplete = OnSwipeAttackOut;
		Sequence sliceAnim = new Sequence (new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(tweenComplete));
		// Failure: all runes go red and drop together at 0.25 s. Success: they leave one by one at
		// 0.1, 0.25, 0.4 and 0.55 s.
		if (!GameStats.swipeEndState) {
			runa04.color = runa03.color = runa02.color = runa01.color = Color.red;
				sliceAnim.Insert(0.25f, EsceRuna(0.25f, runa01, 0));
				sliceAnim.Insert(0.25f, EsceRuna(0.25f, runa02, 0.1f));
				sliceAnim.Insert(0.25f, EsceRuna(0.25f, runa03, 0.2f));
				sliceAnim.Insert(0.25f, EsceRuna(0.25f, runa04, 0.3f));
		}
		else {
			sliceAnim.Insert(0.1f, EsceRuna(0.1f, runa01, 0));
			sliceAnim.Insert(0.25f, EsceRuna(0.25f, runa02, 0.1f));
			sliceAnim.Insert(0.4f, EsceRuna(0.4f, runa03, 0.2f));
			sliceAnim.Insert(0.55f, EsceRuna(0.55f, runa04, 0.3f));
		}
		sliceAnim.Play();
		
	}
	void OnSwipeAttackOut() {
		runa01.alpha = 0.0f;
		runa02.alpha = 0.0f;
		runa03.alpha = 0.0f;
		runa04.alpha = 0.0f;
		NGUITools.SetActive(panelMossaSwipe, false);
	}

	/// <summary>
	/// Builds one rune's exit. On success it fades and spins back to the centre after myDelay; on
	/// failure it fades to clear, tilts by a random -85..85 degrees and drops 165..195 units, and
	/// myDelay is not used.
	/// </summary>
	Sequence EsceRuna(float myTimePos, UISprite sp, float myDelay) {
		Sequence tweenSeq = new Sequence();
		if (GameStats.swipeEndState) {
			tweenSeq.Insert(myTimePos, HOTween.To(sp, 0.4f, new TweenParms().Prop("alpha", 0).Delay(myDelay)));
			tweenSeq.Insert(myTimePos, HOTween.To(sp.transform, 0.4f, new TweenParms().Prop("eulerAngles", new Vector3(0,0,360), true).Prop("position", new Vector3(0,0, sp.transform.position.z), false).Delay(myDelay)));
		}
		else {
			tweenSeq.Insert(myTimePos, HOTween.To(sp, 0.4f, new TweenParms().Prop("color", white_hidden)));
			tweenSeq.Insert(myTimePos, HOTween.To(sp.transform, 0.4f, new TweenParms().Prop("eulerAngles", new Vector3(0,0,Random.Range (-85f, 85f)), true).Prop("localPosition", new Vector3(0, Random.Range (-195f, -165f), 0), true)));
		}
		return tweenSeq;
	}
	
	/// <summary>
	/// Re-enables the blot sequence before restarting it, because its complete handler disables it.
	/// </summary>
	public	void	ShowMacchia() {
		macchiaTw.enabled = true;
		macchiaTw.Restart();
	}
	
	/// <summary>
	/// Coroutine for the death screen: hides the altar, restores normal speed and slides the combo
	/// out, then after 1 s picks the caption image. Being eaten takes precedence over burning;
	/// otherwise the default caption is used. The blood and caption animate in, and 3 s after the
	/// sequence ends showGameOverPanel runs.
	/// </summary>
	public	IEnumerator	ShowDead() {
		shareGObj.SetActive(true);
		HideCapitello();
		Time.timeScale = 1.0f;
		
		if (comboAnchor.relativeOffset != v3_comboText_out) {
			HOTween.Kill(gr_combo);
			HOTween.To(comboAnchor, 0.3f, new TweenParms().Prop("relativeOffset", v3_comboText_out, false).Ease(EaseType.EaseInQuad));
		}
		
		yield return new WaitForSeconds(1.0f);
		
		string deadFile = "youAreDead";
		if (GameStats.eatenDead) {
			deadFile = "eatenAlive";
		}
		else if (GameStats.burnDead) {
			deadFile = "burnInHell";
		}
		gOver_sprite.spriteName = deadFile;
		NGUITools.SetActive(panelGameOver, true);
		TweenDelegate.TweenCallback OnEndGameOver = showPanelGameOver;
		var gameOverTw = new Sequence(new SequenceParms().OnComplete(OnEndGameOver));
		gameOverTw.Insert(0, HOTween.To(proximityAlert, 0.3f, "alpha", 0));
		gameOverTw.Insert(0, HOTween.From(gOverBlood_sprite, 0.3f, new TweenParms().Prop("color", white_hidden).Ease(EaseType.EaseInQuad)));
		gameOverTw.Insert(0, HOTween.From(gOver_sprite, 0.6f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseInQuad).Delay(0.3f)));
		gameOverTw.Insert(0, HOTween.From(gOver_sprite.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0,90,0), true).Ease(EaseType.EaseOutQuad).Delay(0.3f)));
		gameOverTw.Play();
	}
	private void showPanelGameOver() {
		Invoke ("showGameOverPanel", 3.0f);
	}
	/// <summary>
	/// Cancels the pending banner timer, hides the banner and the dust layer, and removes the HUD
	/// box; bringing boxPanel back to z 0 makes it visible again.
	/// </summary>
	private void showGameOverPanel(){		
		CancelInvoke("hideBanner");
		AdmobAd.Instance().HideBannerAd();
		NGUITools.SetActive(panelGameOver, false);
		if (anchorPP) {
			NGUITools.SetActive(anchorPP.gameObject, false);
		}
		Destroy(boxHud);
		if (boxPanel) {
			boxPanel.transform.position = new Vector3(boxPanel.transform.position.x, boxPanel.transform.position.y, 0);
		}
	}

	/// <summary>
	/// The shown mode name drops the first five characters of GameStats.currentGameMode, so every
	/// mode string needs at least five.
	/// </summary>
	public void StartGame() {
		levelTxt.text = "LEVEL " + GameStats.currentLevel;
		string modeName = GameStats.currentGameMode;
		modeName = modeName.Substring(5);
		gameTypeTxt.text = modeName;
	}
	
	/// <summary>
	/// Stops any scheduled step and kills all tweens on this object (including the varHotween
	/// timer), so a pending OnStepReaded never fires; the prompt then fades out after delOut real
	/// seconds.
	/// </summary>
	public	void	HideTutorialStep(float delOut) {
		CancelInvoke("ShowTutorialStep");
		if (skipLabel) {
			NGUITools.Destroy(skipLabel);
			Destroy(skipLabel.collider);
			Destroy(skipLabel.gameObject);
		}
		HOTween.Kill(this);
		HOTween.Kill(labelInfoAttacco);
		HOTween.Kill(infoDitoTap);
		HOTween.To(infoDitoTap, 0.6f, new TweenParms().Prop("alpha", 0));
		HOTween.To(labelInfoAttacco, 0.6f, new TweenParms().Prop("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutSine).Delay(delOut));
		
	}
	/// <summary>
	/// Tutorial steps are whole numbers when a prompt is due and fractional (such as 1.5 or 2.2)
	/// while waiting for the player, so only whole steps act here; -1 is treated as step 1. Steps 2
	/// and 3 jump to x.2 and step 8 to 9, so a repeated call can't re-show them.
	/// </summary>
	public	void	ShowTutorialStep() {
		if (GameStats.tutorialStep == -1) {
			GameStats.tutorialStep = 1;
		}
		Vector3 iPos = infoDitoTap.transform.localPosition;
		if ((GameStats.tutorialStep - Mathf.FloorToInt(GameStats.tutorialStep)) == 0) {
			int stepInt = Mathf.FloorToInt(GameStats.tutorialStep);
			switch (stepInt) {
				case 1:
					HOTween.Kill(infoDitoTap);
					labelInfoAttacco.text = "LEFT TAP: JUMP";
					iPos.x = -260;
					infoDitoTap.transform.localPosition = iPos;
					HOTween.To(infoDitoTap, 0.5f, new TweenParms().Prop("alpha", 1).Delay(3).Ease(EaseType.EaseInQuad));
					break;
				case 2:
					HOTween.Kill(infoDitoTap);
					labelInfoAttacco.text = "LEFT TAP (IN AIR):\nDOUBLE JUMP";
					GameStats.tutorialStep = 2.2f;
					iPos.x = -260;
					infoDitoTap.transform.localPosition = iPos;
					HOTween.To(infoDitoTap, 0.5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseInQuad));
					break;
				case 3:
					HOTween.Kill(infoDitoTap);
					labelInfoAttacco.text = "RIGHT TAP: ATTACK";
					GameStats.tutorialStep = 3.2f;
					iPos.x = 260;
					infoDitoTap.transform.localPosition = iPos;
					HOTween.To(infoDitoTap, 0.5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseInQuad));
					break;
				case 4:
					HOTween.Kill(infoDitoTap);
					labelInfoAttacco.text = "LONG PRESS RIGHT TAP:\nSPIKES BREAKER";
					iPos.x = 260;
					infoDitoTap.transform.localPosition = iPos;
					HOTween.To(infoDitoTap, 0.5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseInQuad));
					
					break;
				case 5:
					// Step 5 also sets a negative attraction value alongside its text.
					GameStats.attracter = -1.4f;
					labelInfoAttacco.text = "DRINK THE ORANGE POTION\nTO REGAIN GROUND\npay attention to the red alert bar";
					break;
				case 6:
					labelInfoAttacco.text = "GET THE BONUS";
					break;
				case 7:
					labelInfoAttacco.text = "CAST THE SPELL\nTAP THE ALTAR!";
					break;
				case 8:
					labelInfoAttacco.text = "YOU ARE READY\nNOW RUN AND SURVIVE!";
					GameStats.tutorialStep = 9;
					break;
			}
			// Only the very first prompt fades in after a 3 s delay; later ones pop from alpha 0
			// at once. Either way NextTutStep follows.
			if (GameStats.tutorialStep == 1) {
				TweenDelegate.TweenCallback OnComplete = NextTutStep;
				HOTween.To(labelInfoAttacco, 0.6f, new TweenParms().Prop("alpha", 1).OnComplete(OnComplete).Delay(3));
			}
			else {
				TweenDelegate.TweenCallback OnComplete = NextTutStep;
				HOTween.From(labelInfoAttacco, 0.6f, new TweenParms().Prop("alpha", 0).OnComplete(OnComplete));
			}
		}
	}
	/// <summary>
	/// Slows the game to 0.05 speed while the prompt is read (step 9 keeps normal speed), then uses
	/// the varHotween tween as a 3 s real-time timer before OnStepReaded.
	/// </summary>
	void NextTutStep() {
		Time.timeScale = 0.05f;
		if (GameStats.tutorialStep == 9) {
			Time.timeScale = 1.0f;
		}
		varHotween = 0;
		TweenDelegate.TweenCallback OnComplete = OnStepReaded;
		HOTween.To(this, 3, new TweenParms().Prop("varHotween", 10).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(OnComplete).Ease(EaseType.Linear));
	}
	
	/// <summary>
	/// Restores normal speed and moves a shown step into its waiting state, e.g. 1 becomes 1.5 and
	/// 3 becomes 3.5, while the tap hint fades; step 2 blinks the hint three times. Steps 5 and 8
	/// change nothing here, and step 9 closes the tutorial with a 3 s delay.
	/// </summary>
	public	void	OnStepReaded() {
		Time.timeScale = 1.0f;
		Vector3 iPos = infoDitoTap.transform.localPosition;
		switch (Mathf.FloorToInt(GameStats.tutorialStep)) {
			case 1:
				HOTween.Kill(infoDitoTap);
				iPos.x = -260;
				infoDitoTap.transform.localPosition = iPos;
				HOTween.To(infoDitoTap, 0.25f, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseInQuad));
				GameStats.tutorialStep = 1.5f;
				break;
			case 2:
				GameStats.tutorialStep = 2.5f;
				iPos.x = -260;
				infoDitoTap.transform.localPosition = iPos;
				HOTween.To(infoDitoTap, 0.25f, new TweenParms().Prop("alpha", 0).Loops(3, LoopType.Yoyo).Ease(EaseType.EaseInQuad));
				break;
			case 3:
				HOTween.Kill(infoDitoTap);
				GameStats.tutorialStep = 3.5f;
				iPos.x = 260;
				infoDitoTap.transform.localPosition = iPos;
				HOTween.To(infoDitoTap, 0.25f, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseInQuad));
				break;
			case 4:
				HOTween.Kill(infoDitoTap);
				GameStats.tutorialStep = 4.2f;
				HOTween.To(infoDitoTap, 0.3f, new TweenParms().Prop("alpha", 0).Delay(1.5f));
				break;
			case 6:
				GameStats.xFissa = true;
				break;
			case 7:
				GameStats.xFissa = true;
				Invoke("ShowTutorialStep", 1.0f);
				break;
			case 8:
				break;
			case 9:
				HideTutorialStep(3.0f);
				break;
		}
	}
	
	/// <summary>
	/// Per-frame HUD update, driven by an outside caller. Distance runs at 0.8 of the tile speed
	/// and counts only once the tutorial is hidden or at step 8 or later; before that it is held at
	/// 0.
	/// </summary>
	public void UpdateMe() {
		if (GameStats.hideTutorial || GameStats.tutorialStep >= 8) {		
			ScoreContainer.km += Time.deltaTime * GameStats.currentTileSpeed * 0.8f;
			km_t = string.Empty + (int)ScoreContainer.km;
			puntiCorsaTxt.text = km_t;
		}
		else {
			ScoreContainer.km = 0;
		}
		// Ammo -1 means no ammo weapon. Reaching 0 hides the icon once, drops any special ammo
		// weapon ("-" marks none, hence the length check), and stores -1 so this runs only once.
		if (GameStats.ammo >= 0) {
			if (GameStats.ammo == 0) {
				HOTween.To(iconaAmmo_spr, 0.2f, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseInQuad));
				ammoTxt.text = string.Empty;
				if (GameStats.ProiettileAttivo != "BonusProiettili" && GameStats.ProiettileAttivo.Length > 2) {
					HideBonusAcceso();
				}
				
				GameStats.ammo = -1;
			}
			else {
				ammoTxt.text = "X " + GameStats.ammo;
			}
		}
		
		if (!GameStats.isLowRes) {
			Vector3 dustPos;
			string curr_sprite = string.Empty;
			string myFile = string.Empty;
			// Dust drifts left at tile speed x 10 units per second. Past x -32 it wraps to the
			// right, 32 plus 0.4 of the HUD half-width, and takes a random sprite pp_1..pp_16. The
			// loop re-rolls until the name differs from the last one assigned in this frame, so
			// two dust bits wrapping together never share an image.
			foreach(UISprite dust in ppSprite) {
				dustPos = dust.transform.localPosition;
				dustPos.x -= GameStats.currentTileSpeed * 10 * Time.deltaTime;
				if(dustPos.x < -32 ) {
					dustPos.x = 32 + anchorRifTR.gameObject.transform.localPosition.x * 0.4f - GameStats.currentTileSpeed * 10 * Time.deltaTime;
					while (curr_sprite == myFile) {
						myFile = "pp_" + Random.Range(1,17);
					}
					dust.spriteName = curr_sprite = myFile;
				}
				dust.transform.localPosition = dustPos;
			}
		}
		// The Android back key toggles the pause box.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp (KeyCode.Escape)) {
			onPanelPauseButton();
		}
		
	}
	
	/// <summary>
	/// Negative values are clamped to 0; values above 1 are passed through unchanged.
	/// </summary>
	public	void ShowDistanceAlert(float alphaAlert) {
		if (alphaAlert < 0) {
			alphaAlert = 0;
		}
		proximityAlert_color.a = alphaAlert;
		proximityAlert.color = proximityAlert_color;
	}
	
	/// <summary>
	/// Pads the score to six digits: 42 gives numZeri 4, and the loop adds four zeros to make
	/// "000042"; six or more digits get no padding.
	/// </summary>
	public	void ContaPunti(int punti) {
		
		punti_str = punti.ToString();
		numZeri = 6 - punti_str.Length;
		while ((numZeri -= 1) >= 0) {
			punti_str = "0" + punti_str;
		}
		
		puntiKillsTxt.text = punti_str;
	}
	
	/// <summary>
	/// Keeps the best combo and animates only on a change. A combo above 1 slides the group in and
	/// shows "X " plus two digits, e.g. 5 as "X 05" and 12 as "X 12", popping from a larger red
	/// version. A value of 0 or 1 slides the group out.
	/// </summary>
	public	void ContaCombo(int numCombo) {
		if (numCombo > ScoreContainer.bestCombo) {
			ScoreContainer.bestCombo = numCombo;
		}
		string cStr;
		if (numComboAttuale != numCombo) {
			cStr = "X ";
			combo_num.color = Color.white;
			if (numCombo > 1) {
				HOTween.Kill(gr_combo);
				HOTween.Kill(combo_num.transform);
				HOTween.Kill(combo_num.color);
				combo_num.transform.localScale = comboCifreScaleStart;
				if (numCombo > 9) {
					cStr = "X " + numCombo;
				}
				else {
					cStr = "X 0" + numCombo;
				}
				combo_num.text = cStr;
				HOTween.To(comboAnchor, 0.3f, new TweenParms().Prop("relativeOffset", v3_comboText_in, false).Ease(EaseType.EaseOutQuad));
				HOTween.From(combo_num.transform, 0.3f, new TweenParms().Prop("localScale", comboCifreScale, false).Ease(EaseType.EaseInOutQuad));
				HOTween.From(combo_num, 0.3f, new TweenParms().Prop("color", Color.red).Ease(EaseType.EaseInOutQuad));
			}
			else {
				HOTween.Kill(gr_combo);
				HOTween.To(comboAnchor, 0.3f, new TweenParms().Prop("relativeOffset", v3_comboText_out, false).Ease(EaseType.EaseInQuad));
			}
		}
		
		numComboAttuale = numCombo;
	}
	
	/// <summary>
	/// Refreshes the score display, counts the gem, and adds its value to the running gem total.
	/// </summary>
	public	void ContaGemmeBonus() {
		ContaPunti(ScoreContainer.score);
		
		ScoreContainer.totNumGemsTaken++;
		ScoreContainer.gems_tot += GameStats.gemmaVal;
		puntiGemmeTxt.text = ScoreContainer.gems_tot.ToString();
	}
	
	public	void	ShowCheckpoint() {
		levelTxt.text = "LEVEL " + GameStats.currentLevel;
		
		// Level 15 outside infinity mode only hides the combo and shows no checkpoint text; other
		// levels show it for about 4 s.
		if (GameStats.currentLevel == 15 && GameStats.currentGameMode != GameStats.MODE_INFINITY) {
			if (comboAnchor.relativeOffset != v3_comboText_out) {
				HOTween.Kill(gr_combo);
				HOTween.To(comboAnchor, 0.3f, new TweenParms().Prop("relativeOffset", v3_comboText_out, false).Ease(EaseType.EaseInQuad));
			}
		}
		else {
			// TORRI ////
			if ((GameStats.currentLevel - 1) % 2 == 0) {
				ScoreContainer.totTowers++;
			}
			
			HOTween.To(checkPointTxt, 0.3f, "alpha", 1.0f);
			StartCoroutine(timeToHideCheckpoint());
		}
		
	}
	
	IEnumerator timeToHideCheckpoint() {
		yield return new WaitForSeconds(4.0f);
		HOTween.To(checkPointTxt, 0.3f, "alpha", 0);
		
	}
	
	/// <summary>
	/// 100 means a flash only. A negative value means an energy loss: energy is floored at 0 and
	/// the heart for the lost point goes dark, e.g. energy 2 darkens the third heart. The edge
	/// flash restarts only when it isn't already showing.
	/// </summary>
	public	void	Colpito(int valore) {
		if (valore == 100) {
			if (hit_1.alpha == 0) {
				tweenHit.Restart();
			}
		}
		else if (valore < 0) {
			if (GameStats.energy < 0) {GameStats.energy = 0;}
		if (GameStats.energy == 2) {
				HOTween.Kill(cuore3);
				cuore3.color = Color.white;
				cuore3.color = col_cuoreSpento;
			}
		else if (GameStats.energy == 1) {
				HOTween.Kill(cuore2);
				cuore2.color = Color.white;
				cuore2.color = col_cuoreSpento;
		}
		else if (GameStats.energy == 0) {
				HOTween.Kill(cuore1);
				cuore1.color = Color.white;
				cuore1.color = col_cuoreSpento;
			}
			if (hit_1.alpha == 0) {
				tweenHit.Restart();
			}
		}
	}

	/// <summary>
	/// Armour absorbs hits while cascoEnergy is positive, and the icon steps down with what is
	/// left: gold starts at 5 and red at 3, so gold shows its second image at 4 and then the red
	/// ones. At 0 the bonus slot is hidden.
	/// </summary>
	public	void	ColpitoArmatura(int valore) {
		if (GameStats.cascoEnergy > 0) {
			GameStats.cascoEnergy -= valore;
			if (GameStats.cascoEnergy == 5) {
				bonus_spr.spriteName = "elmoGold01";
			}
			else if (GameStats.cascoEnergy == 4) {
				bonus_spr.spriteName = "elmoGold02";
			}
			else if (GameStats.cascoEnergy == 3) {
				bonus_spr.spriteName = "elmoRosso01";
			}
			else if (GameStats.cascoEnergy == 2) {
				bonus_spr.spriteName = "elmoRosso02";
			}
			else if (GameStats.cascoEnergy == 1) {
				bonus_spr.spriteName = "elmoRosso03";
			}
			else if (GameStats.cascoEnergy == 0) {
				HideBonusAcceso();
			}
		}
	}

	/// <summary>
	/// Adds a heart up to 3; at 3 it gives 250 points instead. Every lit heart is then reset to
	/// white and flashes from red, e.g. energy 2 re-lights hearts 1 and 2.
	/// </summary>
	public	void	GetCuore() {
		if (GameStats.energy < 3) {
			GameStats.energy++;
			
		}
		else {
			GameStats.energy = 3;
			ScoreContainer.score += 250;
			ContaPunti(ScoreContainer.score);
		}
		int ci = -1;
		while ((ci += 1) < GameStats.energy) {
			UISprite cuore = arrCuori[ci];
			cuore.color = Color.white;
			HOTween.From(cuore, 0.6f, new TweenParms().Id("cuoriTween").Prop("color", Color.red).Ease(EaseType.EaseInOutQuad));
		}
	}
	
	/// <summary>
	/// The passed position is not read; the arrow fades in while moving to y at half the screen
	/// height, then fades out after 1 s.
	/// </summary>
	public	void	SegnalaFreccia(Vector3 posizione) {
		Vector3 finalPos = segnaFreccina.transform.localPosition;
		finalPos.y = -(GameStats.screenSize.y - finalPos.y);
		finalPos.y = Screen.height * 0.5f;
		
		HOTween.To(segnaFreccina, 1.0f, new TweenParms().Prop("alpha", 1));
		HOTween.To(segnaFreccina.transform, 1.0f, "localPosition", finalPos);
		HOTween.To(segnaFreccina, 1.0f, new TweenParms().Prop("alpha", 0).Delay(1.0f));
	}

	/// <summary>
	/// Coroutine run when a pickup is collected. Plain bullets refill or stack ammo: a different
	/// active weapon is replaced by one pack, while the same weapon adds a pack, counting -1 as 0.
	/// Any other bonus resets the altar, stops a running shield or tonic, drops special ammo, and
	/// stores the id for AttivaBonus. It then shows the bonus name and, after 0.3 s, pops the icon
	/// in from 300 units larger.
	/// </summary>
	public	IEnumerator	ShowBonus(string quale) {
		string fileGfx;
		if (quale == "BonusProiettili") {
			if (GameStats.ProiettileAttivo != "BonusProiettili") {
				if (GameStats.ProiettileAttivo.Length > 2) {
					HideCapitello();
				}
				GameStats.ammo = GameStats.ammoPack;
			}
			else {
				if (GameStats.ammo == -1) {GameStats.ammo = 0;}
				GameStats.ammo += GameStats.ammoPack;
			}
			GameStats.ProiettileAttivo = quale;
			fileGfx = "proiettili";
			iconaAmmo_spr.spriteName = fileGfx;
			HOTween.To(iconaAmmo_spr, 0.3f, new TweenParms().Prop("color", white_visible).Ease(EaseType.EaseInQuad));
		}
		else {
			ScoreContainer.totBonusTaken++;
			capitello_btn.collider.enabled = true;
			GameStats.cascoEnergy = 0;
			GameStats.fallingSaver = false;
			if (GameStats.tempoScudoEnergia == 1 && player) {
				player.SendMessage("StopSferaEnergetica");
			}
			if (GameStats.BonusPreso == "BonusBoccettaXFissa" || GameStats.xFissaBoccettaAttiva) {
				CancelInvoke("OnEndBoccetta");
				GameStats.xFissaBoccettaAttiva = false;
			}
			if (GameStats.ProiettileAttivo != "BonusProiettili" && GameStats.ProiettileAttivo.Length > 2) {
				GameStats.ammo = 0;
				GameStats.ProiettileAttivo = "-";
			}
			bonus_spr.alpha = 0.0f;
			capitelloAcceso_spr.alpha = 0.0f;
			GameStats.BonusPreso = quale;
			switch (quale) {
				case "BonusCuorePietra":
					quale = "Stone Heart";
					fileGfx = "cuorePietra";
					break;
				case "BonusCuorePietraX2":
					quale = "x2 Stone Heart";
					fileGfx = "cuorePietraX2";
					break;
				case "BonusCascoA":
					quale = "Armor";
					fileGfx = "elmoRosso01";
					ScoreContainer.totArmoursTaken++;
					break;
				case "BonusCascoOro":
					quale = "King Armor";
					fileGfx = "elmoGold01";
					ScoreContainer.totKingArmoursTaken++;
					break;
				case "BonusProiettiliFire":
					quale = "Fire Blaze";
					fileGfx = "proiettiliRossi";
					break;
				case "BonusProiettiliIce":
					quale = "Ice Blaze";
					fileGfx = "proiettiliGhiaccio";
					break;
				case "BonusScudoEnergia":
					quale = "Wind Shield";
					fileGfx = "sferaEnergetica";
					ScoreContainer.totEnShieldTaken++;
					break;
				case "BonusScudoEnergiaMaxi":
					quale = "Mystic Shield";
					fileGfx = "sferaEnergeticaBlu";
					ScoreContainer.totEnShieldTaken++;
					break;
				case "BonusTerremoto":
					quale = "Earthquake";
					fileGfx = "terremoto";
					break;
				case "BonusAttaccoSwipe":
					quale = "God Sword";
					fileGfx = "swipeAttack";
					break;
				case "BonusBomba":
					quale = "Bomb";
					fileGfx = "bomba";
					break;
				case "BonusFallingSaver":
					quale = "Falling saver";
					fileGfx = "stivaleSalto";
					break;
				case "BonusBoccettaXFissa":
					quale = "Power Tonic";
					fileGfx = "boccettaBloccaX";
					break;
				default:
					fileGfx = string.Empty;
					break;
			}
			// Unknown ids fall through with an empty image and their raw id shown as the name.
			NGUITools.SetActiveChildren(panelBonus, true);
			bonusTypeTxt.text = quale.ToUpper();
			bonusTypeSeq.enabled = true;
			bonusTypeSeq.Restart();
			
			yield return new WaitForSeconds (0.3f);
			bonus_spr.spriteName = fileGfx;
			bonus_spr.MakePixelPerfect();
			HOTween.From(bonus_spr.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(300, 300,0), true).Ease(EaseType.EaseOutQuint));
			HOTween.To(bonus_spr, 0.3f, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseOutQuint));
		}
	}
	
	/// <summary>
	/// Tapping the altar uses the held bonus, but only when none of the special moves is running
	/// and a bonus is held; using it also skips the tutorial to step 8. The clear of BonusPreso
	/// must stay after the switch, because the armour and shield handlers read it to choose their
	/// strength.
	/// </summary>
	public	void	AttivaBonus() {
			if (!GameStats.mossa_swipeRuna && !GameStats.start_multiPress && GameStats.BonusPreso != "-") {
				if (GameStats.tutorialStep < 8) {
					GameStats.tutorialStep = 8;
				}
				switch (GameStats.BonusPreso) {
					case "BonusCuorePietra":
						onTouchUpInsideCuorePietra();
						break;
					case "BonusCuorePietraX2":
						onTouchUpInsideCuorePietraX2();
						break;
					case "BonusCascoA":
						onTouchUpInsideCasco();
						break;
					case "BonusCascoOro":
						onTouchUpInsideCasco();
						break;
					case "BonusProiettiliFire":
						ChangeAmmoSprite("proiettiliRossi_mini");
						onTouchUpInsideFireAmmo();
						break;
					case "BonusProiettiliIce":
						ChangeAmmoSprite("proiettiliGhiaccio_mini");
						onTouchUpInsideIceAmmo();
						break;
					case "BonusScudoEnergia":
						onTouchUpInsideScudo();
						break;
					case "BonusScudoEnergiaMaxi":
						onTouchUpInsideScudo();
						break;
					case "BonusTerremoto":
						onTouchUpInsideTerremoto();
						break;
					case "BonusAttaccoSwipe":
						onTouchUpInsideSwipeAttack();
						break;
					case "BonusBomba":
						onTouchUpInsideBomba();
						break;
					case "BonusFallingSaver":
						onTouchUpInsideSalto();
						break;
					case "BonusBoccettaXFissa":
						onTouchInsideBoccetta();
						break;
					default:
						break;
				}
						GameStats.BonusPreso = GameStats.BonusVuoto;
				
				sfxBonusPress.Play();
				
				capitello_btn.collider.enabled = false;
			}
	}
	private	void	ChangeAmmoSprite(string newFile) {
		iconaAmmo_spr.spriteName = newFile;
		iconaAmmo_spr.alpha = 1.0f;
	}
	/// <summary>
	/// Slows the game to 0.3 and enables the enemy swipe; the varHotween tween acts as a real-time
	/// timer of time_swipeNemici seconds before OnEndSwipeAttack restores speed and control.
	/// </summary>
	public	void	onTouchUpInsideSwipeAttack() {
		GameStats.BonusPreso = GameStats.BonusVuoto;
		GameStats.player_dontcontroll = true;
		HideCapitello();
		Time.timeScale = 0.3f;
		GameStats.mossa_swipeNemici = true;
		TweenDelegate.TweenCallback OnEndSlash = OnEndSwipeAttack;
		HOTween.To(this, GameStats.time_swipeNemici, new TweenParms().Prop("varHotween", 10).OnComplete(OnEndSlash).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	private void OnEndSwipeAttack() {
		GameStats.player_dontcontroll = false;
		GameStats.mossa_swipeNemici = false;
		Time.timeScale = 1.0f;
	}
	public	void	onTouchUpInsideIceAmmo() {
		ShowCapitelloAcceso();
		GameStats.ProiettileAttivo = "BonusProiettiliIce";
		GameStats.ammo = GameStats.ammoIcePack;
	}
	public	void	onTouchUpInsideFireAmmo() {
		ShowCapitelloAcceso();
		GameStats.ProiettileAttivo = "BonusProiettiliFire";
		GameStats.ammo = GameStats.ammoFirePack;
	}
	/// <summary>
	/// The altar stays lit for tempoXFissa seconds, then OnEndBoccetta clears it; ShowBonus cancels
	/// this timer if a new bonus arrives first.
	/// </summary>
	public	void	onTouchInsideBoccetta() {
		ShowCapitelloAcceso();
		GameStats.sprinter = GameStats.SPRINT_POWER;
		GameStats.xFissaBoccettaAttiva = true;
		Invoke ("OnEndBoccetta", GameStats.tempoXFissa);
	}
	private void OnEndBoccetta() {
		GameStats.xFissaBoccettaAttiva = false;
		HideCapitello();
	}
	public	void	onTouchUpInsideCuorePietra() {
		GameStats.BonusPreso = GameStats.BonusVuoto;
		HideCapitello();
		GetCuore();
	}
	
	public	void	onTouchUpInsideCuorePietraX2() {
		GameStats.BonusPreso = GameStats.BonusVuoto;
		HideCapitello();
		GetCuore();
		GetCuore();
	}
	
	/// <summary>
	/// The large shield lasts 24 units of the shield timer and the normal one 12; the player object
	/// is told which size to show (1 for large).
	/// </summary>
	public	void	onTouchUpInsideScudo() {
		int gigante = 0;
		if (GameStats.BonusPreso == "BonusScudoEnergiaMaxi") {
			gigante = 1;
			GameStats.maxTempoScudoEnergia = 24;
		}
		else {
			GameStats.maxTempoScudoEnergia = 12;
		}
		ShowCapitelloAcceso();
		GameStats.tempoScudoEnergia = 1;
		if (player) {
			player.SendMessage("ShowSferaEnergetica", gigante);
		}
	}
	
	public	void	onTouchUpInsideCasco() {
			if (GameStats.BonusPreso == "BonusCascoOro") {
				GameStats.cascoEnergy = 5;
			}
			else {
				GameStats.cascoEnergy = 3;
			}
			ShowCapitelloAcceso();
	}
	
	public	void	onTouchUpInsideBomba() {
		GameStats.BonusPreso = GameStats.BonusVuoto;
		HideCapitello();
		GameStats.InvocaBomba = true;
	}
	
	public	void	onTouchUpInsideTerremoto() {
		GameStats.BonusPreso = GameStats.BonusVuoto;
		HideCapitello();
		GameStats.InvocaTerremoto = true;
	}
	
	public	void	onTouchUpInsideSalto() {
		ShowCapitelloAcceso();
		GameStats.fallingSaver = true;
	}
	private	void	ShowCapitelloAcceso() {
		capitelloAcceso_spr.alpha = 1.0f;
	}
	
	/// <summary>
	/// Turns off the lit altar overlay and hides everything under the bonus panel, including the
	/// bonus icon.
	/// </summary>
	private void HideCapitello() {
		capitelloAcceso_spr.alpha = 0.0f;
		if(panelBonus) NGUITools.SetActiveChildren(panelBonus, false);
	}
	
	public	void HideBonusAcceso() {
		HideCapitello();
	}

	/// <summary>
	/// Toggles pause, except once the hero is dead.
	/// </summary>
	public	void onPanelPauseButton() {
		if (!GameStats.heroIsDead) {
			if (!GameStats.pause_active) {
				showPauseBox(true);
			}
			else {
				showPauseBox(false);
			}
		}
	}

	/// <summary>
	/// Pausing stops all HOTween tweens, sets time scale 0 and lowers the listener volume to 0.2
	/// when music is on. Resuming restores the volume and time scale, going back to the stored
	/// slow-motion scale if a special move or earthquake is active.
	/// </summary>
	private	void showPauseBox(bool selected) {
		GameStats.pause_active = selected;
		if (selected) {
			HOTween.Pause();
		}
		else {
			HOTween.Play();
		}
		if (!selected) {
			if (GameStats.music_volume > 0) {
				AudioListener.volume = GameStats.music_volume;
			}
			NGUITools.SetActive(pausePanel, false);
			if (GameStats.mossa_swipeRuna || GameStats.mossa_multiPress || GameStats.mossa_sidesPress || GameStats.TerremotoInAction) {
				Time.timeScale = GameStats.current_timeScale;
			}
			else {
				Time.timeScale = 1.0f;
			}
		}
		else {
			NGUITools.SetActive(pausePanel, true);
			if (GameStats.music_volume > 0) {
				AudioListener.volume = 0.2f;
			}
			Time.timeScale = 0.0f;
		}
	}
	
	/// <summary>
	/// Saves progress before going home: extreme and infinity restart at level 1, while turbo and
	/// story store their reached level. Selected level and gem total are saved too, then every
	/// object under the scene killer is told to tear down.
	/// </summary>
	private	void OnQuit() {
		CancelInvoke("hideBanner");
		shareGObj.SetActive(false);
		ScoreContainer.km = 0;
		if (GameStats.currentGameMode == GameStats.MODE_EXTREME) {
			GameStats.currentLevel = 1;
		}
		else if (GameStats.currentGameMode == GameStats.MODE_INFINITY) {
			GameStats.currentLevel = 1;
		}
		else if (GameStats.currentGameMode == GameStats.MODE_TURBO) {
			ObscuredPrefs.SetInt("PP_W1_L_MODE_TURBO", GameStats.currentLevel);
		}
		else if (GameStats.currentGameMode == GameStats.MODE_STORY) {
			ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY", GameStats.currentLevel);
		}
		ObscuredPrefs.SetInt("PP_SEL_LEVEL", GameStats.currentLevel);
		ObscuredPrefs.SetInt("PP_MY_GEMS", ScoreContainer.gems_tot);
		scenaKiller.BroadcastMessage("KillAllAndGoHome", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Skipped while the end video is showing.
	/// </summary>
	void	OnResume() {
		if (!GameStats.showEndVideo1) {
			showPauseBox(false);
		}
	}
	public	void OnRate() {
		rateGObj.SendMessage("RateApp");
	}
	private	void OnVibration() {
		ctrlSingelton.vibrazione = !ctrlSingelton.vibrazione;
		if (ctrlSingelton.vibrazione) {
			vibrationLabel.text = "VIBRATION [ff0000]ON";
		} else {
			vibrationLabel.text = "VIBRATION [ff0000]OFF";
		}
		Debug.Log("ctrlSingelton.vibrazione "+ctrlSingelton.vibrazione);
	}

    /// <summary>
    /// Unity calls this when the app is paused or resumed; in both cases, during a run without the
    /// end video, the pause box is opened.
    /// </summary>
    void OnApplicationPause(bool pause) {
			if (GameStats.gameIsRunning && !GameStats.showEndVideo1) {
				showPauseBox(true);
			}
	}
}
