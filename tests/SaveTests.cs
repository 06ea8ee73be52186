// The rules the saved progress rests on: ScoreContainer's load and seeding at launch, its resets,
// a run's totals added at the game over, and the Spawner's pools.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void LaunchLoadsSavedTotalsAndSeedsOnlyMissingThresholds()
	{
		Play.Launch("1GameIntro", () =>
		{
			ObscuredPrefs.SetInt("PP_TOT_KILLS", 42);
			ObscuredPrefs.SetInt("PP_MY_GEMS", 300);
			ObscuredPrefs.SetInt("PP_TOT_KM_NEXT", 42195);
		});
		Assert.Equal(42, ScoreContainer.totKills);
		Assert.Equal(300, ScoreContainer.gems_tot);
		Assert.Equal(42195, ScoreContainer.next_totKm);
		Assert.Equal(100, ObscuredPrefs.GetInt("PP_TOT_KILLS_NEXT"));
		Assert.Equal(10, ScoreContainer.next_totBossBeaten);
	}

	[Fact]
	public void TheMenuResetsOnlyASaveWithNoGameTimeAndEachRunStartsFromZero()
	{
		// a new player who shared before a first run: the totals go, the gems are money and stay
		Play.Launch("2MenuNGui", () =>
		{
			ObscuredPrefs.SetInt("PP_TOT_KILLS", 42);
			ObscuredPrefs.SetInt("PP_TOT_KILLS_NEXT", 1000);
			ObscuredPrefs.SetInt("PP_MY_GEMS", 200);
		});
		Play.Do("wait 0.1");
		Assert.Equal(0, ScoreContainer.totKills);
		Assert.Equal(0, ObscuredPrefs.GetInt("PP_TOT_KILLS"));
		Assert.Equal(100, ObscuredPrefs.GetInt("PP_TOT_KILLS_NEXT"));
		Assert.Equal(200, ObscuredPrefs.GetInt("PP_MY_GEMS"));
		Assert.Equal(200, ScoreContainer.gems_tot);

		Play.Launch("2MenuNGui", () => { ObscuredPrefs.SetInt("PP_TOT_KILLS", 42); ObscuredPrefs.SetInt("PP_TOT_SECS", 60); });
		Play.Do("wait 0.1");
		Assert.Equal(42, ObscuredPrefs.GetInt("PP_TOT_KILLS"));

		Play.Level(2, prefs: () =>
		{
			ScoreContainer.score = 900;
			ScoreContainer.bestCombo = 7;
		});
		Play.Do("wait 0.1");
		Assert.Equal(0, ScoreContainer.score);
		Assert.Equal(0, ScoreContainer.bestCombo);
	}

	[Fact]
	public void EachGameOverAddsItsRunsLengthAndGemsToTheTotals()
	{
		// a player whose best combo went past 100 before any combo award
		Play.Level(1, prefs: () => { ObscuredPrefs.SetInt("PP_TOT_SECS", 60); ObscuredPrefs.SetInt("PP_BEST_COMBO_EVER", 150); });
		Play.Do("wait 3", "hit Hero BonusGemma", "wait 1", "hit Hero BonusGemma", "wait 2.5", "hit Hero DeadZone", "wait 15");
		Assert.Equal(66, ObscuredPrefs.GetInt("PP_TOT_SECS"));
		Assert.Equal(1, ObscuredPrefs.GetInt("AC_TOP_COMBO_L6"));
		Assert.Equal(1000, ObscuredPrefs.GetInt("PP_BEST_COMBO_NEXT"));
		Assert.Equal(2, ObscuredPrefs.GetInt("PP_TOT_N_GEM"));
		Assert.Equal(2 * GameStats.gemmaVal, ObscuredPrefs.GetInt("PP_TOT_VAL_GEM"));
		// the next run starts once the level is loaded again
		Play.Do("send UIRoot/UIGameOver/tryAgainBtn OnClick", "wait 1.8", "wait 6.5", "hit Hero DeadZone", "wait 15");
		Assert.Equal(72, ObscuredPrefs.GetInt("PP_TOT_SECS"));
	}

	[Fact]
	public void TheLevelsSpawnerHandsOutPooledCopiesAndTakesThemBack()
	{
		Play.Level(2);
		GameObject rock = Spawner.spawner.caches.Select(c => c.prefab).First(p => p.name == "enemyRoccia");

		GameObject a = Spawner.Spawn(rock, new Vector3(5, 1, 0), Quaternion.identity);
		GameObject b = Spawner.Spawn(rock, Vector3.zero, Quaternion.identity);
		Assert.NotSame(a, b);
		Assert.Same(Spawner.spawner.transform, a.transform.parent);
		Assert.True(a.activeSelf);
		Assert.Equal(5f, a.transform.position.x);

		Spawner.Destroy(a);
		Assert.False(a.activeSelf);
		Assert.Same(a, Spawner.Spawn(rock, Vector3.zero, Quaternion.identity));
		// both copies in play: the next one is taken back
		Assert.Same(b, Spawner.Spawn(rock, Vector3.zero, Quaternion.identity));

		GameObject other = Spawner.Spawn(new GameObject("loose"), Vector3.zero, Quaternion.identity);
		Assert.Null(other.transform.parent);
	}
}
