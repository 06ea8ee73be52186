using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Punteggi della partita in corso e totali di tutte le partite. The totals live in prefs under the
/// keys their callers write; checkPP loads them once at launch so GameOverScene and
/// AchivementManager add each run to them instead of overwriting them.
/// </summary>
public class ScoreContainer {

	/////////////// PARTITA IN CORSO ////
	public static int score;
	public static float km;
	public static int combo_counter;
	public static float startTimeCombo;
	public static int bestCombo;
	public static float time_oneGame;
	public static int totBottleInRow;
	public static int handsInARow;

	/////////////// RECORD PER MODALITA' (letti da GameOverScene) ////
	public static int highscore;
	public static int km_hs;

	/////////////// TOTALI SALVATI ////
	public static int totGameSecs;
	public static int totKm;
	public static int totKills;
	public static int totBossBeaten;
	public static int colossusBeaten;
	public static int totTowers;
	public static int totArrowBroken;
	public static int totHeroDeads;
	public static int totHeroFalls;
	public static int totBonusTaken;
	public static int totArmoursTaken;
	public static int totKingArmoursTaken;
	public static int totEnShieldTaken;
	public static int totHeartsTaken;
	public static int totValGemsTaken;
	public static int totNumGemsTaken;
	public static int totGreenBottle;
	public static int totBlackBottle;
	public static int totFalligSaver;
	public static int totEatenAlive;
	public static int totDeadByBomb;
	public static int totDeadByRock;
	public static int totEnFreezed;
	public static int totSpikesBraker;
	public static int bestComboEver;
	public static int gems_tot;

	/////////////// SOGLIE DEI PREMI ////
	// The first tier of each award, as AchivementManager's tiers start.
	public const int first_totKills = 100;
	public const int first_totKm = 5000;
	public const int first_totSpikesBraker = 1000;
	public const int first_totBossBeaten = 10;
	public const int first_topCombo = 10;

	public static int next_totKills = first_totKills;
	public static int next_totKm = first_totKm;
	public static int next_totSpikesBraker = first_totSpikesBraker;
	public static int next_totBossBeaten = first_totBossBeaten;
	public static int next_topCombo = first_topCombo;
	// "DESTROY 500 ARROWS": this award has no saved threshold.
	public static int next_totArrowBroken = 500;

	/////////////// CONTATORI ////
	public static int tot_showLoading;
	public static int tot_pressed_check;

	/// <summary>
	/// Called once at launch (GameIntro.Awake): loads the saved totals and seeds each missing award
	/// threshold with its first tier.
	/// </summary>
	public static void checkPP() {
		totGameSecs = ObscuredPrefs.GetInt("PP_TOT_SECS");
		totKm = ObscuredPrefs.GetInt("PP_TOT_KM");
		totKills = ObscuredPrefs.GetInt("PP_TOT_KILLS");
		totBossBeaten = ObscuredPrefs.GetInt("PP_BOSS_BEATEN");
		colossusBeaten = ObscuredPrefs.GetInt("PP_TOT_COLOSSUS_BEATEN");
		totTowers = ObscuredPrefs.GetInt("PP_TOT_TOWERS");
		totArrowBroken = ObscuredPrefs.GetInt("PP_TOT_ARROW_BROKEN");
		totHeroDeads = ObscuredPrefs.GetInt("PP_TOT_HERO_DEAD");
		totHeroFalls = ObscuredPrefs.GetInt("PP_TOT_HERO_FALL");
		totBonusTaken = ObscuredPrefs.GetInt("PP_TOT_BONUS_TAKEN");
		totArmoursTaken = ObscuredPrefs.GetInt("PP_TOT_ARMOUR");
		totKingArmoursTaken = ObscuredPrefs.GetInt("PP_TOT_KING_ARMOUR");
		totEnShieldTaken = ObscuredPrefs.GetInt("PP_TOT_EN_SHIELD");
		totHeartsTaken = ObscuredPrefs.GetInt("PP_TOT_HEART");
		totValGemsTaken = ObscuredPrefs.GetInt("PP_TOT_VAL_GEM");
		totNumGemsTaken = ObscuredPrefs.GetInt("PP_TOT_N_GEM");
		totGreenBottle = ObscuredPrefs.GetInt("PP_TOT_BOCCETTE_VERDI");
		totBlackBottle = ObscuredPrefs.GetInt("PP_TOT_BOCCETTE_NERE");
		totFalligSaver = ObscuredPrefs.GetInt("PP_TOT_FALLING_SAVER");
		totEatenAlive = ObscuredPrefs.GetInt("PP_TOT_EATEN_ALIVE");
		totDeadByBomb = ObscuredPrefs.GetInt("PP_TOT_DEAD_BY_BOMB");
		totDeadByRock = ObscuredPrefs.GetInt("PP_TOT_HERO_HIT_ROCK");
		totEnFreezed = ObscuredPrefs.GetInt("PP_TOT_EN_FREEZEN");
		totSpikesBraker = ObscuredPrefs.GetInt("PP_TOT_SPIKES_BRAKER");
		bestComboEver = ObscuredPrefs.GetInt("PP_BEST_COMBO_EVER");
		gems_tot = ObscuredPrefs.GetInt("PP_MY_GEMS");
		tot_pressed_check = ObscuredPrefs.GetInt("PP_CLICK_HELP");

		next_totKills = seedNext("PP_TOT_KILLS_NEXT", first_totKills);
		next_totKm = seedNext("PP_TOT_KM_NEXT", first_totKm);
		next_totSpikesBraker = seedNext("PP_TOT_SPIKES_BRAKER_NEXT", first_totSpikesBraker);
		next_totBossBeaten = seedNext("PP_TOT_BOSS_BEATEN_NEXT", first_totBossBeaten);
		next_topCombo = seedNext("PP_BEST_COMBO_NEXT", first_topCombo);
	}

