// Stand-ins for the ad plug-ins (Admob, AdBuddiz, RevMob). There is no ad server: loading and
// showing are logged, and an interstitial reports, through the same callbacks the game listens
// to, that it could not be shown, so the game goes on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdmobAdLib { class NamespaceMarker { } }

public class AdmobAd
{
	public enum BannerAdType { Banner, SMART_BANNER }
	public enum AdLayout { None, TOP_CENTER, BOTTOM_CENTER }

	static AdmobAd instance;

	public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }

	public void LoadBannerAd(BannerAdType type, AdLayout layout, bool visibleAtStart = false)
	{
		Debug.Log("Admob: banner " + type + " requested at " + layout + " (no ad server)");
	}
	public void ShowBannerAd() { Debug.Log("Admob: show banner"); }
	public void HideBannerAd() { Debug.Log("Admob: hide banner"); }
}

public static class AdBuddizBinding
{
	public enum ABLogLevel { Info, Error, Silent }

	public static void SetLogLevel(ABLogLevel level) { }
	public static void SetAndroidPublisherKey(string key) { Debug.Log("AdBuddiz: publisher key set"); }
	public static void CacheAds() { Debug.Log("AdBuddiz: caching ads (no ad server)"); }

	/// <summary>With no ad server, the ad fails to show and the listeners are told so.</summary>
	public static void ShowAd()
	{
		Debug.Log("AdBuddiz: show ad failed, no ad available");
		AdBuddizManager.FailToShow("NO_MORE_AVAILABLE_ADS");
	}
}

public static class AdBuddizManager
{
	public static event Action<string> didFailToShowAd;
	public static event Action didShowAd;
	public static event Action didClick;
	public static event Action didHideAd;

	static AdBuddizManager() { Engine.StaticResets.Add(() => { didFailToShowAd = null; didShowAd = null; didClick = null; didHideAd = null; }); }

	internal static void FailToShow(string error) { if (didFailToShowAd != null) didFailToShowAd(error); }
}

/// <summary>The game's own copy of this listener is declared for iOS builds only; other builds take this one.</summary>
public interface IRevMobListener
{
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string message);
	void InstallDidFail(string message);
}

/// <summary>Answers on the object named at Start, as the plug-in's native side does.</summary>
public class RevMob
{
	readonly string listenerName;

	RevMob(string listenerName) { this.listenerName = listenerName; }

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		Debug.Log("RevMob: session started (no ad server)");
		return new RevMob(gameObjectName);
	}

	public void SetTimeoutInSeconds(int seconds) { }
	public void ShowFullscreen() { Fail("Fullscreen"); }
	public void ShowPopup() { Fail("Popup"); }
	public void HideBanner() { }

	void Fail(string adType)
	{
		Debug.Log("RevMob: " + adType + " could not be fetched");
		GameObject listener = GameObject.Find(listenerName);
		if (listener) listener.SendMessage("AdDidFail", adType, SendMessageOptions.DontRequireReceiver);
	}
}
