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
		load(false);
	}

	/// <summary>
	/// A new player's save: every total back to 0 and every threshold back to its first tier, in
	/// memory and in prefs. The gems are the player's money, not a total, and stay.
	/// </summary>
	public static void ResetSaveGame() {
		highscore = km_hs = 0;
		load(true);
	}

	static void load(bool reset) {
		totGameSecs = total("PP_TOT_SECS", reset);
		totKm = total("PP_TOT_KM", reset);
		totKills = total("PP_TOT_KILLS", reset);
		totBossBeaten = total("PP_BOSS_BEATEN", reset);
		colossusBeaten = total("PP_TOT_COLOSSUS_BEATEN", reset);
		totTowers = total("PP_TOT_TOWERS", reset);
		totArrowBroken = total("PP_TOT_ARROW_BROKEN", reset);
		totHeroDeads = total("PP_TOT_HERO_DEAD", reset);
		totHeroFalls = total("PP_TOT_HERO_FALL", reset);
		totBonusTaken = total("PP_TOT_BONUS_TAKEN", reset);
		totArmoursTaken = total("PP_TOT_ARMOUR", reset);
		totKingArmoursTaken = total("PP_TOT_KING_ARMOUR", reset);
		totEnShieldTaken = total("PP_TOT_EN_SHIELD", reset);
		totHeartsTaken = total("PP_TOT_HEART", reset);
		totValGemsTaken = total("PP_TOT_VAL_GEM", reset);
		totNumGemsTaken = total("PP_TOT_N_GEM", reset);
		totGreenBottle = total("PP_TOT_BOCCETTE_VERDI", reset);
		totBlackBottle = total("PP_TOT_BOCCETTE_NERE", reset);
		totFalligSaver = total("PP_TOT_FALLING_SAVER", reset);
		totEatenAlive = total("PP_TOT_EATEN_ALIVE", reset);
		totDeadByBomb = total("PP_TOT_DEAD_BY_BOMB", reset);
		totDeadByRock = total("PP_TOT_HERO_HIT_ROCK", reset);
		totEnFreezed = total("PP_TOT_EN_FREEZEN", reset);
		totSpikesBraker = total("PP_TOT_SPIKES_BRAKER", reset);
		bestComboEver = total("PP_BEST_COMBO_EVER", reset);
		gems_tot = ObscuredPrefs.GetInt("PP_MY_GEMS");
		tot_pressed_check = ObscuredPrefs.GetInt("PP_CLICK_HELP");

		next_totKills = threshold("PP_TOT_KILLS_NEXT", first_totKills, reset);
		next_totKm = threshold("PP_TOT_KM_NEXT", first_totKm, reset);
		next_totSpikesBraker = threshold("PP_TOT_SPIKES_BRAKER_NEXT", first_totSpikesBraker, reset);
		next_totBossBeaten = threshold("PP_TOT_BOSS_BEATEN_NEXT", first_totBossBeaten, reset);
		next_topCombo = threshold("PP_BEST_COMBO_NEXT", first_topCombo, reset);
	}

	static int total(string key, bool reset) {
		if(reset) ObscuredPrefs.SetInt(key, 0);
		return ObscuredPrefs.GetInt(key);
	}

	static int threshold(string key, int firstTier, bool reset) {
		if(reset || !ObscuredPrefs.HasKey(key)) ObscuredPrefs.SetInt(key, firstTier);
		return ObscuredPrefs.GetInt(key);
	}

	/// <summary>Zeroes the values of one run (LevelScript.Start) that no other script sets as the run
	/// starts: PlayerScriptAdv.Start sets the run's start time (time_oneGame, startTimeCombo).</summary>
	public static void ResetCounters() {
		score = 0;
		km = 0;
		combo_counter = 0;
		bestCombo = 0;
		totBottleInRow = 0;
		handsInARow = 0;
	}
}