	static int seedNext(string key, int firstTier) {
		if(!ObscuredPrefs.HasKey(key)) ObscuredPrefs.SetInt(key, firstTier);
		return ObscuredPrefs.GetInt(key);
	}

	/// <summary>
	/// A new player's save: every total back to 0 and every threshold back to its first tier, in
	/// memory and in prefs.
	/// </summary>
	public static void ResetSaveGame() {
		foreach(string key in new string[] {
			"PP_TOT_SECS", "PP_TOT_KM", "PP_TOT_KILLS", "PP_BOSS_BEATEN", "PP_TOT_COLOSSUS_BEATEN",
			"PP_TOT_TOWERS", "PP_TOT_ARROW_BROKEN", "PP_TOT_HERO_DEAD", "PP_TOT_HERO_FALL",
			"PP_TOT_BONUS_TAKEN", "PP_TOT_ARMOUR", "PP_TOT_KING_ARMOUR", "PP_TOT_EN_SHIELD",
			"PP_TOT_HEART", "PP_TOT_VAL_GEM", "PP_TOT_N_GEM", "PP_TOT_BOCCETTE_VERDI",
			"PP_TOT_BOCCETTE_NERE", "PP_TOT_FALLING_SAVER", "PP_TOT_EATEN_ALIVE", "PP_TOT_DEAD_BY_BOMB",
			"PP_TOT_HERO_HIT_ROCK", "PP_TOT_EN_FREEZEN", "PP_TOT_SPIKES_BRAKER", "PP_BEST_COMBO_EVER",
			"PP_MY_GEMS" }) {
			ObscuredPrefs.SetInt(key, 0);
		}
		ObscuredPrefs.SetInt("PP_TOT_KILLS_NEXT", first_totKills);
		ObscuredPrefs.SetInt("PP_TOT_KM_NEXT", first_totKm);
		ObscuredPrefs.SetInt("PP_TOT_SPIKES_BRAKER_NEXT", first_totSpikesBraker);
		ObscuredPrefs.SetInt("PP_TOT_BOSS_BEATEN_NEXT", first_totBossBeaten);
		ObscuredPrefs.SetInt("PP_BEST_COMBO_NEXT", first_topCombo);
		next_totArrowBroken = 500;
		highscore = km_hs = 0;
		checkPP();
	}

	/// <summary>Zeroes the values of one run (LevelScript.Start).</summary>
	public static void ResetCounters() {
		score = 0;
		km = 0;
		combo_counter = 0;
		startTimeCombo = 0;
		bestCombo = 0;
		time_oneGame = 0;
		totBottleInRow = 0;
		handsInARow = 0;
	}
}
