/*
 * Starts a RevMob session when the object wakes and, when OnAd runs on an Android or iPhone
 * player, shows a popup ad from that session. The RevMob listener callbacks only write ad events
 * to the console.
 */
using UnityEngine;

public class GamePauseAd : MonoBehaviour, IRevMobListener {
	private RevMob revmob;
	
	public GamePauseAd () {
		
	}
	
	// Use this for early initialization
	void Awake () {
		// The session is created in Awake so that revmob is set before OnAd can use it.
		revmob = RevMob.Start (BannerUtils.REVMOB_APP_IDS, "UIAd");
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnAd() {
	// Android/iPhone
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) {
			revmob.ShowPopup();
		}
	}


	public void AdDidReceive (string revMobAdType) {
		Debug.Log ("Ad did receive.");	
	}
	
	public void AdDidFail (string revMobAdType) {
		Debug.Log ("Ad did fail.");
	}
	
	public void AdDisplayed (string revMobAdType) {
		Debug.Log ("Ad displayed.");
	}
	
	public void UserClickedInTheAd (string revMobAdType) {
		Debug.Log ("Ad clicked.");
	}
	
	public void UserClosedTheAd (string revMobAdType) {
		Debug.Log ("Ad closed.");
	}

	/// <summary>
	/// Install events are accepted but ignored.
	/// </summary>
	public void InstallDidReceive (string revMobAdType) {
	}
	
	public void InstallDidFail (string revMobAdType) {
	}
}
