// J7, J8, J9, J11, J12: the level run, the hero's controls, the tutorial, the pause panel, and
// death with the game-over screen, each in the 5Game_WORLD1 scene the Host builds.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts through Play.Level, which fixes the random seed at 5, so spawns and timings
/// repeat on every run; the waits below rely on that sequence.
/// </summary>
public class GameTests
{
	/// <summary>The level as the menu starts it: a story game at the selected level.</summary>
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// Each read looks the hero up again, so after a death removes the object the lookup returns
	/// null and reading its transform throws.
	/// </summary>
	static Vector3 HeroAt { get { return GameObject.Find("Hero").transform.position; } }

	static void AssertMenuRequested()
	{
		// Application.loadedLevelName holds the name of the last scene loaded.
		Assert.Equal("2MenuNGui", Application.loadedLevelName);
	}

	/// <summary>
	/// The condition is checked before each half-second wait and once more at the end: if it first
	/// holds at 3.2 s, seven waits run (3.5 s) and the final assert passes; with a limit of 10
	/// there are at most 20 waits.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) Play.Do("wait 0.5");
		Assert.True(done());
	}

	[Fact]
	public void LevelScrollsSpawnsCountsAndMovesToTheNextLevel()
	{
		Play.Level(1);
		Play.Do("wait 6");
		var tiles = GameObject.Find("TilesBox").GetComponentsInChildren<TilePiece>();
		float[] before = tiles.Select(t => t.transform.position.x).ToArray();
		Play.Do("wait 1");
		// The tiles are scrolling, so a tile further right than every position recorded a second
		// earlier shows that a tile was placed again ahead of the rest.
		Assert.Contains(tiles, t => t.transform.position.x > before.Max());
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));

		Play.Do("hit Hero BonusGemma", "wait 0.1");
		// The gem counts 1000 on the kills label, which is zero-padded to six digits.
		Assert.Equal("001000", Text("UIRoot/UIManager/puntiKillsTxt"));
		Assert.Equal("1", Text("UIRoot/UIManager/puntiGemmeTxt"));
		Play.Do("hit Hero Enemy", "wait 0.1");
		// Touching an enemy without attacking costs energy; here the hero survives the hit with 2
		// left.
		Assert.Equal(2, GameStats.energy);
		// Potions appear at random times, so the test waits up to 10 s for one before drinking it.
		WaitFor(() => GameObject.FindWithTag("Boccetta"), 10);
		float x = HeroAt.x;
		Play.Do("hit Hero Boccetta", "wait 0.5");
		// Drinking a potion pushes the hero more than one unit forward.
		Assert.True(HeroAt.x > x + 1);

		// Time.time counts from the launch, so the loop plays until 63 s of engine time, drinking
		// any potion found at each 2-second check, and the hero must still be alive when the next
		// level's labels show.
		while (Time.time < 63)
		{
			Play.Do("wait 2");
			if (GameObject.FindWithTag("Boccetta")) Play.Do("hit Hero Boccetta");
		}
		Assert.False(GameStats.heroIsDead);
		Assert.Equal("LEVEL 2", Text("UIRoot/UIManager/levelTxt"));
		Assert.Equal(1f, GameObject.Find("UIRoot/UIManager/checkPointTxt").GetComponent<UILabel>().alpha);
		Assert.True(int.Parse(Text("UIRoot/UIManager/puntiCorsaTxt")) > 500);
	}

	[Fact]
	public void LeftTapJumpsTwiceAndRightTapAttacks()
	{
		Play.Level(2);
		Play.Do("wait 3");
		float ground = HeroAt.y;
		// A tap at x 200 lands on the left side of the screen and jumps; a tap at x 1000 lands on
		// the right side and attacks.
		Play.Do("tap 200 300", "wait 0.3");
		Assert.True(HeroAt.y > ground + 3);
		Assert.False(GameStats.doubleJump);
		// The second tap comes while the hero is still in the air, 0.6 s after the first, which is
		// what sets doubleJump.
		Play.Do("wait 0.3", "tap 200 300", "wait 0.1");
		Assert.True(GameStats.doubleJump);
		Play.Do("wait 2");
		// Two seconds later the hero is back at the ground height it started from, compared to two
		// decimal places.
		Assert.Equal(ground, HeroAt.y, 2);
		Play.Do("tap 1000 300", "wait 0.1");
		Assert.True(PlayerScriptAdv.shooting);
		Assert.True(GameObject.Find("Hero/wharr").animation.IsPlaying("attack02"));
	}

	[Fact]
	public void ASwordStrikeKillsAnEnemyAndTheGameOverCountsIt()
	{
		Play.Level(2);
		// a jump onto the higher ground ahead, then a strike as the first enemy comes within the sword's reach
		Play.Do("wait 7.4", "tap 200 300", "wait 3.9", "tap 1000 300", "wait 0.6");
		// A sword kill is worth 250 on the kills label.
		Assert.Equal("000250", Text("UIRoot/UIManager/puntiKillsTxt"));
		// the killed runner goes back to its pool and comes out of it again in its own colour
		var killed = UnityEngine.Object.FindObjectsOfType<ElementColliderCheckBase>().Single(e => e.myRend.material.color == GameColors.enemyKillColor);
		GameObject runner = killed.papa.gameObject, prefab = Spawner.spawner.caches.Select(c => c.prefab).First(p => p.name == "enemy3D1");
		Play.Do("wait 1");
		Assert.False(runner.activeSelf);
		// The pool hands out its inactive copies again, so up to six spawns bring the killed
		// runner back out; the loop stops as soon as it is active.
		for (int i = 0; i < 6 && !runner.activeSelf; i++) Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.Equal(Color.white, killed.myRend.material.color);
		// Falling into the dead zone ends the run, and 15 s reaches the game-over screen, which
		// counts the single kill in the best combo and in the saved total.
		Play.Do("hit Hero DeadZone", "wait 15");
		Assert.Equal("[aaaaaa]BEST COMBO: [ffffff]1", Text("UIRoot/UIGameOver/l5_bestCombo"));
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_TOT_KILLS"));
	}

	[Fact]
	public void TutorialStepsAdvanceAsThePlayerDoesEach()
	{
		// tutorial: true makes Play.Level clear hideTutorial, so the level starts on the
		// tutorial's first prompt.
		Play.Level(1, tutorial: true);
		// Each prompt appears only after the player does what the previous one asked, so every
		// step waits for its text with its own limit.
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "LEFT TAP: JUMP", 5);
		Play.Do("tap 200 300");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "LEFT TAP (IN AIR):\nDOUBLE JUMP", 20);
		Play.Do("tap 200 300", "wait 0.2", "tap 200 300");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "RIGHT TAP: ATTACK", 30);
		WaitFor(() => GameObject.Find("enTutorial"), 10);
		Play.Do("tap 1000 300", "wait 0.1", "hit Hero EnemyTutorial");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "LONG PRESS RIGHT TAP:\nSPIKES BREAKER", 10);
		// The third number on a tap holds it for 1.2 s, which is the long press; empty output
		// means every command ran without printing an error.
		Assert.Equal("", Play.Do("wait 4", "tap 1000 300 1.2", "wait 1.7", "hit Tutorial/spikesTutorial4 Proiettile"));
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco").StartsWith("DRINK THE ORANGE POTION"), 10);
		Play.Do("hit Hero Tutorial/boccettaTutorial");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "GET THE BONUS", 10);
		Play.Do("hit Hero Tutorial/bonusTutorial");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "CAST THE SPELL\nTAP THE ALTAR!", 10);
		Play.Do("send UIRoot/UIManager/capitello_btn OnClick");
		WaitFor(() => Text("UIRoot/UIManager/labelInfoAttacco") == "YOU ARE READY\nNOW RUN AND SURVIVE!", 10);
	}

	[Fact]
	public void SkipEndsTheTutorial()
	{
		Play.Level(1, tutorial: true);
		Play.Do("wait 4", "send UIRoot/UIManager/skipLabel OnClick", "wait 1");
		// Skipping jumps the tutorial straight to step 9, saves PP_HIDE_TUTORIAL so later runs
		// leave it out, and removes the skip label.
		Assert.Equal(9f, GameStats.tutorialStep);
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_HIDE_TUTORIAL"));
		Assert.Null(GameObject.Find("UIRoot/UIManager/skipLabel"));
	}

	[Fact]
	public void PauseStopsResumesRatesTogglesVibrationAndQuitSavesTheGems()
	{
		// a player with game time saved, whose menu keeps the save
		Play.Level(2, prefs: () => { ObscuredPrefs.SetInt("PP_MY_GEMS", 40); ObscuredPrefs.SetInt("PP_TOT_SECS", 60); });
		Play.Do("wait 3", "hit Hero BonusGemma", "send UIRoot/UIManager/pauseBtn OnClick", "wait 0.1");
		Vector3 paused = HeroAt;
		Play.Do("wait 1");
		// With Time.timeScale at 0 the hero does not move during the second of waiting.
		Assert.Equal(paused, HeroAt);
		Assert.Equal(0f, Time.timeScale);
		// the rate prompt is the device's dialog, answered by the player
		Play.Do("send UIRoot/UIManager/pausePanel/rateBtn OnClick", "wait 0.1", "click No, thanks", "wait 0.1");
		// Answering "No, thanks" leaves the rated key unset, while answering "Rate" below sets it
		// to 1.
		Assert.False(PlayerPrefs.HasKey(GameStats.USER_HASE_RATED));
		Play.Do("send UIRoot/UIManager/pausePanel/rateBtn OnClick", "wait 0.1", "click Rate", "wait 0.1", "send UIRoot/UIManager/pausePanel/vibrationBtn OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt(GameStats.USER_HASE_RATED));
		Assert.Equal("VIBRATION [ff0000]OFF", Text("UIRoot/UIManager/pausePanel/vibrationBtn/vibrationLabel"));
		Play.Do("send UIRoot/UIManager/pausePanel/resumeBtn OnClick", "wait 0.5");
		Assert.Null(GameObject.Find("UIRoot/UIManager/pausePanel"));
		Assert.NotEqual(paused, HeroAt);

		// Escape opens the pause panel just as the pause button does.
		Play.Do("key Escape", "wait 0.1");
		Assert.True(GameStats.pause_active);
		Play.Do("send UIRoot/UIManager/pausePanel/quitBtn OnClick", "wait 1");
		// Quitting keeps the gem taken in this run (40 + 1 = 41) and saves level 2 as the story
		// progress.
		Assert.Equal(41, ObscuredPrefs.GetInt("PP_MY_GEMS"));
		Assert.Equal(2, ObscuredPrefs.GetInt("PP_W1_L_MODE_STORY"));
		AssertMenuRequested();
	}

	[Fact]
	public void DeathShowsTheGameOverSavesRecordsAwardsAndCredits()
	{
		// Each total is seeded just below a threshold, so this single run crosses it: 999 falls
		// plus this fall makes 1000, 4999 gems plus the one taken makes 5000, and the 1000 points
		// of one gem beat the saved 500.
		Play.Level(1, prefs: () =>
		{
			ObscuredPrefs.SetInt("PP_HIGHSCORE_STORY", 500);
			ObscuredPrefs.SetInt("PP_TOT_HERO_FALL", 999);
			ObscuredPrefs.SetInt("PP_TOT_N_GEM", 4999);
			ObscuredPrefs.SetInt("PP_MY_GEMS", 30);
		});
		// two falls in one frame: one death
		Play.Do("wait 3", "hit Hero BonusGemma", "wait 1", "hit Hero DeadZone", "hit Hero DeadZone", "wait 0.1");
		// The hero object is gone right after the fall, before the game-over screen appears.
		Assert.Null(GameObject.Find("Hero"));
		Play.Do("wait 15");
		Assert.Equal("[666666]HIGHSCORE: [ffffff]1000", Text("UIRoot/UIGameOver/l1_highscore"));
		Assert.StartsWith("[aaaaaa]YOUR DISTANCE: ", Text("UIRoot/UIGameOver/l4_yourDistance"));
		Assert.Equal("[aaaaaa]BEST COMBO: [ffffff]0", Text("UIRoot/UIGameOver/l5_bestCombo"));
		Assert.Equal(1000, ObscuredPrefs.GetInt("PP_HIGHSCORE_STORY"));
		Assert.Equal(1000, ObscuredPrefs.GetInt("PP_TOT_HERO_FALL"));
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_TOT_HERO_DEAD"));
		// The two awards are shown one at a time, and next moves on to the second.
		Assert.Equal("THE FALLEN", Text("UIRoot/UIGameOver/nome"));
		Play.Do("send UIRoot/UIGameOver/next OnClick");
		Assert.Equal("MY PRECIOUS", Text("UIRoot/UIGameOver/nome"));
		// 30 gems + 1 taken + 120 from the two awards = 151: 7 more credits than the 5 held, 11 gems left.
		Assert.Equal(12, ObscuredPrefs.GetInt("PP_CONTINUE"));
		Assert.Equal(11, ObscuredPrefs.GetInt("PP_MY_GEMS"));

		// Trying again spends one credit and loads the level again with a new hero; a second
		// death, followed by home, leads back to the menu.
		Play.Do("send UIRoot/UIGameOver/tryAgainBtn OnClick", "wait 3");
		Assert.Equal(11, ObscuredPrefs.GetInt("PP_CONTINUE"));
		Assert.NotNull(GameObject.Find("Hero"));
		Play.Do("hit Hero DeadZone", "wait 15", "send UIRoot/UIGameOver/homeBtn OnClick", "wait 2");
		AssertMenuRequested();
	}

	[Fact]
	public void AnInfinityGameOverWithNoCreditsLeftKeepsTheStorysLevel()
	{
		Play.Level(1, mode: GameStats.MODE_INFINITY, prefs: () =>
		{
			ObscuredPrefs.SetInt("PP_CONTINUE", 0);
			ObscuredPrefs.SetInt("PP_W1_L_MODE_STORY", 6);
		});
		Play.Do("wait 3", "hit Hero DeadZone", "wait 15");
		// An infinity game over leaves the story progress at its saved 6, sets the selected level
		// back to 1 and, with no credits left, refills them to continue_begin.
		Assert.Equal(6, ObscuredPrefs.GetInt("PP_W1_L_MODE_STORY"));
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_SEL_LEVEL"));
		Assert.Equal(GameStats.continue_begin, ObscuredPrefs.GetInt("PP_CONTINUE"));
	}

	[Fact]
	public void ATurboLevelDrawsItsBonusSpacingFromAnUnbrokenRange()
	{
		Play.Level(4, mode: GameStats.MODE_TURBO);
		Play.Do("wait 1");
		// The minimum must be strictly below the maximum, so the spacing is drawn from a range of
		// more than one value.
		Assert.True(GameStats.nTilesPerBonus_min < GameStats.nTilesPerBonus_max);
	}
}
