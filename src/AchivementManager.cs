/*
 * Checks the game's lasting achievement flags against the run's statistics when a game ends,
 * grants each award that is newly met, and shows the awards in a paged panel. ShowMe records
 * whether the run was a win and calls AchivementVerifier. That method walks the counters in
 * ScoreContainer and saves the running totals with ObscuredPrefs. For each award granted, it sets
 * an AC_ flag to 1, adds an Achievement to lista and adds its gems to gemmeVinte. Start must run
 * before ShowMe, because it creates lista. When the checks finish, OnEndIn passes the gem total on
 * with SendMessage, either after a one-second delay or at once when nothing was granted.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class AchivementManager : MonoBehaviour
{
	/// <summary>
	/// Panel holding the award text; Start makes it fully transparent, and it is faded in only when
	/// at least one award is granted.
	/// </summary>
	public UIPanel achivementPanel;
	public AudioSource sfxAchivement;
	/// <summary>
	/// Frame sprite: Start fades it in, AchivementVerifier tweens its height when awards appear,
	/// and HideMe fades it out.
	/// </summary>
	public UISprite cornice;
	public UISprite titolo;
	public UILabel nome;
	public UILabel desc;
	/// <summary>
	/// Paging arrows; showInfoAchivement enables or disables them to match the current position,
	/// and AchivementVerifier destroys them when there are fewer than two entries.
	/// </summary>
	public UIButton prev;
	public UIButton next;

	/// <summary>
	/// Index into lista of the entry on show; showInfoAchivement clamps it to the range 0 to
	/// lista.Count - 1 before reading.
	/// </summary>
	private int posLista;
	/// <summary>
	/// Awards granted by the checks, in the order the checks run; it is never cleared, so a second
	/// ShowMe adds to the entries already held.
	/// </summary>
	private List<Achievement> lista;
	/// <summary>
	/// Sum of the gems of the entries added by the current AchivementVerifier call; every gem
	/// addition happens together with a list addition, so it stays 0 when nothing is granted.
	/// </summary>
	private int gemmeVinte;

	/// <summary>
	/// Set by ShowMe; it selects the game-completion award and affects the frame height on 4:3
	/// screens.
	/// </summary>
	private bool isWinScene;


	// Use this for initialization
	private void Start()
	{
		// The list must exist before ShowMe runs, since every check adds to it and
		// showInfoAchivement indexes it.
		lista = new List<Achievement>();

		// Panel text and arrows start hidden and empty, so nothing shows until AchivementVerifier
		// fills them.
		achivementPanel.alpha = 0;
		nome.text = string.Empty;
		desc.text = string.Empty;
		prev.isEnabled = false;
		next.isEnabled = false;

		// The frame fades in over one second after a half-second delay, whether or not any award
		// follows.
		HOTween.To(cornice, 1, new TweenParms().Prop("alpha", 1f).Delay(0.5f).Ease(EaseType.EaseOutSine));
	}

	/// <summary>
	/// Entry point for the end screen: isWin must be stored before the checks run, because the
	/// completion block reads isWinScene.
	/// </summary>
	public void ShowMe(bool isWin)
	{
		isWinScene = isWin;
		AchivementVerifier();
	}

	/// <summary>
	/// Fades the panel and frame to alpha 0 over 0.6 s; lista, posLista and the arrows are left as
	/// they are.
	/// </summary>
	public void HideMe()
	{
		HOTween.To(achivementPanel, 0.6f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine));
		HOTween.To(cornice, 0.6f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseOutSine));
	}

	/// <summary>
	/// Stepping past the last entry is harmless, because showInfoAchivement clamps posLista back
	/// and redisplays the last entry.
	/// </summary>
	public void OnPressNext()
	{
		posLista++;
		showInfoAchivement();
	}

	/// <summary>
	/// Stepping below zero is clamped back to 0 by showInfoAchivement.
	/// </summary>
	public void OnPressPrev()
	{
		posLista--;
		showInfoAchivement();
	}

	/// <summary>
	/// Clamps posLista, sets which arrows are active, then writes the chosen entry's name and
	/// description into the labels. Precondition: lista holds at least one entry;
	/// AchivementVerifier calls this only when Count &gt; 0, and the arrows exist only with two or
	/// more entries.
	/// </summary>
	private void showInfoAchivement()
	{
		// The last-index test comes first, so with a single entry (Count - 1 == 0) position 0
		// takes this branch. Example with 3 entries: 2 or more becomes 2 with next off, 0 or less
		// becomes 0 with prev off, and 1 enables both.
		if (posLista >= lista.Count - 1)
		{
			posLista = lista.Count - 1;
			// Arrow states are changed only while the next button object still exists; Unity's
			// bool check on a destroyed object is false.
			if (next)
			{
				prev.isEnabled = true;
				next.isEnabled = false;
			}
		}
		else if (posLista <= 0)
		{
			posLista = 0;
			if (next)
			{
				prev.isEnabled = false;
				next.isEnabled = true;
			}
		}
		else
		{
			if (next)
			{
				prev.isEnabled = true;
				next.isEnabled = true;
			}
		}

		// posLista is in range here because of the clamping above.
		Achievement a = lista[posLista];
		nome.text = a.name;
		desc.text = a.desc;
	}

	/// <summary>
	/// Runs every award check in a fixed order, then shows the result. Most blocks share one
	/// pattern: skip when the counter is zero, save the counter under a PP_ key, and, if the
	/// threshold is met and the AC_ flag is still 0, set the flag to 1, build an entry, add it and
	/// add its gems. The flag makes each award a one-time grant that persists across sessions.
	/// </summary>
	private void AchivementVerifier()
	{
		// Only the gem total is reset here; lista keeps any entries from earlier calls.
		gemmeVinte = 0;

		//verifico se ho finito il gioco
		if (isWinScene)
		{
			// Exactly one completion award applies per win, chosen by game mode; story is the
			// fallback for any mode that is not extreme or turbo.
			if (GameStats.currentGameMode == GameStats.MODE_EXTREME)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_W1_EXTREME_END") == 0)
				{
					// Setting the flag makes this a one-time grant; later wins in the same mode
					// still raise the colossus count below but add no entry.
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_W1_EXTREME_END", 1);

					Achievement tmp_rec = new Achievement("YOU CAN’T HURT ME\nCHAPTER 1", "BEAT THE GAME AT EXTREME");
					tmp_rec.gems = 300;
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
			else if (GameStats.currentGameMode == GameStats.MODE_TURBO)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_W1_TURBO_END") == 0)
				{
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_W1_TURBO_END", 1);

					Achievement tmp_rec = new Achievement("THE GREAT ESCAPE\nCHAPTER 1", "BEAT THE GAME AT TURBO");
					tmp_rec.gems = 200;
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
			else
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_W1_STORY_END") == 0)
				{
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_W1_STORY_END", 1);

					Achievement tmp_rec = new Achievement("ONE STEP FORWARD\nCHAPTER 1", "BEAT THE GAME AT STORY");
					tmp_rec.gems = 100;
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}

			// Runs on every win, whether or not a completion award was granted, and keeps the
			// saved lifetime count equal to the in-memory one.
			ScoreContainer.colossusBeaten++;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_COLOSSUS_BEATEN", ScoreContainer.colossusBeaten);

			// Also applies on every win, after the completion check.
			GameStats.currentLevel = 1;
		}

		//verifico le bocc in row
		if (ScoreContainer.totBottleInRow > 0)
		{
			// Strict comparison, so 51 is the first streak length that qualifies; the falls,
			// deaths and later counters use >= instead.
			if (ScoreContainer.totBottleInRow > 50)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_ROW") == 0)
				{
					Achievement tmp_rec = new Achievement("I’M DRUNK", "DRINK 50 BOTTLES IN A ROW");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOCCETTE_ROW", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}

			// The streak is cleared after every check, granted or not, and unlike the lifetime
			// counters it is never written to prefs.
			ScoreContainer.totBottleInRow = 0;
		}

		//verifico il tot di armatura
		if (ScoreContainer.totArmoursTaken > 0)
		{
			// The running total is saved before the threshold test, on every call with a nonzero
			// count.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_ARMOUR", ScoreContainer.totArmoursTaken);

			// Strict comparison: 101 is the first count that passes.
			if (ScoreContainer.totArmoursTaken > 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_ARMOUR") == 0)
				{
					Achievement tmp_rec = new Achievement("ARMORS\nCOLLECTOR", "COLLECT 100 RED ARMORS");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_ARMOUR", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di armatura king
		if (ScoreContainer.totKingArmoursTaken > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_KING_ARMOUR", ScoreContainer.totKingArmoursTaken);

			if (ScoreContainer.totKingArmoursTaken > 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KING_ARMOUR") == 0)
				{
					Achievement tmp_rec = new Achievement("KING ARMORS\nCOLLECTOR", "COLLECT 100 KING ARMORS");
					tmp_rec.gems = 500;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KING_ARMOUR", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di arrow broken
		if (ScoreContainer.totArrowBroken > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_ARROW_BROKEN", ScoreContainer.totArrowBroken);

			// The threshold is read from ScoreContainer.next_totArrowBroken, which this method
			// never changes.
			if (ScoreContainer.totArrowBroken > ScoreContainer.next_totArrowBroken)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_ARROW_BROKEN") == 0)
				{
					Achievement tmp_rec = new Achievement("ON THE FLY", "DESTROY 500 ARROWS");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_ARROW_BROKEN", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di en freezed
		if (ScoreContainer.totEnFreezed > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_EN_FREEZEN", ScoreContainer.totEnFreezed);

			if (ScoreContainer.totEnFreezed > 1000)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_EN_FREEZEN") == 0)
				{
					Achievement tmp_rec = new Achievement("MR FREEZE", "FREEZE 1000 ENEMIES");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_EN_FREEZEN", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di verdi
		if (ScoreContainer.totGreenBottle > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_BOCCETTE_VERDI", ScoreContainer.totGreenBottle);

			if (ScoreContainer.totGreenBottle > 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_VERDI") == 0)
				{
					Achievement tmp_rec = new Achievement("I'M POISONED", "DRINK 100 GREEN BOTTLES");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOCCETTE_VERDI", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di nere
		if (ScoreContainer.totBlackBottle > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_BOCCETTE_NERE", ScoreContainer.totBlackBottle);

			if (ScoreContainer.totBlackBottle > 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_NERE") == 0)
				{
					Achievement tmp_rec = new Achievement("I'M BLIND", "DRINK 100 BLACK BOTTLES");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOCCETTE_NERE", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di fall varhero
		if (ScoreContainer.totHeroFalls > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_HERO_FALL", ScoreContainer.totHeroFalls);

			// Uses >=, so exactly 1000 falls qualifies.
			if (ScoreContainer.totHeroFalls >= 1000)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_HERO_FALL") == 0)
				{
					Achievement tmp_rec = new Achievement("THE FALLEN", "FALL 1000 TIMES");
					tmp_rec.gems = 20;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_HERO_FALL", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di dead varhero
		if (ScoreContainer.totHeroDeads > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_HERO_DEAD", ScoreContainer.totHeroDeads);

			if (ScoreContainer.totHeroDeads >= 1000)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_HERO_DEAD") == 0)
				{
					Achievement tmp_rec = new Achievement("YOU MUST DIE", "DIE 1000 TIMES");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_HERO_DEAD", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di enAttackRadius
		if (ScoreContainer.totEatenAlive > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_EATEN_ALIVE", ScoreContainer.totEatenAlive);

			if (ScoreContainer.totEatenAlive >= 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_EATEN_ALIVE") == 0)
				{
					Achievement tmp_rec = new Achievement("ITADAKIMASU", "EATEN ALIVE FOR 100 TIMES");
					tmp_rec.gems = 20;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_EATEN_ALIVE", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il max di handsInArow
		if (ScoreContainer.handsInARow > 0)
		{
			// Same streak pattern as the bottle check: compared, then cleared, and never saved to
			// prefs.
			if (ScoreContainer.handsInARow >= 10)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_HANDS_IN_ROW") == 0)
				{
					Achievement tmp_rec = new Achievement("HANDS DOWN", "DEFEAT 10 HANDS IN A ROW");
					tmp_rec.gems = 50;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_HANDS_IN_ROW", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}

			ScoreContainer.handsInARow = 0;
		}

		//verifico il tot di falligSaver
		if (ScoreContainer.totFalligSaver > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_FALLING_SAVER", ScoreContainer.totFalligSaver);

			if (ScoreContainer.totFalligSaver >= 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_FALLING_SAVER") == 0)
				{
					Achievement tmp_rec = new Achievement("RESURRECTION", "USE THE 'FALL SAVER' AND SKIP FALLING 100 TIMES");
					tmp_rec.gems = 50;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_FALLING_SAVER", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		// Grants the gem-collection award on the lifetime count of gems taken.
		if (ScoreContainer.totNumGemsTaken > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_N_GEM", ScoreContainer.totNumGemsTaken);

			if (ScoreContainer.totNumGemsTaken >= 5000)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_N_GEM") == 0)
				{
					Achievement tmp_rec = new Achievement("MY PRECIOUS", "COLLECT 5000 GEMS");
					tmp_rec.gems = 100;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_N_GEM", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di deadByBomb
		if (ScoreContainer.totDeadByBomb > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_DEAD_BY_BOMB", ScoreContainer.totDeadByBomb);

			if (ScoreContainer.totDeadByBomb >= 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_DEAD_BY_BOMB") == 0)
				{
					Achievement tmp_rec = new Achievement("EXPLODE", "DIE 100 TIMES AGAINST THE BOMB");
					tmp_rec.gems = 50;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_DEAD_BY_BOMB", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di deadByRock
		if (ScoreContainer.totDeadByRock > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_HERO_HIT_ROCK", ScoreContainer.totDeadByRock);

			if (ScoreContainer.totDeadByRock >= 100)
			{
				if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_HERO_HIT_ROCK") == 0)
				{
					Achievement tmp_rec = new Achievement("ROCK & ROLL", "DIE 100 TIMES AGAINST THE ROLLING ROCK");
					tmp_rec.gems = 50;

					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_HERO_HIT_ROCK", 1);
					gemmeVinte += tmp_rec.gems;

					lista.Add(tmp_rec);
				}
			}
		}

		//verifico il tot di Kills
		if (ScoreContainer.totKills > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_KILLS", ScoreContainer.totKills);
			// The next threshold is reloaded from prefs on each call, so the saved value, not the
			// in-memory one, decides whether the tier block runs.
			ScoreContainer.next_totKills = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_TOT_KILLS_NEXT");

			// Runs when kills reach the stored threshold and the top tier is still unflagged. The
			// tier comes from the highest band reached, and granting it also sets every lower
			// flag, so lower tiers skipped in one jump are never granted later. Example: 1500
			// kills with no flags set gives only HUNTER (50 gems) and marks L1 and L2.
			if (ScoreContainer.totKills >= ScoreContainer.next_totKills && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KILLS_L4") == 0)
			{
				// The placeholder name means nothing was granted: if the band reached is already
				// flagged, or the count is below 100, the name stays "-" and the entry is dropped
				// below.
				string placeHolder = "-";
				Achievement tmp_rec = new Achievement(placeHolder, placeHolder);
				
				if (ScoreContainer.totKills >= 100000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KILLS_L4") == 0)
					{
						tmp_rec.name = "MONSTERS\nNIGHTMARE";
						tmp_rec.desc = "KILL 100000 MONSTERS";
						tmp_rec.gems = 1000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L4", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L3", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L1", 1);
					}
				}
				else if (ScoreContainer.totKills >= 10000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KILLS_L3") == 0)
					{
						tmp_rec.name = "MONSTERS\nSLAYER";
						tmp_rec.desc = "KILL 10000 MONSTERS";
						tmp_rec.gems = 200;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L3", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L1", 1);
					}
				}
				else if (ScoreContainer.totKills >= 1000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KILLS_L2") == 0)
					{
						tmp_rec.name = "MONSTERS\nHUNTER";
						tmp_rec.desc = "KILL 1000 MONSTERS";
						tmp_rec.gems = 50;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L1", 1);
					}
				}
				else if (ScoreContainer.totKills >= 100)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KILLS_L1") == 0)
					{
						tmp_rec.name = "MONSTERS\nKILLER";
						tmp_rec.desc = "KILL 100 MONSTERS";
						tmp_rec.gems = 10;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KILLS_L1", 1);
					}
				}

				// Adds the entry and its gems only when a tier actually filled in the name.
				if (tmp_rec.name != placeHolder)
				{
					lista.Add(tmp_rec);
					gemmeVinte += tmp_rec.gems;
				}

				// Here the next threshold is the stored one times ten, whatever tier was granted
				// or not granted. Example: a stored 100 becomes 1000, then 10000 on the next
				// qualifying call.
				ScoreContainer.next_totKills = ScoreContainer.next_totKills * 10;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_KILLS_NEXT", ScoreContainer.next_totKills);
			}
		}

		//verifico il tot di totKm
		if (ScoreContainer.totKm > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_KM", ScoreContainer.totKm);
			// Unlike the kills block, each km tier sets its own next threshold (42195, 500000,
			// 5000000), and the value is saved back even when no entry was added.
			ScoreContainer.next_totKm = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_TOT_KM_NEXT");

			// The L3 flag test ends this block permanently once the top tier has been granted.
			if (ScoreContainer.totKm >= ScoreContainer.next_totKm && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KM_L3") == 0)
			{
				string placeHolder = "-";
				Achievement tmp_rec = new Achievement(placeHolder, placeHolder);

				// Example: 50000 km with no flags gives MARATHON (10 gems), marks L1 and L2 and
				// sets the next threshold to 500000, so the 5000 km award is never shown.
				if (ScoreContainer.totKm >= 500000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KM_L3") == 0)
					{
						tmp_rec.name = "RUN LIKE HELL!";
						tmp_rec.desc = "RUN 500000 KM";
						tmp_rec.gems = 100;
						ScoreContainer.next_totKm = 5000000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L3", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L1", 1);
					}
				}
				else if (ScoreContainer.totKm >= 42195)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KM_L2") == 0)
					{
						tmp_rec.name = "MARATHON";
						tmp_rec.desc = "RUN 42195 KM";
						tmp_rec.gems = 10;
						ScoreContainer.next_totKm = 500000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L1", 1);
					}
				}
				else if (ScoreContainer.totKm >= 5000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_KM_L1") == 0)
					{
						tmp_rec.name = "A WALK\nIN THE PARK";
						tmp_rec.desc = "RUN 5000 KM";
						tmp_rec.gems = 5;
						ScoreContainer.next_totKm = 42195;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_KM_L1", 1);
					}
				}

				if (tmp_rec.name != placeHolder)
				{
					lista.Add(tmp_rec);
					gemmeVinte += tmp_rec.gems;
				}

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_KM_NEXT", ScoreContainer.next_totKm);
			}
		}

		//verifico il tot di totSpikesBraker
		if (ScoreContainer.totSpikesBraker > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_SPIKES_BRAKER", ScoreContainer.totSpikesBraker);
			ScoreContainer.next_totSpikesBraker = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_TOT_SPIKES_BRAKER_NEXT");

			// Same scheme with two tiers: 1000 and 5000 uses, moving the next threshold to 5000 or
			// 50000; the L2 flag closes the block for good.
			if (ScoreContainer.totSpikesBraker >= ScoreContainer.next_totSpikesBraker && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_SPIKES_BRAKER_L2") == 0)
			{
				string placeHolder = "-";
				Achievement tmp_rec = new Achievement(placeHolder, placeHolder);

				if (ScoreContainer.totSpikesBraker >= 5000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_SPIKES_BRAKER_L2") == 0)
					{
						tmp_rec.name = "SOUNDWAVE";
						tmp_rec.desc = "USE SPIKES BREAKER 5000 TIMES";
						tmp_rec.gems = 500;
						ScoreContainer.next_totSpikesBraker = 50000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_SPIKES_BRAKER_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_SPIKES_BRAKER_L1", 1);
					}
				}
				else if (ScoreContainer.totSpikesBraker >= 1000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_SPIKES_BRAKER_L1") == 0)
					{
						tmp_rec.name = "SPIKES\nBREAKER";
						tmp_rec.desc = "USE SPIKES BREAKER 1000 TIMES";
						tmp_rec.gems = 100;
						ScoreContainer.next_totSpikesBraker = 5000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_SPIKES_BRAKER_L1", 1);
					}
				}

				if (tmp_rec.name != placeHolder)
				{
					lista.Add(tmp_rec);
					gemmeVinte += tmp_rec.gems;
				}

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_SPIKES_BRAKER_NEXT", ScoreContainer.next_totSpikesBraker);
			}
		}

		//verifico il tot di totBossBeaten
		if (ScoreContainer.totBossBeaten > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_BOSS_BEATEN", ScoreContainer.totBossBeaten);
			ScoreContainer.next_totBossBeaten = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_TOT_BOSS_BEATEN_NEXT");

			// Four tiers at 10, 100, 500 and 2000 bosses; each grant sets the next threshold to
			// the following tier's count (100, 500, 2000, 20000) and flags all lower tiers.
			if (ScoreContainer.totBossBeaten >= ScoreContainer.next_totBossBeaten && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L4") == 0)
			{
				string placeHolder = "-";
				Achievement tmp_rec = new Achievement(placeHolder, placeHolder);

				if (ScoreContainer.totBossBeaten >= 2000)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L4") == 0)
					{
						tmp_rec.name = "BOSS\nNIGHTMARE";
						tmp_rec.desc = "KILL 2000 BOSSES";
						tmp_rec.gems = 1000;
						ScoreContainer.next_totBossBeaten = 20000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L4", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L3", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L1", 1);
					}
				}
				else if (ScoreContainer.totBossBeaten >= 500)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L3") == 0)
					{
						tmp_rec.name = "BOSS\nSLAYER";
						tmp_rec.desc = "KILL 500 BOSSES";
						tmp_rec.gems = 200;
						ScoreContainer.next_totBossBeaten = 2000;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L3", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L1", 1);
					}
				}
				else if (ScoreContainer.totBossBeaten >= 100)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L2") == 0)
					{
						tmp_rec.name = "BOSS\nHUNTER";
						tmp_rec.desc = "KILL 100 BOSSES";
						tmp_rec.gems = 50;
						ScoreContainer.next_totBossBeaten = 500;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L2", 1);
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L1", 1);
					}
				}
				else if (ScoreContainer.totBossBeaten >= 10)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L1") == 0)
					{
						tmp_rec.name = "BOSS\nKILLER";
						tmp_rec.desc = "KILL 10 BOSSES";
						tmp_rec.gems = 10;
						ScoreContainer.next_totBossBeaten = 100;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOT_BOSS_BEATEN_L1", 1);
					}
				}

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_BOSS_BEATEN_NEXT", ScoreContainer.next_totBossBeaten);

				if (tmp_rec.name != placeHolder)
				{
					lista.Add(tmp_rec);
					gemmeVinte += tmp_rec.gems;
				}

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_TOT_BOSS_BEATEN_NEXT", ScoreContainer.next_totBossBeaten);
			}
		}

		//verifico il topCombo
		if (ScoreContainer.bestComboEver > 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_BEST_COMBO_EVER", ScoreContainer.bestComboEver);
			ScoreContainer.next_topCombo = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PP_BEST_COMBO_NEXT");

			// The combo block runs once bestComboEver reaches the next threshold; the highest tier
			// reached is paid with the lower ones still owed.
			if (ScoreContainer.bestComboEver >= ScoreContainer.next_topCombo)
			{
				string placeHolder = "-";
				Achievement tmp_rec = new Achievement(placeHolder, placeHolder);

				// Top combo tier. It moves the next threshold to 1000, past which no tier is left.
				if (ScoreContainer.bestComboEver >= 100)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L6") == 0)
					{
						tmp_rec.name = "COMBO\nLEGEND";
						tmp_rec.desc = "100 HIT";
						tmp_rec.gems = 50;
						ScoreContainer.next_topCombo = 1000;


						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L6", 1);

						// checkPrevCombo adds a lower tier's gems only if its flag is still 0, so
						// tiers already paid are not paid twice; with no earlier combo flags this
						// entry carries 50 + 35 + 25 + 15 + 10 + 5 = 140 gems.
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L5", 35);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L4", 25);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L3", 15);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L2", 10);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L1", 5);
					}
				}
				else if (ScoreContainer.bestComboEver >= 80)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L5") == 0)
					{
						tmp_rec.name = "COMBO\nCHAMPION";
						tmp_rec.desc = "80 HIT";
						tmp_rec.gems = 35;
						ScoreContainer.next_topCombo = 100;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L5", 1);

						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L4", 25);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L3", 15);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L2", 10);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L1", 5);
					}
				}
				else if (ScoreContainer.bestComboEver >= 65)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L4") == 0)
					{
						tmp_rec.name = "COMBO\nMASTER";
						tmp_rec.desc = "65 HIT";
						tmp_rec.gems = 25;
						ScoreContainer.next_topCombo = 80;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L4", 1);

						// Example: first reaching a best combo of 70 with no flags gives MASTER
						// with 25 + 15 + 10 + 5 = 55 gems in one entry.
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L3", 15);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L2", 10);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L1", 5);
					}
				}
				else if (ScoreContainer.bestComboEver >= 50)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L3") == 0)
					{
						tmp_rec.name = "COMBO\nEXPERT";
						tmp_rec.desc = "50 HIT";
						tmp_rec.gems = 15;
						ScoreContainer.next_topCombo = 65;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L3", 1);

						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L2", 10);
						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L1", 5);
					}
				}
				else if (ScoreContainer.bestComboEver >= 25)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L2") == 0)
					{
						tmp_rec.name = "COMBO\nAPPRENTICE";
						tmp_rec.desc = "25 HIT";
						tmp_rec.gems = 10;
						ScoreContainer.next_topCombo = 50;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L2", 1);

						tmp_rec.gems += checkPrevCombo("AC_TOP_COMBO_L1", 5);
					}
				}
				else if (ScoreContainer.bestComboEver >= 10)
				{
					// Below 10 no band matches, the placeholder stays and no entry is added.
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("AC_TOP_COMBO_L1") == 0)
					{
						tmp_rec.name = "COMBO\nBEGINNER";
						tmp_rec.desc = "10 HIT";
						tmp_rec.gems = 5;
						ScoreContainer.next_topCombo = 25;

						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("AC_TOP_COMBO_L1", 1);
					}
				}

				// The next combo threshold is saved below either way; when nothing was granted it
				// is written back unchanged.
				if (tmp_rec.name != placeHolder)
				{
					lista.Add(tmp_rec);
					gemmeVinte += tmp_rec.gems;
				}

				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PP_BEST_COMBO_NEXT", ScoreContainer.next_topCombo);
			}
		}

		// Some award granted: arrows are set up, the sound plays and the panel is animated in;
		// otherwise the arrows are removed and the gem total (0 here) is sent at once.
		if (lista.Count > 0)
		{
			if (lista.Count == 1)
			{
				// A single entry needs no paging, so both arrow objects are removed.
				Destroy(next.gameObject);
				Destroy(prev.gameObject);
			}
			else
			{
				// showInfoAchivement, called next, turns off the arrow at whichever end posLista
				// sits.
				prev.isEnabled = true;
				next.isEnabled = true;
			}

			sfxAchivement.audio.Play();

			showInfoAchivement();
			// The panel appears after 1.5 s, after the frame resize that starts at 1 s, so the
			// frame is already growing when the text shows.
			HOTween.To(achivementPanel, 0.6f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutBack).Delay(1.5f));

			// Frame target height: 585 by default, 680 when the screen is exactly 4:3 and the run
			// was not a win.
			int camHeight = 585;
			Debug.Log("camera: " + (Camera.main.aspect == (4f / 3f)));

			if (Camera.main.aspect == (4f / 3f) && isWinScene == false)
				camHeight = 680;

			HOTween.To(cornice, 0.6f, new TweenParms().Prop("height", camHeight).Ease(EaseType.EaseOutBack).Delay(1f));

			// OnEndIn fires one second later, matching the frame tween's delay.
			Invoke("OnEndIn", 1);
		}
		else
		{
			NGUITools.Destroy(next);
			NGUITools.Destroy(prev);

			// No delay here: with nothing to show, the gem counter is told at once.
			OnEndIn();
		}
	}

	/// <summary>
	/// Pays a lower combo tier as a side effect: if the flag named by tipo is 0 it is set to 1 and
	/// valGems is returned, otherwise 0, so repeated calls for the same key pay only once.
	/// </summary>
	private int checkPrevCombo(string tipo, int valGems)
	{
		int tmp = 0;

		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(tipo) == 0)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(tipo, 1);
			tmp = valGems;
		}

		return tmp;
	}

	/// <summary>
	/// Passes this call's gem total to a showCounterGems method on a component of the same
	/// GameObject; with Unity's default SendMessage options, an error is logged if no component has
	/// that method.
	/// </summary>
	private void OnEndIn()
	{
		gameObject.SendMessage("showCounterGems", gemmeVinte);
	}
}
