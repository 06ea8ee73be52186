// J14, sharing: the Facebook post from the game-over screen, then the menu's share pages, each paying gems.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ShareTests
{
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void ThePostAndEachSharePagePayTheirGemsOnce()
	{
		Play.Level(1, prefs: () => ObscuredPrefs.SetInt("PP_MY_GEMS", 10));
		Play.Do("wait 3", "hit Hero DeadZone", "wait 15", "send UIRoot/UIGameOver/shareBtn OnClick", "wait 1");
		Assert.Equal(Vector3.zero, GameObject.Find("UIRoot/UIGameOver/panelPost").transform.localPosition);
		// no session yet: the post is cancelled, the sign-in opens one and the post goes through
		Play.Do("send UIRoot/UIGameOver/panelPost/postBtn OnClick");
		Assert.Equal("THANK YOU!", Text("UIRoot/UIGameOver/panelPost/scudo/labelScudo"));
		Play.Do("wait 8");
		Assert.Equal("15", Text("UIRoot/UIGameOver/l7_gemsN"));
		Assert.Equal(15, ObscuredPrefs.GetInt("PP_MY_GEMS"));

		// the menu's share pages open outside the game and pay when the player comes back
		Play.Do("send UIRoot/UIGameOver/homeBtn OnClick", "wait 6", "send UIMenu/pageMenu/share/btnGPlus OnClick", "wait 1",
			"tap 640 360", "send UIMenu/pageMenu/share/btnGPlus OnClick", "tap 640 360", "wait 1");
		Assert.Equal(215, ObscuredPrefs.GetInt("PP_MY_GEMS"));
		Assert.Equal("SHARE", Text("UIMenu/pageMenu/share/btnGPlus/labelGPlus"));
		Assert.Equal("+200 GEMS", Text("UIMenu/pageMenu/share/btnFb/labelFb"));
		Assert.Contains("\n200\n", Text("UIMenu/pageSt_stats/gameStats"));
		Assert.All(Engine.Errors, e => Assert.Equal("SendMessage sendScore has no receiver!", e));
	}
}
