// J10, J13: the bosses and special moves as the level starts them, answered with taps, swipes and
// contacts, and the last level's final move leading to the win screen.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BossTests
{
	// a player with game time saved, whose menu keeps the save
	static void StartLevel(int level) { Play.Level(level, prefs: () => ObscuredPrefs.SetInt("PP_TOT_SECS", 60)); }

	static bool Active(string path) { return GameObject.Find(path); }

	/// <summary>Plays until `done`, as a player would: drinks the bottles that keep the hero running, and
	/// answers each move as it comes (skulls tapped, duel taps, end-of-road jump and rune swipe, strikes
	/// on the hand, taps on the rune circle).</summary>
	static void PlayUntil(Func<bool> done, float seconds, bool swipeRunes = true, bool tapSkulls = true)
	{
		bool runesSwiped = false;
		for (float t = 0; t < seconds && !done(); t += 0.25f)
		{
			Play.Do("wait 0.25");
			if (GameObject.FindWithTag("Boccetta")) Play.Do("hit Hero Boccetta");
			if (Active("FlyingGiant") && tapSkulls) Play.Do("send UIRoot/MossaFlyingGiant/skull1 OnClick", "send UIRoot/MossaFlyingGiant/skull2 OnClick", "send UIRoot/MossaFlyingGiant/skull3 OnClick");
			if (Active("UIRoot/UIManager/ditoUpMultiTouch"))
				for (int i = 0; i < 60; i++) Play.Do("tap 900 300", "wait 0.034");
			GameObject end = GameObject.FindWithTag("TriggerPlayer"), hero = GameObject.Find("Hero");
			if (GameStats.hideTiles && hero && Mathf.Abs(end.transform.position.x - hero.transform.position.x - 1) < 2)
				Play.Do("hit Hero TriggerPlayer", "wait 0.1", "tap 200 300");
			if (GameStats.mossa_swipeRuna && !runesSwiped && swipeRunes)
				Play.Do("swipe Cubetti/c0 Cubetti/c1 Cubetti/c2 Cubetti/c3");
			runesSwiped = GameStats.mossa_swipeRuna;
			if (GameStats.colosso_EntraMano) Play.Do("hit SegnaDito ColossoManona");
			if (Active("UIRoot/CerchioDellaMorte") && GameObject.Find("UIRoot/CerchioDellaMorte/runaRotante").GetComponent<UISprite>().alpha > 0.9f)
				for (int i = 0; i < 300 && Active("UIRoot/CerchioDellaMorte"); i++) Play.Do("tap 640 650", "wait 0.0167");
		}
		Assert.True(done());
	}

	[Fact]
	public void MovesTakeTheirAnswersAndCountTheBeatenBosses()
	{
		StartLevel(3);
		PlayUntil(() => Active("FlyingGiant"), 60);
		Play.Do("wait 1.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("FlyingGiant"));
		PlayUntil(() => ScoreContainer.totBossBeaten == 1, 40);
		PlayUntil(() => ScoreContainer.handsInARow == 1, 40);
		// the struck hand's halo is put back, and its shrink does not go on
		Play.Do("wait 3");
		Assert.Equal(Vector3.one, UnityEngine.Object.FindObjectOfType<GestoreManona>().aloneTr.localScale);
		Assert.True(GameStats.colosso_Energy <= 0);
		Assert.True(Active("Hero"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMissedFlyingGiantLeavesTheGameAtFullSpeed()
	{
		StartLevel(3);
		PlayUntil(() => Active("FlyingGiant"), 60, tapSkulls: false);
		Assert.Equal(0.2f, Time.timeScale);
		Play.Do("wait 16");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AShotDownArrowScoresOnceAndFliesAgainWhole()
	{
		StartLevel(2);
		Play.Do("wait 3");
		for (int i = 0; i < 4; i++) Play.Do("send EnemyFreccia GunHitMe");
		Play.Do("wait 0.1");
		Assert.Equal("000500", GameObject.Find("UIRoot/UIManager/puntiKillsTxt").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ASwipeTakesTheRunesItCrossesAndTheWrongOrderFailsTheMove()
	{
		StartLevel(7);
		PlayUntil(() => GameStats.mossa_swipeRuna, 80, swipeRunes: false);
		Play.Do("swipe Cubetti/c1 Cubetti/c0", "wait 1");
		Assert.True(GameStats.swipeEnded);
		Assert.False(GameStats.swipeEndState);
		Assert.Equal(Color.red, GameObject.Find("UIRoot/UIManager/runa01").GetComponent<UISprite>().color);
	}

	[Fact]
	public void ThePairsGameStartsOnlyWhenSentAndItsThreePairsEndTheBattle()
	{
		StartLevel(2);
		Play.Do("wait 3", "send UIRoot/MossaCoppiaClick GoMossa", "wait 0.5");
		foreach (string pair in new[] { "a", "b", "c" })
			Play.Do("send UIRoot/MossaCoppiaClick/panelElementi/coppia1_" + pair + " OnPress true",
				"send UIRoot/MossaCoppiaClick/panelElementi/coppia2_" + pair + " OnPress true");
		Assert.False(Active("UIRoot/MossaCoppiaClick/panelElementi"));
		Assert.True(GameStats.mossa_sidesPress);
	}

	[Fact]
	public void TheGreenBottleRocksTheCameraBothWays()
	{
		StartLevel(9);
		PlayUntil(() => GameObject.FindWithTag("BoccettaOscilla"), 80);
		Play.Do("hit Hero BoccettaOscilla");
		Assert.Equal("+-+-", Play.CameraSwings(10));
	}

	[Fact]
	public void TheLastLevelsFinalMoveWinsTheChapterAndUnlocksTurbo()
	{
		StartLevel(14);
		PlayUntil(() => Active("UIRoot/CerchioDellaMorte"), 200);
		// the rune circle's GoMossa starts the circle alone
		Assert.False(Active("UIRoot/MossaCoppiaClick/panelElementi"));
		PlayUntil(() => Application.loadedLevelName == "7GameWin", 200);
		Play.Do("wait 10");
		Assert.Equal("ONE STEP FORWARD\nCHAPTER 1", GameObject.Find("UIRoot/UIGameOver/nome").GetComponent<UILabel>().text);
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_W1_STORY_END"));
		Assert.Equal(1, ObscuredPrefs.GetInt("PP_TOT_COLOSSUS_BEATEN"));
		Play.Do("send UIRoot/UIGameOver/homeBtn OnClick", "wait 3");
		Assert.Equal("2MenuNGui", Application.loadedLevelName);
		Assert.True(GameObject.Find("UIMenu/pageMenu/btn_turbo").collider.enabled);
		Assert.Empty(Engine.Errors);
	}
}
