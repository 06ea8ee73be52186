// J2-J6, the menu: its pages, the stats, starting a game, the options and quitting through the exit ad.
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// A menu page with local x of 0 is the one shown, while the other pages sit off to the side.
	/// </summary>
	static float X(string path) { return GameObject.Find(path).transform.localPosition.x; }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so W and Text throw rather than return
	/// null.
	/// </summary>
	static T W<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static string Text(string path) { return W<UILabel>(path).text; }

	[Fact]
	public void HelpOptionsAndCreditsOpenAndGoBack()
	{
		Play.Launch("2MenuNGui");
		// Launch sets Debug.Out to a null writer, so the log has to be captured after the launch.
		var log = new StringWriter();
		Debug.Out = log;
		Play.Do("wait 1");
		// The menu writes 5 starting credits into an empty save.
		Assert.Equal(5, ObscuredPrefs.GetInt("PP_CONTINUE"));
		// turbo is locked until the story is finished: its button can't be pressed
		Assert.StartsWith("error:", Play.Do("send UIMenu/pageMenu/btn_turbo OnClick", "wait 1"));
		// While turbo is locked, the first hero page stays off its shown y position.
		Assert.NotEqual(0, GameObject.Find("UIMenu/pageChara01").transform.localPosition.y);
		Play.Do("send UIMenu/pageMenu/btnHelp OnClick", "send UIMenu/pageGameModes/tab3 OnClick", "wait 1");
		Assert.Equal(0, X("UIMenu/pageGameModes"));
		Assert.StartsWith("TURBO MODE", Text("UIMenu/pageGameModes/gmode_testo"));
		Play.Do("send UIMenu/pageGameModes/btnHowTo OnClick", "wait 1");
		// Seven presses of the right arrow move from help[0] to help[7], the last sentence, at
		// which point the right arrow is removed; one press on the left arrow steps back to
		// help[6].
		for (int i = 0; i < 7; i++) Play.Do("send UIMenu/frecciaDx OnClick", "wait 0.3");
		string[] help = Object.FindObjectOfType<MenuManager>().frasiHelp;
		Assert.Equal(help[7], Text("UIMenu/pageHelp/labelHowTo"));
		Assert.Null(GameObject.Find("UIMenu/frecciaDx"));
		Play.Do("send UIMenu/frecciaSin OnClick", "wait 0.3");
		Assert.Equal(help[6], Text("UIMenu/pageHelp/labelHowTo"));
		Play.Do("send UIMenu/btnBack OnClick", "wait 1", "send UIMenu/btnMenu OnClick", "wait 1", "send UIMenu/pageMenu/btnOptions OnClick", "wait 1");
		Assert.Equal(0, X("UIMenu/pageOptions"));
		// The credits button logs an OpenURL call; after that the menu is shown again and the
		// credits page is off to the side.
		Play.Do("send UIMenu/btnMenu OnClick", "wait 1", "send UIMenu/pageMenu/btnCredits OnClick", "wait 1",
			"send UIMenu/pageCredits/btnSolvilor OnClick", "send UIMenu/btnMenu OnClick", "wait 1", "send UIMenu/pageMenu/storeBtn OnClick");
		Assert.Contains("OpenURL http://www.studio.example", log.ToString());
		Assert.Equal(0, X("UIMenu/pageMenu"));
		Assert.NotEqual(0, X("UIMenu/pageCredits"));
		// Billing is unavailable here, so pressing the store button leaves PP_AD_FREE at 0.
		Assert.Contains("Store: billing unavailable", log.ToString());
		Assert.Equal(0, ObscuredPrefs.GetInt("PP_AD_FREE"));
		// Engine.Errors collects errors logged during the run, so an empty list means no press
		// raised one.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsPagesShowSavedRecordsTotalsAndAwards()
	{
		Play.Launch("2MenuNGui", () =>
		{
			// 3725 seconds is 1 h, 2 min and 5 s, which the stats page shows as 01:02:05; the
			// kills total is the sixth line.
			ObscuredPrefs.SetInt("PP_TOT_SECS", 3725);
			ObscuredPrefs.SetInt("PP_HIGHSCORE_STORY", 1200);
			ObscuredPrefs.SetInt("PP_TOT_KILLS", 150);
			ObscuredPrefs.SetInt("AC_TOT_KILLS_L1", 1);
		});
		Play.Do("wait 1", "send UIMenu/pageMenu/btnScores OnClick", "wait 1");
		Assert.Equal("MY BEST", Text("UIMenu/labelStats"));
		Assert.StartsWith("1200 PT\n", Text("UIMenu/pageSt_MyBest/myBest"));
		Play.Do("send UIMenu/frecciaDx OnClick", "wait 1");
		Assert.Equal("GAME STATS", Text("UIMenu/labelStats"));
		Assert.Equal(0, X("UIMenu/pageSt_stats"));
		Assert.StartsWith("01:02:05\n0\n0\n0\n0\n150\n", Text("UIMenu/pageSt_stats/gameStats"));
		Play.Do("send UIMenu/frecciaDx OnClick", "wait 1");
		Assert.Equal("ACHIEVEMENTS", Text("UIMenu/labelStats"));
		Assert.StartsWith("[000000]MONSTERS KILLER[-] [491f7c]- 10 Gems[-]\n[ff0000]KILL 100", Text("UIMenu/pageSt_achiv/gameAchivements"));
		Play.Do("send UIMenu/btnMenu OnClick", "wait 1");
		Assert.Equal(0, X("UIMenu/pageMenu"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StoryHeroMapAndLevelSpendACreditAndLoadTheGame()
	{
		Play.Launch("2MenuNGui", () =>
		{
			// 4 credits, story progress at level 3 and the story marked as ended, which unlocks
			// turbo.
			ObscuredPrefs.SetInt("PP_CONTINUE", 4);
			ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY", 3);
			ObscuredPrefs.SetInt("PP_W1_STORY_END", 1);
		});
		var log = new StringWriter();
		Debug.Out = log;
		Play.Do("wait 1");
		// Loading the menu requests a banner, and the request shows in the captured log.
		Assert.Contains("Admob: banner SMART_BANNER requested", log.ToString());
		// With the story ended, pressing turbo prints no error and brings up the first hero page,
		// while extreme stays disabled.
		Assert.Equal("", Play.Do("send UIMenu/pageMenu/btn_turbo OnClick", "wait 1"));
		Assert.Equal(0, GameObject.Find("UIMenu/pageChara01").transform.localPosition.y);
		Assert.False(W<UISprite>("UIMenu/pageMenu/btn_extreme").collider.enabled);
		Play.Do("send UIMenu/btnMenu OnClick", "wait 1", "send UIMenu/pageMenu/mode_story OnClick", "wait 1", "send UIMenu/frecciaDx OnClick", "wait 1",
			"send UIMenu/pageChara02/hero OnClick", "wait 1", "send UIMenu/btnBack OnClick", "wait 1");
		// back from the map on the second hero's page: only the arrow back to the first is there
		Assert.Null(GameObject.Find("UIMenu/frecciaDx"));
		Play.Do("send UIMenu/frecciaSin OnClick", "wait 1");
		Assert.Equal(0, X("UIMenu/pageChara01"));
		Play.Do("send UIMenu/pageChara01/hero OnClick", "wait 1", "send UIMenu/pageMappa/chapter1 OnClick", "wait 1");
		// The level page shows the saved progress (level 3 here) through its tower colours and
		// skull sprite names.
		Assert.Equal(Color.white, W<UISprite>("UIMenu/pageLevel01/l01_torre1").color);
		Assert.Equal("miniSkullBlack", W<UISprite>("UIMenu/pageLevel01/l01_skull2").spriteName);
		Assert.Equal(Color.black, W<UISprite>("UIMenu/pageLevel01/l01_torre2").color);
		Play.Do("send UIMenu/pageLevel01/btnStart OnClick", "wait 4");
		// Starting a level spends one credit (4 to 3), selects the saved level and passes through
		// the loading scene with its tips before the game scene.
		Assert.Equal(3, ObscuredPrefs.GetInt("PP_CONTINUE"));
		Assert.Equal(3, ObscuredPrefs.GetInt("PP_SEL_LEVEL"));
		Assert.Equal("4LoadingToGame", Application.loadedLevelName);
		Assert.StartsWith("[ff0000]GAME TIPS[-]\n", Text("LoadingGame/labelTips"));
		Play.Do("wait 6");
		Assert.Equal("5Game_WORLD1", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsChangeAndAreSaved()
	{
		Play.Launch("2MenuNGui");
		// set_value drives the slider as a drag would; each check is toggled once from its
		// default.
		Play.Do("wait 1", "send UIMenu/pageMenu/btnOptions OnClick", "wait 1",
			"send UIMenu/pageOptions/volume set_value 0.3", "send UIMenu/pageOptions/checkShowTutorial OnClick",
			"send UIMenu/pageOptions/checkVibration OnClick", "send UIMenu/pageOptions/checkSin OnClick");
		Assert.Equal(0.3f, ObscuredPrefs.GetFloat("PP_VOLUME"));
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_HIDE_TUTORIAL"));
		Assert.False(ControllerSingleton.Instance.vibrazione);
		// Toggling checkSin saves -150 as PP_ALTAR_GAP and hides checkCentro's check mark.
		Assert.Equal(-150, ObscuredPrefs.GetInt("PP_ALTAR_GAP"));
		Assert.Equal(0, W<UIToggle>("UIMenu/pageOptions/checkCentro").activeSprite.alpha);
		// On the options page, Escape goes back to the main menu page.
		Play.Do("key Escape", "wait 1");
		Assert.Equal(0, X("UIMenu/pageMenu"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackKeyOnTheStartPageAsksAndYesQuitsThroughTheExitScene()
	{
		Play.Launch("2MenuNGui");
		Play.Do("wait 1", "key Escape", "wait 1");
		// Escape slides the quit panel to y 0; No slides it away without asking to quit, while Yes
		// loads the exit scene and requests the quit.
		Assert.Equal(0, GameObject.Find("UIMenu/panelQuit").transform.localPosition.y);
		Play.Do("send UIMenu/panelQuit/btnNo OnClick", "wait 1");
		Assert.NotEqual(0, GameObject.Find("UIMenu/panelQuit").transform.localPosition.y);
		Assert.False(Engine.QuitRequested);
		Play.Do("key Escape", "wait 1", "send UIMenu/panelQuit/btnYes OnClick", "wait 2");
		Assert.Equal("0EsciConAd", Application.loadedLevelName);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}
}
