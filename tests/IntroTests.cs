// J1, the intro: the title sequence plays to tap-to-play, a tap loads the menu.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void IntroPlaysToTapToPlayAndATapLoadsTheMenu()
	{
		Play.Launch();
		// Launch starts from an empty prefs file, so the version, store and ad-free values are
		// written by the intro itself.
		Assert.Equal("1.0.12", ObscuredPrefs.GetString("PP_VERSION"));
		Assert.Equal("GooglePlay", ObscuredPrefs.GetString("PP_CURRENT_STORE"));
		Assert.Equal(0, ObscuredPrefs.GetInt("PP_AD_FREE"));
		GameObject tap = GameObject.Find("UIRoot/GameIntro/pressToPlay");
		Play.Do("wait 3");
		// The tap target's collider stays off through the first seconds of the title sequence and
		// is on by 9 s, so an early tap cannot skip ahead.
		Assert.False(tap.collider.enabled);
		Play.Do("wait 6");
		Assert.True(tap.collider.enabled);
		Play.Do("send UIRoot/GameIntro/pressToPlay OnClick", "wait 5");
		Assert.Equal("2MenuNGui", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyOnTheIntroQuits()
	{
		Play.Launch();
		// Unity reports the device's back key as Escape.
		Play.Do("wait 1", "key Escape", "wait 0.1");
		Assert.True(Engine.QuitRequested);
	}
}
