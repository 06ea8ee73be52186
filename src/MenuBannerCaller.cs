/*
 * Hides the loading indicators on wake, then asks for a bottom-centred smart banner unless the
 * game is ad free. ShowAd leaves for the loading scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class MenuBannerCaller : MonoBehaviour {
	public UILabel labelLoading;
	public UISprite skullLoading;
	private bool bannerFreezed = true;

	void Awake () {
		labelLoading.alpha = 0;
		skullLoading.alpha = 0;
	}

	void Start () {
		
		if(!BannerUtils.adFree) {
			AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER,AdmobAd.AdLayout.BOTTOM_CENTER,true);
		}

		
	}

	void ShowAd() {
		GoToLoadingPage();

	}
	
	void GoToLoadingPage() {
		// Stops tweens on the skull sprite before the scene that holds it is unloaded.
		if(skullLoading)
			HOTween.Kill(skullLoading);
		
		Application.LoadLevel("4LoadingToGame");
	}
}
