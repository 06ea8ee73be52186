/*
 * Drives a score-sharing popup: OnPressShare slides the post panel in, OnConfirmPost shows a
 * shield and posts to Facebook, and results return through callbacks subscribed in Start. A
 * failure shows an error for two seconds, and a cancel asks for authorization, whose callback
 * retries the post. On success the handlers unsubscribe and user info is requested. The panel
 * leaves after three seconds, then a win effect plays and sendScore is sent to gObjSave.
 */
using UnityEngine;
using UniShare;
using System.Collections.Generic;
using Json = UniShare.Json.JsonReader;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UniShareSample : MonoBehaviour
{
	
	public UIPanel panelPost;
	public UILabel labelPost;
	public UISprite scudo;
	public UILabel labelScudo;
	public UIButton shareBtn;
	public UISprite shareWin;
	public GameObject gover_gobj;
	public GameObject  gObjSave;
	
	private string template;
	
	private string url = "http://www.game-download.example/download/";
	private string imgUrl = "http://www.game-download.example/download/img/icon.png";
		
	private int currLvl = 1;

	
	public UniShareSample ()
	{
		
	}
	
	void Start()
	{
		
		// halfScreenH_px is cached once; hidden panel positions use six times it, which is three
		// screen heights up (800 px gives y 2400).
		if (GameStats.halfScreenH_px == 0) {
			GameStats.halfScreenH_px = Screen.height *  0.5f;
		}
		
		shareWin.alpha = 0;
		
		panelPost.transform.localPosition = new Vector3(0f, GameStats.halfScreenH_px*6, 0f);
		
		currLvl = GameStats.currentLevelShare;
		
		template = "I escaped for "+((int)ScoreContainer.km)+" ogre-feet making "+ScoreContainer.score+" points and reaching level "+currLvl+"!";
		
		Facebook.instance.OnCallBack += onUpdateReturn;
		Facebook.instance.OnOauthCallBack += onAutorization;
		
		// Both onUpdateReturn and onGetUserInfo listen on OnCallBack, so each response reaches
		// both; onGetUserInfo acts only on a successful METHOD_ME response.
		Facebook.instance.OnCallBack += onGetUserInfo;
		
	}
	
	
	
	public void OnPressShare()
	{
		
		currLvl = GameStats.currentLevelShare;
	
		// currLvl set here is reused by shareNewState, so the posted text matches the label; the
		// 7GameWin scene forces level 14.
		if (Application.loadedLevelName == "7GameWin"){
			currLvl = 14;
		}
		
		labelPost.text = "[000000]I escaped for [ff0000]"+ ((int)ScoreContainer.km)+ "[-] ogre-feet \n making [ff0000]"+ScoreContainer.score+ "[-] points \n and reaching [ff0000]level " + currLvl
									+ "[-] ![-]";
		
		HOTween.To(panelPost.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero));
		
		
		
	}
	
	
	
	
	
	public void OnConfirmPost()
	{
		NGUITools.SetActive(scudo.gameObject, true);
		
		shareNewState();
		
	}
	
	
	
	
	public void OnPressClose()
	{
		HOTween.To(panelPost.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, GameStats.halfScreenH_px*6, 0f)));
	}
	
	private void shareNewState(){
		
		// Cancelling a pending error hide keeps the shield up during a retry started within the
		// two-second error window.
		CancelInvoke("onEndErrMess");
		
		labelScudo.text = "PLEASE WAIT";
			
		template = "I escaped for "+((int)ScoreContainer.km)+" ogre-feet making "+ScoreContainer.score+" points and reaching level "+currLvl+"!";
		
		var message = template;
		string title = "COLOSSUS ESCAPE";
		string description = "Ogre Looser, you can't beat me!";
			
			
		string caption = "Download FREE COLOSSUS ESCAPE now for iOS and ANDROID and show what YOU can do!";
		
		Facebook.instance.ShareWithImage(message, title, url, description, caption, imgUrl);
	}
	
	
	public void onAutorization(PlatformType tipo, bool stato)
	{
		
		string tmp = "LOGIN!!! >>>"+ tipo + " " + stato;
		
		if(stato)
		{
			shareNewState();
		}
		else
		{
			
			shareNotDone("AUTHORIZATION IS NEEDED FOR SHARING.\n PLEASE LOGIN.");
		}

		
	}
	
	
	public void onUpdateReturn(ResponseResult res)
	{
		if(res.returnType == ReturnType.Failure)
		{
			
			shareNotDone("PLEASE TRY AGAIN.\n" + res.description);
			
		}
		else if(res.returnType == ReturnType.Cancel)
		{
		
			// A cancelled post requests authorization; onAutorization then retries the share on
			// success or shows the login message.
			Facebook.instance.Authorize();

		}
		else if (res.returnType == ReturnType.Success)	
		{
			
			
			// Unsubscribing before GetUserInfo leaves only onGetUserInfo to receive its response,
			// so it cannot be taken as another share result.
			Facebook.instance.OnCallBack -= onUpdateReturn;
			Facebook.instance.OnOauthCallBack -= onAutorization;
			
			Facebook.instance.GetUserInfo();
				
			shareBtn.isEnabled = false;
			
			labelScudo.text = "THANK YOU!";
			
			// The panel shows THANK YOU for three seconds, then slides off-screen over 0.3 s and
			// OnHideScudo runs.
			HOTween.To(panelPost.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, GameStats.halfScreenH_px*6, 0f)).Delay(3.0f).OnComplete(OnHideScudo));
			
		}
		else{
			
			print("_SHARE ERR");
			
			shareNotDone("PLEASE TRY AGAIN.\n" + res.description);
			
		}
	}
	
	
	
	private void shareNotDone(string mess){
		
		labelScudo.text = mess;
				
		// The shield stays visible with the message for two seconds before onEndErrMess hides it.
		Invoke("onEndErrMess", 2);
		
	}
	
	private void onEndErrMess(){
		
		NGUITools.SetActive(scudo.gameObject, false);
		
	}
	
	
	public void onGetUserInfo(ResponseResult res)
	{
		if (res.returnType == ReturnType.Success && res.commandType == Facebook.instance.METHOD_ME)
		{
			// Only id, first_name and last_name are copied into GameStats; other keys are ignored.
			var dict = Json.Deserialize<Dictionary<string, object>>(res.description);
			
			foreach (KeyValuePair<string, object> d in dict)
			{
				string strLog = string.Format("{0}:{1}", d.Key.ToString(), d.Value.ToString());
				
				if (d.Key.ToString() == "id"){
					GameStats.uid = d.Value.ToString();
				}
				else if (d.Key.ToString() == "last_name"){
					GameStats.last_name = d.Value.ToString();
				}
				
				else if (d.Key.ToString() == "first_name"){
					GameStats.first_name = d.Value.ToString();
				}
				
			}
		}
	}

	
	
	private void OnHideScudo(){
		
		CancelInvoke("onEndErrMess");
		
		showWin();
		
		NGUITools.SetActive(scudo.gameObject, false);
		
		labelScudo.text = "PLEASE WAIT";

		
		
		// save score server
		
		if (gObjSave){
			gObjSave.SendMessage("sendScore");
			
		}
		
	}
	
	
	private void showWin(){
		HOTween.Kill(shareWin);
		shareWin.alpha = 0;
		
		
		// Timeline: fade in at 1 s, rise 120 units relative to the current position from 1.4 s,
		// fade out from 1.5 s to 2.0 s, then OnEndWinEfx runs.
		Sequence s = new Sequence(new SequenceParms().OnComplete(OnEndWinEfx));
			
		s.Insert(1, HOTween.To(shareWin, 0.3f, new TweenParms().Prop("alpha", 1f)));
		s.Insert(1.4f, HOTween.To(shareWin.transform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(0f, 120, 0f), true)));
		
		s.Insert(1.5f, HOTween.To(shareWin, 0.5f, new TweenParms().Prop("alpha",0)));
		
		s.Play();
		
	}
	
	private void OnEndWinEfx(){
		
		gover_gobj.SendMessage("addShareWin");
	}
	
}
