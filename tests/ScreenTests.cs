// J18, screen fitting and scenery: the level's background sized and scrolled, and the fitting
// components placed on objects as scripts in a scene.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void BackgroundScrollsAndPlacedComponentsFitFadeJumpAndKeepAlive()
	{
		Play.Level(2);
		Play.Do("wait 4");
		// After 4 s of level 2 the ground sprite is stretched to 32 across and moves left by more
		// than a unit each second.
		Transform ground = GameObject.Find("Bgs/terra1").transform;
		float x = ground.position.x;
		Assert.Equal(32f, ground.localScale.x, 3);
		Play.Do("wait 1");
		Assert.True(ground.position.x < x - 1);

		Screen.width = 720; Screen.height = 1280; // the device held upright
		// These components are added at run time to objects already in the level, and half a
		// second lets them apply.
		Play.Do("add UIRoot UIRootAdjustment", "add UIRoot RatioFixAL", "add UIRoot/UIManager/gr_combo FadePanel",
			"add SpawnPoint Controller2D", "add Paths DontKillMe", "add Hero/ombra GotToTextureUV", "wait 0.5");
		Assert.Equal(1280, GameObject.Find("UIRoot").GetComponent<UIRoot>().manualHeight);
		Assert.Equal(0.3164f, Camera.main.rect.height, 3);
		Assert.InRange(GameObject.Find("UIRoot/UIManager/gr_combo/combo_num").GetComponent<UILabel>().alpha, 0.3f, 0.7f);
		Material sheet = GameObject.Find("Hero/ombra").renderer.material;
		// A texture scale of 0.25 on each axis shows one cell of a 4 × 4 sheet, and the offset
		// picks which cell.
		Assert.Equal(new Vector2(0.25f, 0.25f), sheet.mainTextureScale);
		Assert.Equal(new Vector2(0.5f, 0.75f), sheet.mainTextureOffset);
		Transform body = GameObject.Find("SpawnPoint").transform;
		float y = body.position.y;
		// Controller2D on SpawnPoint makes the Space key lift it by more than half a unit within
		// 0.2 s.
		Play.Do("key Space", "wait 0.2");
		Assert.True(body.position.y > y + 0.5f);

		Play.Do("send UIRoot/UIManager/pauseBtn OnClick", "send UIRoot/UIManager/pausePanel/quitBtn OnClick", "wait 1");
		Assert.Equal("2MenuNGui", Application.loadedLevelName);
		// Paths carries DontKillMe, so it survives the quit to the menu scene; adding
		// BannerCallerIOS there removes it.
		Assert.NotNull(GameObject.Find("Paths"));
		Play.Do("add Paths BannerCallerIOS", "wait 0.1");
		Assert.Null(GameObject.Find("Paths"));
		Assert.Empty(Engine.Errors);
	}
}
