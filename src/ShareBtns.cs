/*
 * Share buttons that award 200 gems once per network. Pressing a button sets a pending flag and
 * opens the share page. When the app regains focus, the first pending flag found (Google+, then
 * Twitter, then Facebook) is cleared. If that network's saved flag was still 0, the flag is saved
 * as 1, the popup is placed under that button and the gems are added. Saved flags switch the
 * labels to SHARE at start and on resume.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using AdmobAdLib;
using Holoville.HOTween;

public class ShareBtns : MonoBehaviour {

	public UILabel labelFb;
	public UILabel labelGPlus;
	public UILabel labelTwitter;

	public GameObject gameStats;
	public UISprite gemmaWin;

	bool onShareFbPressed;
	bool onShareGPlusPressed;
	bool onShareTwitterPressed;

	/// <summary>
	/// Horizontal start of the reward popup. It is set for each network before addPriceGems, so
	/// showWin starts the popup under the matching button.
	/// </summary>
	float socialX = -180f;

	void Start () {
		gemmaWin.alpha = 0;
		if(ObscuredPrefs.GetInt("PP_SHARE_FB")==1){
			labelFb.text = "SHARE";
		}
		if(ObscuredPrefs.GetInt("PP_SHARE_GPLUS")==1){
			labelGPlus.text = "SHARE";
		}
		if(ObscuredPrefs.GetInt("PP_SHARE_TW")==1){
			labelTwitter.text = "SHARE";
		}
		gemmaWin.alpha = 0;
	}

	public void OnShareFb(){
		onShareFbPressed = true;
		ShareScript.ShareFb("http://www.game.example/");
	}
	public void OnShareGPlus(){
		onShareGPlusPressed = true;
		ShareScript.ShareGPlus("http://www.game.example/");
	}
	public void OnShareTwitter(){
		onShareTwitterPressed = true;
		ShareScript.Share("DOWNLOAD NOW COLOSSUS ESCAPE! iOS & ANDROID - Run, flee, break, cut, jump and swing like never before @GameAccount", "http://pic.twitter.com/example", "@GameAccount", "en");
	}

	void addPriceGems(){
		showWin();
		// The saved total is reloaded before adding, so the stored value is the base and the
		// in-memory total is overwritten.
		ScoreContainer.gems_tot = ObscuredPrefs.GetInt("PP_MY_GEMS");
		ScoreContainer.gems_tot += 200;
		ScoreContainer.totNumGemsTaken+=200;
		ObscuredPrefs.SetInt("PP_MY_GEMS", ScoreContainer.gems_tot);

		// Asks the stats object to refresh from the updated totals.
		gameStats.SendMessage("updateGameStats");
	}

	void OnApplicationPause(bool paused) {
		if (!paused) {
			if(ObscuredPrefs.GetInt("PP_SHARE_FB")==1){
				labelFb.text = "SHARE";
			}
			if(ObscuredPrefs.GetInt("PP_SHARE_GPLUS")==1){
				labelGPlus.text = "SHARE";
			}
			if(ObscuredPrefs.GetInt("PP_SHARE_TW")==1){
				labelTwitter.text = "SHARE";
			}
		}
	}
	void showWin(){
		// Stops tweens on the sprite before its alpha and position are reset.
		HOTween.Kill(gemmaWin);
		gemmaWin.alpha = 0;
		gemmaWin.transform.localPosition = new Vector3(socialX, -350f, 0f);

		// Fades in over 0.3 s, then from 0.4 s moves up by a relative (0,120,0) over 0.3 s. From
		// 0.5 s it fades out over 0.2 s, overlapping the rise.
		Sequence seq = new Sequence();
		seq.Insert(0f, HOTween.To(gemmaWin, 0.3f , new TweenParms().Prop("alpha", 1f)));
		seq.Insert(0.4f, HOTween.To(gemmaWin.transform, 0.3f , new TweenParms().Prop("localPosition", new Vector3(0f, 120f, 0f), true)));
		seq.Insert(0.5f, HOTween.To(gemmaWin, 0.2f , new TweenParms().Prop("alpha", 0)));
		seq.Play ();
	}

	void OnApplicationFocus( bool focusStatus )
	{
		if(focusStatus){
			// Only one pending share is handled per focus gain; the others stay pending until the
			// next focus event.
			if(onShareGPlusPressed){
				onShareGPlusPressed = false;
				if(ObscuredPrefs.GetInt("PP_SHARE_GPLUS")==0){
					ObscuredPrefs.SetInt("PP_SHARE_GPLUS", 1);
					socialX = 46f;
					addPriceGems();
				}

			}
			else if(onShareTwitterPressed){
				onShareTwitterPressed = false;
				if(ObscuredPrefs.GetInt("PP_SHARE_TW")==0){
					ObscuredPrefs.SetInt("PP_SHARE_TW", 1);
					socialX = 270f;
					addPriceGems();
				}
			}
			else if(onShareFbPressed){
				onShareFbPressed = false;
				if(ObscuredPrefs.GetInt("PP_SHARE_FB")==0){
					ObscuredPrefs.SetInt("PP_SHARE_FB", 1);
					socialX = -180f;
					addPriceGems();
				}
			}
		}
	}
}
