/*
 * Shows the end-of-run screen. Start saves the level and the lifetime stats, counts game overs per
 * mode to decide on a fullscreen ad, loads the mode's records and fills the labels. The tweenIn
 * sequence then fades and slides the labels in. When it completes, OnEndIn saves any new highscore
 * or best distance and shows the achievement manager. Gems counted in through showCounterGems and
 * OnShowAllGems become continues at 20 gems each. Both exit buttons end in esciScena, which plays
 * tweenIn backwards, and the OnRewinded callback set just before that picks the scene to load.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Text;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameOverScene : MonoBehaviour,IRevMobListener
{
	
	/// <summary>
	/// NGUI inline colour prefix for the record labels; every label here uses "[rrggbb]" codes to
	/// colour its text.
	/// </summary>
	private string colorHSLabel="[666666]";
	/// <summary>
	/// Scale the record labels shrink back to after their 2x pop in OnEndIn.
	/// </summary>
	private float scalaLabelHS=0.8f;
	/// <summary>
	/// Fade and slide durations in seconds, before any sequence timeScale divides them.
	/// </summary>
	private float tempoAlpha=0.45f;
	private float tempoMove=0.45f;
	public UILabel l1_highscore;
	public UILabel l2_yourScore;
	public UILabel l3_topDistance;
	public UILabel l4_yourDistance;
	public UILabel l5_bestCombo;
	public UILabel l6_gems;
	public UILabel l7_gemsN;
	
	public UISprite skull;
	public UISprite legs;
	public UISprite crystal;
	public UISprite sword;
	public UISprite crystalRossoEfx;
	
	public UILabel l_credits;
	public UILabel l_creditsN;
	
	public UISprite tryAgainBtn;
	public UISprite boccetta;
	public UISprite homeBtn;
	public UISprite fiamme;
	public UILabel loading;
	public UISprite manona;
	public UISprite titolo;
	/// <summary>
	/// Endless yoyo colour tween on the flames, paused by both exit buttons.
	/// </summary>
	public Tweener twFiamme;
	public UISprite shareBtn;
	
	public UIPanel panelTR;
	
	/// <summary>
	/// Kept alive after completion so the exit can play it backwards; bgOut is built in Start but
	/// runs only when esciScena restarts it.
	/// </summary>
	private Sequence tweenIn;
	private Sequence bgOut;
	
	private int actualScore;
	
	private string currentWorld;
	
	private int current_lvl;
	/// <summary>
	/// Continues held by the player, read from PP_CONTINUE and written back each time it changes.
	/// </summary>
	private int n_continue;
	/// <summary>
	/// Public because HOTween tweens it by the name "startGems"; it is the gem counter shown while
	/// counting up and while converting gems into continues.
	/// </summary>
	public int startGems;
	/// <summary>
	/// Continues earned from gems by integer division, e.g. 47 gems gives 47/20 = 2 with 7 left
	/// over.
	/// </summary>
	private int nuoviCredits;
	
	private TweenParms parmsAlpha;
	private TweenParms parmsMove;
	
	public AudioSource endSfx;
	
	/// <summary>
	/// Stays null unless BannerUtils.showRevmob was set at Awake, so every use checks for null.
	/// </summary>
	private RevMob revmob;
	
	public AchivementManager achivMan;
	public bool isWinScene;
	public UIRoot nguiUIroot;
	public UIAnchor anchorTL;
	
	void Awake()
	{
		// The RevMob session starts only when RevMob is the ad network chosen for this turn; the
		// timeout is set only on Android or iPhone without ad-free.
		if(BannerUtils.showRevmob)
		{
			revmob = RevMob.Start(BannerUtils.REVMOB_APP_IDS, "UIAd");
			if(Application.platform==RuntimePlatform.Android
				|| Application.platform==RuntimePlatform.IPhonePlayer)
			{
				if(!BannerUtils.adFree)
				{
					revmob.SetTimeoutInSeconds(BannerUtils.timeOut);
				}
			}
		}
	}
	
	public GameObject boxPanel;
	
	void Start ()
	{
		// The level for sharing is copied before currentLevel can be reset below, and it is capped
		// at 14 in every mode except infinity.
		GameStats.currentLevelShare = GameStats.currentLevel;
		
		if(GameStats.currentLevelShare>14 && GameStats.currentGameMode!=GameStats.MODE_INFINITY)
		{
			GameStats.currentLevelShare = 14;
		}
		
		// A win, extreme or infinity restarts at level 1; turbo and story keep the reached level
		// in their own key. PP_SEL_LEVEL is always written and is read back into current_lvl
		// further down.
		if(isWinScene)
		{
			GameStats.currentLevel = 1;
		}
		
		if(GameStats.currentGameMode==GameStats.MODE_EXTREME)
		{
			GameStats.currentLevel = 1;
		}
		else
		if(GameStats.currentGameMode==GameStats.MODE_INFINITY)
		{
			GameStats.currentLevel = 1;
		}
		else
		if(GameStats.currentGameMode==GameStats.MODE_TURBO)
		{
			ObscuredPrefs.SetInt("PP_W1_L_MODE_TURBO", GameStats.currentLevel);
		}
		else
		if(GameStats.currentGameMode==GameStats.MODE_STORY)
		{
			ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY", GameStats.currentLevel);
		}
		ObscuredPrefs.SetInt("PP_SEL_LEVEL", GameStats.currentLevel);
		
		boxPanel.SetActive(true);
		GameStats.showEndVideo1=false;
		if(Application.platform==RuntimePlatform.Android
			|| Application.platform==RuntimePlatform.IPhonePlayer)
		{
			if(!BannerUtils.adFree && !isWinScene)
			{
				// Each mode has its own game-over counter. The ad shows when the counter reaches
				// maxToShowBanner, and the counter then goes back to 0; with maxToShowBanner 3,
				// every third turbo game over shows one. Story and any other mode share the last
				// counter.
				bool mostraBanner=false;
				if(GameStats.currentGameMode==GameStats.MODE_INFINITY)
				{
					BannerUtils.contaBannerGameOverInfinity++;
					if(BannerUtils.contaBannerGameOverInfinity>=BannerUtils.maxToShowBanner)
					{
						BannerUtils.contaBannerGameOverInfinity=0;
						mostraBanner=true;
					}
				}
				else
				if(GameStats.currentGameMode==GameStats.MODE_EXTREME)
				{
					BannerUtils.contaBannerGameOverExtreme++;
					if(BannerUtils.contaBannerGameOverExtreme>=BannerUtils.maxToShowBanner)
					{
						BannerUtils.contaBannerGameOverExtreme=0;
						mostraBanner=true;
					}
				}
				else
				if(GameStats.currentGameMode==GameStats.MODE_TURBO)
				{
					BannerUtils.contaBannerGameOverTurbo++;
					if(BannerUtils.contaBannerGameOverTurbo>=BannerUtils.maxToShowBanner)
					{
						BannerUtils.contaBannerGameOverTurbo=0;
						mostraBanner=true;
					}
				}
				else
				{
					BannerUtils.contaBannerGameOver++;
					if(BannerUtils.contaBannerGameOver>=BannerUtils.maxToShowBanner)
					{
						BannerUtils.contaBannerGameOver=0;
						mostraBanner=true;
					}
				}
				
				if(mostraBanner)
				{
					showBanners();
				}
			}
		}
		
		// Records are kept per mode, and any mode other than infinity, extreme and turbo uses the
		// STORY keys.
		if(GameStats.currentGameMode==GameStats.MODE_INFINITY)
		{
			ScoreContainer.highscore=ObscuredPrefs.GetInt("PP_HIGHSCORE_INFINITY");
			ScoreContainer.km_hs=ObscuredPrefs.GetInt("PP_BEST_KM_INFINITY");
		}
		else
		if(GameStats.currentGameMode==GameStats.MODE_EXTREME)
		{
			ScoreContainer.highscore=ObscuredPrefs.GetInt("PP_HIGHSCORE_EXTREME");
			ScoreContainer.km_hs=ObscuredPrefs.GetInt("PP_BEST_KM_EXTREME");
		}
		else
		if(GameStats.currentGameMode==GameStats.MODE_TURBO)
		{
			ScoreContainer.highscore=ObscuredPrefs.GetInt("PP_HIGHSCORE_TURBO");
			ScoreContainer.km_hs=ObscuredPrefs.GetInt("PP_BEST_KM_TURBO");
		}
		else
		{
			ScoreContainer.highscore=ObscuredPrefs.GetInt("PP_HIGHSCORE_STORY");
			ScoreContainer.km_hs=ObscuredPrefs.GetInt("PP_BEST_KM_STORY");
		}
		
		currentWorld=ObscuredPrefs.GetString("PP_CURRENT_WORLD");
		n_continue=ObscuredPrefs.GetInt("PP_CONTINUE");
		// Lifetime seconds are reloaded from prefs before this run is added. totKm is added to the
		// value already in ScoreContainer, and both are then saved with the other totals.
		ScoreContainer.totGameSecs=ObscuredPrefs.GetInt("PP_TOT_SECS");
		ScoreContainer.totGameSecs+=(int)ScoreContainer.time_oneGame;
		
		ScoreContainer.totKm+=(int)ScoreContainer.km;
		
		ObscuredPrefs.SetInt("PP_TOT_SECS", ScoreContainer.totGameSecs);	
		ObscuredPrefs.SetInt("PP_BOSS_BEATEN", ScoreContainer.totBossBeaten);
		ObscuredPrefs.SetInt("PP_TOT_ARROW_BROKEN", ScoreContainer.totArrowBroken);
		ObscuredPrefs.SetInt("PP_TOT_BONUS_TAKEN", ScoreContainer.totBonusTaken);
		ObscuredPrefs.SetInt("PP_TOT_ARMOUR", ScoreContainer.totArmoursTaken);
		ObscuredPrefs.SetInt("PP_TOT_EN_SHIELD", ScoreContainer.totEnShieldTaken);
		ObscuredPrefs.SetInt("PP_TOT_HEART", ScoreContainer.totHeartsTaken);
		ObscuredPrefs.SetInt("PP_TOT_VAL_GEM", ScoreContainer.totValGemsTaken);
		ObscuredPrefs.SetInt("PP_TOT_N_GEM", ScoreContainer.totNumGemsTaken);
		ObscuredPrefs.SetInt("PP_TOT_KM", ScoreContainer.totKm);
		ObscuredPrefs.SetInt("PP_TOT_TOWERS", ScoreContainer.totTowers);
		
		actualScore=ScoreContainer.score;
		
		// A score that ties or beats the stored highscore, and is above zero, turns red and shows
		// the share button. The stored highscore is updated only in OnEndIn, so the label first
		// shows the old record.
		string scoreColor="[ffffff]";
		shareBtn.alpha=0;
		if(actualScore>=ScoreContainer.highscore && actualScore>0)
		{
			shareBtn.alpha=1;
			scoreColor="[ff0000]";
		}
		
		l1_highscore.text=colorHSLabel+"HIGHSCORE: [ffffff]"+ScoreContainer.highscore;
		l2_yourScore.text="[aaaaaa]YOUR SCORE: "+scoreColor+actualScore;
		
		l7_gemsN.text=""+ScoreContainer.gems_tot;
		
		l_creditsN.text=""+n_continue;
		
		scoreColor="[ffffff]";
		
		// Same rule for distance, and either record shows the share button; the cast drops the
		// fraction, so 12.9 km shows as 12.
		if(ScoreContainer.km>=ScoreContainer.km_hs && ScoreContainer.km>0.0f)
		{
			shareBtn.alpha=1;
			scoreColor="[ff0000]";
		}
		
		l3_topDistance.text=colorHSLabel+"TOP DISTANCE: [ffffff]"+ScoreContainer.km_hs;
		l4_yourDistance.text="[aaaaaa]YOUR DISTANCE: "+scoreColor+((int)ScoreContainer.km);
		
		l5_bestCombo.text="[aaaaaa]BEST COMBO: [ffffff]"+ScoreContainer.bestCombo;
		
		
		// The all-time best combo is saved at once, but only when this run's combo is strictly
		// greater.
		ScoreContainer.bestComboEver=ObscuredPrefs.GetInt("PP_BEST_COMBO_EVER");
		if(ScoreContainer.bestCombo>ScoreContainer.bestComboEver)
		{
			ObscuredPrefs.SetInt("PP_BEST_COMBO_EVER", ScoreContainer.bestCombo);
			ScoreContainer.bestComboEver=ScoreContainer.bestCombo;
		}
		
		current_lvl=ObscuredPrefs.GetInt("PP_SEL_LEVEL");
		
		// Every label and icon starts transparent, and the alpha tweens below take them to 1.
		l1_highscore.alpha=l2_yourScore.alpha=l3_topDistance.alpha=l4_yourDistance.alpha=l5_bestCombo.alpha=l6_gems.alpha=l7_gemsN.alpha=0.0f;
		sword.alpha=boccetta.alpha=l_credits.alpha=l_creditsN.alpha=0.0f;
		
		tryAgainBtn.alpha=homeBtn.alpha=0.0f;
		skull.alpha=crystal.alpha=legs.alpha=0.0f;
		
		
		// Colliders stay off during the intro, so no button can be pressed before the results are
		// settled.
		spegniBtns(true);
		
		
		
		// With AutoKill off the finished sequence is kept, so esciScena can play it backwards and
		// fire its OnRewinded callback.
		tweenIn = new Sequence(new SequenceParms()
			.AutoKill( false ).OnComplete( OnEndIn ));
		
		// parmsMove is relative, so each From tween starts its label halfScreenW_px+100 px to the
		// left of its place and slides it back.
		parmsAlpha=new TweenParms().Prop("alpha",1.0f).Ease(EaseType.EaseOutSine);
		parmsMove=new TweenParms().Prop("localPosition",new Vector3(-GameStats.halfScreenW_px-100f,0,0), true).Ease(EaseType.EaseOutSine);
		
		// ritardo pushes the intro one second later. Invoke does not follow the sequence
		// timeScale, so scaleUI runs 1.5 real seconds after Start.
		float ritardo=1.0f;
		Invoke("scaleUI", ritardo+0.5f);
		tweenIn.Insert(0.1f+ritardo,HOTween.To(skull, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.2f+ritardo,HOTween.To(l1_highscore, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.2f+ritardo,HOTween.From(l1_highscore.transform, tempoMove, parmsMove));
		tweenIn.Insert(0.3f+ritardo,HOTween.To(l2_yourScore, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.3f+ritardo,HOTween.From(l2_yourScore.transform, tempoMove, parmsMove));
		tweenIn.Insert(0.4f+ritardo,HOTween.To(legs, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.5f+ritardo,HOTween.To(l3_topDistance, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.5f+ritardo,HOTween.From(l3_topDistance.transform, tempoMove, parmsMove));
		tweenIn.Insert(0.6f+ritardo,HOTween.To(l4_yourDistance, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.6f+ritardo,HOTween.From(l4_yourDistance.transform, tempoMove, parmsMove));
		tweenIn.Insert(0.6f+ritardo,HOTween.To(sword, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.7f+ritardo,HOTween.To(l5_bestCombo, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.7f+ritardo,HOTween.From(l5_bestCombo.transform, tempoMove, parmsMove));
		// The alpha set above serves as the record flag here. With a record, the share button
		// slides in from a further 800 px left.
		if(shareBtn.alpha==1.0f)
		{
			tweenIn.Insert(0.8f+ritardo,HOTween.To(shareBtn, tempoAlpha, parmsAlpha));
			tweenIn.Insert(0.8f+ritardo,HOTween.From(shareBtn.transform, tempoMove, new TweenParms().Prop("localPosition",new Vector3(-GameStats.halfScreenW_px-800f,0,0), true).Ease(EaseType.EaseOutSine)));
		}
		else
		{
			shareBtn.alpha=0;
		}
		tweenIn.Insert(0.8f+ritardo,HOTween.To(crystal, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.9f+ritardo,HOTween.To(l6_gems, tempoAlpha, parmsAlpha));
		tweenIn.Insert(0.9f+ritardo,HOTween.To(l7_gemsN, tempoAlpha, parmsAlpha));
		
		nuoviCredits=ScoreContainer.gems_tot/20;
		
		tweenIn.Insert(1.2f+ritardo,HOTween.To(l_credits, tempoAlpha, parmsAlpha));
		tweenIn.Insert(1.2f+ritardo,HOTween.To(l_creditsN, tempoAlpha, parmsAlpha));
		tweenIn.Insert(1.2f+ritardo,HOTween.To(boccetta, tempoAlpha, parmsAlpha));
		
		// Try again stays disabled until gems and continues are settled; while it is disabled,
		// spegniBtns keeps its collider off.
		tryAgainBtn.enabled=false;
		
		// The home button is placed without ritardo, so it appears before the gem and credit rows.
		tweenIn.Insert(1.6f,HOTween.To(homeBtn, tempoAlpha, parmsAlpha));
		
		
		// At 1.5x, sequence time runs faster: the home button at 1.6 starts near 1.07 real
		// seconds, and the credit row at 2.2 starts near 1.47.
		tweenIn.timeScale=1.5f;
		
		tweenIn.Play();
		
		
		Color nextColor=Color.red;
		nextColor.a=0.4f;
		// Loops -1 repeats forever, yoyoing between the current colour and 40% red over 4 seconds
		// each way.
		twFiamme=HOTween.To(fiamme, 4.0f, new TweenParms().Prop("color",nextColor).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseInOutSine));
		
		bgOut=new Sequence();
		bgOut.Insert(0.0f,HOTween.To(manona, 0.3f, "alpha",0));
		bgOut.Insert(0.1f,HOTween.To(fiamme, 0.4f, "alpha",0));
		bgOut.Insert(0.3f,HOTween.To(titolo, 0.4f, "alpha",0));
	}
	
	
	private void scaleUI()
	{
		// Runs only when the camera aspect is exactly 4:3 and this is not the win scene. It raises
		// the NGUI root height to 700, enlarges manona and lowers the top-left anchor.
		if(!isWinScene && Camera.main.aspect==(4.0f/3.0f))
		{
			HOTween.To(nguiUIroot,0.2f, "manualHeight", 700);
			Vector3 newScaleMan=manona.transform.localScale;
			newScaleMan.x=newScaleMan.y=1.1f;
			manona.transform.localScale=newScaleMan;
			anchorTL.relativeOffset = new Vector2(anchorTL.relativeOffset.x, -0.32f);
		}
	}
	
	void OnEndIn()
	{
		float ritardo=0.0f;
		
		Color c=Color.red;
		c.a=0;
		
		// This is the same test as in Start, and it still holds because highscore has not been
		// updated yet; the new record is saved under the current mode's key.
		if(actualScore>=ScoreContainer.highscore && actualScore>0)
		{
			ScoreContainer.highscore=actualScore;
			l1_highscore.text=colorHSLabel+"HIGHSCORE: [ffffff]"+actualScore;
			
			
			if(GameStats.currentGameMode==GameStats.MODE_INFINITY)
			{
				ObscuredPrefs.SetInt("PP_HIGHSCORE_INFINITY", actualScore);
			}
			else
			if(GameStats.currentGameMode==GameStats.MODE_EXTREME)
			{
				ObscuredPrefs.SetInt("PP_HIGHSCORE_EXTREME", actualScore);
			}
			else
			if(GameStats.currentGameMode==GameStats.MODE_TURBO)
			{
				ObscuredPrefs.SetInt("PP_HIGHSCORE_TURBO", actualScore);
			}
			else
			{
				ObscuredPrefs.SetInt("PP_HIGHSCORE_STORY", actualScore);
			}
			
			// Pop effect: the label jumps to 2x, fades in from transparent red and eases back to
			// scalaLabelHS with an overshoot.
			l1_highscore.transform.localScale=new Vector3(2.0f,2.0f,0);
			HOTween.From(l1_highscore, 0.9f, new TweenParms().Prop("color",c).Ease(EaseType.EaseOutQuint));
			TweenParms parmsScaleBack=new TweenParms().Prop("localScale",new Vector3(scalaLabelHS,scalaLabelHS,0), false).Ease(EaseType.EaseOutBack);
			HOTween.To(l1_highscore.transform, 0.5f, parmsScaleBack);
			
			ritardo+=0.45f;
		}
		
		// When the highscore also popped, ritardo delays the distance pop by 0.45 s so the two
		// play one after the other.
		if(ScoreContainer.km>=ScoreContainer.km_hs && ScoreContainer.km>0.0f)
		{
			ScoreContainer.km_hs=(int)ScoreContainer.km;
			l3_topDistance.text=colorHSLabel+"TOP DISTANCE: [ffffff]"+ScoreContainer.km_hs;
			
			if(GameStats.currentGameMode==GameStats.MODE_INFINITY)
			{
				ObscuredPrefs.SetInt("PP_BEST_KM_INFINITY", ScoreContainer.km_hs);
			}
			else
			if(GameStats.currentGameMode==GameStats.MODE_EXTREME)
			{
				ObscuredPrefs.SetInt("PP_BEST_KM_EXTREME", ScoreContainer.km_hs);
			}
			else
			if(GameStats.currentGameMode==GameStats.MODE_TURBO)
			{
				ObscuredPrefs.SetInt("PP_BEST_KM_TURBO", ScoreContainer.km_hs);
			}
			else
			{
				ObscuredPrefs.SetInt("PP_BEST_KM_STORY", ScoreContainer.km_hs);
			}
			
			
			l3_topDistance.transform.localScale=new Vector3(2.0f,2.0f,0);
			HOTween.From(l3_topDistance, 0.9f, new TweenParms().Prop("color",c).Ease(EaseType.EaseOutQuint).Delay(ritardo));
			TweenParms parmsScaleBack=new TweenParms().Prop("localScale",new Vector3(scalaLabelHS,scalaLabelHS,0), false).Ease(EaseType.EaseOutBack).Delay(ritardo);
			HOTween.To(l3_topDistance.transform, 0.5f, parmsScaleBack);
			
			ritardo+=0.45f;
		}
		
		// The achievement manager is shown only after the records are saved.
		achivMan.ShowMe(isWinScene);
	}
	
	
	private void showCounterGems(int gemmeVinte)
	{
		// startGems keeps the old total while gems_tot takes the new one, and after 1 s startGems
		// counts up with the label. Example: 35 plus 10 gives 45 over 0.4 s, because the gain is
		// under 20, and nuoviCredits becomes 2. With no gems won, it goes straight to
		// OnShowAllGems.
		if(gemmeVinte>0)
		{
			startGems=ScoreContainer.gems_tot;
			
			ScoreContainer.gems_tot+=gemmeVinte;
			
			nuoviCredits=ScoreContainer.gems_tot/20;
			
			TweenParms parmsTo=new TweenParms().Prop("startGems",ScoreContainer.gems_tot).Ease(EaseType.Linear).OnUpdate(OnUpdateGems).OnComplete(OnEndGems).Delay(1.0f);
			float tempoUpdate=1.2f;
			
			if((ScoreContainer.gems_tot-startGems)<20)
			{
				tempoUpdate=0.4f;
			}
			
			HOTween.To(this, tempoUpdate, parmsTo);
		}
		else
		{
			OnShowAllGems();
		}
	}
	
	void OnUpdateGems()
	{
		l7_gemsN.text=""+startGems;
	}
	void OnEndGems()
	{
		// After the count, the crystal and the counter pop, and the sequence then calls
		// OnShowAllGems.
		startGems=0;
		Sequence seqGems=new Sequence(new SequenceParms().OnComplete(OnShowAllGems));
		seqGems.Insert(0, HOTween.From(crystal.transform, 0.8f,new TweenParms().Prop("localScale",new Vector3(3.5f,3.5f,0),true)));	
		seqGems.Insert(0, HOTween.From(l7_gemsN.transform, 0.5f,new TweenParms().Prop("localScale",new Vector3(1.5f,1.5f,0),true)));	
		seqGems.Insert(0, HOTween.From(l7_gemsN, 0.5f,new TweenParms().Prop("color",Color.red)));	
		seqGems.timeScale=1.5f;
		seqGems.Play();
	}
	
	void OnShowAllGems()
	{
		// With credits earned, the counter runs down from gems_tot to the remainder, e.g. 45 to 5,
		// and OnEndCredits adds the continues and saves. Otherwise try again is enabled only if a
		// continue is left, with the save one second later.
		if(nuoviCredits>=1)
		{
			int gemmeRestanti=ScoreContainer.gems_tot-(nuoviCredits*20);
			startGems=ScoreContainer.gems_tot;
			float ritardo=0.5f;
			TweenParms parmsNewCred=new TweenParms().Prop("startGems",gemmeRestanti).Delay(ritardo).Ease(EaseType.Linear).OnUpdate(OnUpdateCredits).OnComplete(OnEndCredits);
			HOTween.To(this, 0.5f, parmsNewCred);
			
			
			HOTween.To(tryAgainBtn, tempoAlpha, parmsAlpha);
		}
		else
		{
			if(n_continue>0)
			{
				tryAgainBtn.enabled=true;
				Invoke("SaveGame", 1);	
				HOTween.To(tryAgainBtn, tempoAlpha, parmsAlpha);
			}
			else
			{
				// No continues left and none earned: the continue count goes back to its starting
				// value and the level returns to 1. Extreme and infinity keep no saved level of their own.
				ObscuredPrefs.SetInt("PP_CONTINUE", GameStats.continue_begin);
				
				if(GameStats.currentGameMode==GameStats.MODE_EXTREME
					|| GameStats.currentGameMode==GameStats.MODE_INFINITY)
				{
					GameStats.currentLevel=1;
				}
				else
				if(GameStats.currentGameMode==GameStats.MODE_TURBO)
				{
					if(GameStats.currentLevel==15)
					{
						GameStats.currentLevel=14;
					}
					
					GameStats.currentLevel=1;
					
					ObscuredPrefs.SetInt("PP_W1_L_MODE_TURBO", GameStats.currentLevel);
				}
				else
				{
					if(GameStats.currentLevel==15)
					{
						GameStats.currentLevel=14;
					}
					
					GameStats.currentLevel=1;
					
					ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY", GameStats.currentLevel);
				}
				
				ObscuredPrefs.SetInt("PP_SEL_LEVEL", GameStats.currentLevel);
			}
			
			
			// In this branch the buttons are enabled and the gems saved here; after a conversion,
			// OnEndCredits does both.
			spegniBtns(false);
			
			ObscuredPrefs.SetInt("PP_MY_GEMS", ScoreContainer.gems_tot);
		}
	}
	
	private void SaveGame()
	{
		wwwGameSaver.SetActive(true);
	}
	
	void OnUpdateCredits()
	{
		// The counter turns red while gems are being spent on continues.
		l7_gemsN.text="[ff0000]"+startGems+"[-]";
	}
	
	
	void OnEndCredits()
	{
		
		// startGems now holds the remainder, which becomes the saved gem total, and the earned
		// continues are added to the held ones.
		ScoreContainer.gems_tot=startGems;
		ObscuredPrefs.SetInt("PP_MY_GEMS", ScoreContainer.gems_tot);
		n_continue+=nuoviCredits;
		l_creditsN.text=""+n_continue;
		
		Sequence credTween=new Sequence();
		credTween.Insert(0.0f, HOTween.To(crystalRossoEfx, 0.8f, new TweenParms().Prop("alpha",0).Ease(EaseType.EaseInQuint)));
		credTween.Insert(0.0f, HOTween.To(crystalRossoEfx.transform, 0.8f, new TweenParms().Prop("localPosition",new Vector3(-40,-125,0),false).Prop("localScale",new Vector3(1.5f,1.5f,0),true).Ease(EaseType.EaseInQuint)));
		credTween.Insert(0.8f, HOTween.From(l_creditsN, 0.4f, new TweenParms().Prop("alpha",0).Ease(EaseType.EaseInQuint)));
		credTween.Insert(0.8f, HOTween.From(l_creditsN.transform, 0.4f, new TweenParms().Prop("localScale",new Vector3(8f,8f,0),true)));
		// The label pop and the bottle pulse both start at 0.8 sequence time, about 0.53 s at
		// timeScale 1.5.
		credTween.InsertCallback(0.8f,OnEndSeqCred);
		
		credTween.timeScale=1.5f;
		credTween.Play();
		
		
		// Only after the conversion are try again and the buttons enabled, and the continue count
		// saved, before the game saver is activated.
		tryAgainBtn.enabled=true;
		
		spegniBtns(false);
		
		ObscuredPrefs.SetInt("PP_CONTINUE", n_continue);
		
		SaveGame();
	}
	
	void OnEndSeqCred()
	{
		// Pulses the bottle: it shrinks from 1.5x and fades from green.
		HOTween.From(boccetta.transform, 0.4f,new TweenParms().Prop("localScale",new Vector3(1.5f,1.5f,0),false));	
		HOTween.From(boccetta, 0.6f,new TweenParms().Prop("color",Color.green).Ease(EaseType.EaseOutQuint));	
	}
	
	void addShareWin()
	{
		// Awards the share reward through the same count-up and conversion path.
		showCounterGems(GameStats.gemsForSharePoint);
	}
	
	void OnTryAgainPress()
	{
		// Both colliders go off at once, so a second press cannot start another exit.
		tryAgainBtn.collider.enabled=false;
		homeBtn.collider.enabled=false;
		twFiamme.Pause();
		
		// Infinity and extreme spend no continue and restart at level 1. Other modes spend one,
		// save it at once and leave after the 0.4 s counter pop.
		if(GameStats.currentGameMode==GameStats.MODE_INFINITY
			|| GameStats.currentGameMode==GameStats.MODE_EXTREME)
		{
			ObscuredPrefs.SetInt("PP_SEL_LEVEL", 1);
			
			EsciConContinua();
		}
		else
		{
			n_continue--;
			l_creditsN.text=""+n_continue;
			
			ObscuredPrefs.SetInt("PP_CONTINUE", n_continue);
			
			TweenParms tryagain=new TweenParms().Prop("color", Color.red).Ease(EaseType.EaseInQuint).OnComplete(EsciConContinua);
			TweenParms tryagain2=new TweenParms().Prop("localScale",new Vector3(10,10,0),true);
			HOTween.From(l_creditsN, 0.4f,tryagain);
			HOTween.From(l_creditsN.transform, 0.4f,tryagain2);
		}
	}
	
	private void EsciConContinua()
	{
		// tweenIn runs twice as fast backwards, and when it rewinds to its start the game scene
		// loads.
		ctrlUscitaTryAgain();
		tweenIn.timeScale=2.0f;
		tweenIn.ApplyCallback(CallbackType.OnRewinded, OnEsciPerGiocare);
		esciScena();
	}
	
	void OnHomePress()
	{
		// Home sets OnRewinded to load the menu, so that scene loads when the intro has rewound.
		// The loading label fades in after 0.6 s.
		spegniBtns(true);
		twFiamme.Pause();
		ctrlUscitaTryAgain();
		tweenIn.timeScale=2.0f;
		tweenIn.ApplyCallback(CallbackType.OnRewinded, OnEsciPerHome);
		tweenIn.Reverse();
		
		TweenParms toGloading=new TweenParms().Prop("alpha",1).Delay(0.6f);
		HOTween.To(loading, 0.4f, toGloading);
		esciScena();
	}
	
	private void esciScena()
	{
		// Shared exit: the home button is destroyed, the ad banner and achievements are hidden and
		// the sound fades. The background then fades out and tweenIn runs backwards, which fires
		// the OnRewinded callback the caller set.
		Destroy(homeBtn.gameObject);
		
		TweenParms hidePanel=new TweenParms().Prop("alpha",0);
		HOTween.To(panelTR, 0.4f,hidePanel);
		crystalRossoEfx.alpha=0.0f;
		
		CancelInvoke("OnShowAllGems");
		
		
		if(revmob!=null)
		{
			revmob.HideBanner();
		}
		
		achivMan.HideMe();
		
		HOTween.To(endSfx, 0.6f, "volume",0);
		bgOut.Restart();
		tweenIn.PlayBackwards();
		
		HOTween.To(tryAgainBtn, tempoAlpha, "alpha",0);
		
		
	}
	
	
	
	void OnEsciPerHome()
	{
		loadScena("2MenuNGui");
	}
	
	void OnEsciPerGiocare()
	{
		loadScena("5Game_WORLD1");
	}
	
	
	private void spegniBtns(bool spegni)
	{
		// The try-again collider can turn on only while the sprite is enabled; the home collider
		// follows the flag.
		if(tryAgainBtn.enabled)
		{
			tryAgainBtn.collider.enabled=!spegni;
		}
		else
		{
			tryAgainBtn.collider.enabled=false;
		}
		homeBtn.collider.enabled=!spegni;
	}
	
	
	
	private void ctrlUscitaTryAgain()
	{
		if(nuoviCredits>=1)
		{
			HOTween.To(tryAgainBtn, 0.18f, new TweenParms().Prop("alpha",0).Ease(EaseType.EaseOutSine));
		}
	}
	
	/// <summary>
	/// Activated by SaveGame once the continues are settled.
	/// </summary>
	public GameObject wwwGameSaver;
	
	void loadScena(string quale)
	{
		// All tweens are killed before the load, so none goes on targeting objects of this scene.
		HOTween.Kill();
		Application.LoadLevel(quale);
	}
	
	private void showBanners()
	{
		// Each call alternates the ad network by flipping showRevmob, which also decides whether
		// the next Awake starts RevMob. When RevMob's turn comes with no session, nothing shows,
		// but the flag still flips.
		if(BannerUtils.showRevmob)
		{
			if(revmob!=null)
			{
				revmob.ShowFullscreen();
			}
		}
		else
		{
			AdBuddizBinding.ShowAd();
		}
		
		BannerUtils.showRevmob=!BannerUtils.showRevmob;
	}
	
	/// <summary>
	/// Called when an ad is received.
	/// </summary>
	public void AdDidReceive (string revMobAdType)
	{
		Debug.Log ("Ad did receive.");
	}
	
	/// <summary>
	/// Called when an ad fails to be fetched.
	/// </summary>
	public void AdDidFail (string revMobAdType)
	{
		Debug.Log ("Ad did fail.");
	}
	
	/// <summary>
	/// Called when an ad is shown.
	/// </summary>
	public void AdDisplayed (string revMobAdType)
	{
		Debug.Log ("Ad displayed.");
	}
	
	/// <summary>
	/// Called when an ad is clicked by the user.
	/// </summary>
	public void UserClickedInTheAd (string revMobAdType)
	{
		Debug.Log ("Ad clicked.");
	}
	
	/// <summary>
	/// Called when an ad is closed by user.
	/// </summary>
	public void UserClosedTheAd (string revMobAdType)
	{
		Debug.Log ("Ad closed.");
	}
	
	/// <summary>
	/// Both install callbacks do nothing; IRevMobListener requires them.
	/// </summary>
	public void InstallDidReceive (string revMobAdType)
	{
	}
	
	public void InstallDidFail (string revMobAdType)
	{
	}

}
