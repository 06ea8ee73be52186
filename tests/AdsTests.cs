// J15, ads and store: ads are asked of the ad networks only when the game is not ad-free, and the
// store answers unpaid.
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static string LaunchToMenu(bool adFree)
	{
		Play.Launch("1GameIntro", () => { if (adFree) ObscuredPrefs.SetInt("PP_AD_FREE", 1); });
		var log = new StringWriter();
		Debug.Out = log;
		Play.Do("wait 9", "send UIRoot/GameIntro/pressToPlay OnClick", "wait 5", "send UIMenu/pageMenu/storeBtn OnClick", "wait 1");
		Assert.Equal("2MenuNGui", Application.loadedLevelName);
		return log.ToString();
	}

	[Fact]
	public void AdsAreAskedForOnlyWhenNotAdFreeAndTheStoreAnswersUnpaid()
	{
		string withAds = LaunchToMenu(false);
		Assert.Contains("AdBuddiz: caching ads", withAds);
		Assert.Contains("Admob: banner SMART_BANNER requested", withAds);
		Assert.Contains("Store: billing unavailable, nothing bought", withAds);
		Assert.Equal(0, ObscuredPrefs.GetInt("PP_AD_FREE"));

		string adFree = LaunchToMenu(true);
		Assert.DoesNotContain("AdBuddiz", adFree);
		Assert.DoesNotContain("Admob: banner", adFree);
	}
}
