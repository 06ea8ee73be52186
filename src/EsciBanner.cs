/*
 * Shows a full-screen AdBuddiz ad on Start unless BannerUtils.adFree is set, in which case it
 * quits at once; otherwise the app quits when the ad fails to show or is hidden.
 */
using UnityEngine;

public class EsciBanner : MonoBehaviour {

	public EsciBanner(){
		
	}
		
	void Awake () {
	
	}

	void Start () {
		if(!BannerUtils.adFree){
			AdBuddizBinding.ShowAd();
		} else {
			GameQuit();
		}
	}
	
	
	private void GameQuit() {
		Application.Quit();
	}
	
	/// <summary>
	/// OnEnable runs before Start, so the handlers are in place before ShowAd; OnDisable removes
	/// them from the static events.
	/// </summary>
	void OnEnable() {
		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didShowAd += DidShowAd;
		AdBuddizManager.didClick += DidClick;
		AdBuddizManager.didHideAd += DidHideAd;
	}

	void OnDisable() {
		AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
		AdBuddizManager.didShowAd -= DidShowAd;
		AdBuddizManager.didClick -= DidClick;
		AdBuddizManager.didHideAd -= DidHideAd;
	}

	void DidFailToShowAd(string AdBuddizError) {
		GameQuit();
	}

	void DidShowAd() {
	}

	void DidClick() {
	}

	void DidHideAd() {
		GameQuit();
	}

}
