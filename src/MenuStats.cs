/*
 * Reads saved high scores, lifetime totals and achievement flags from ObscuredPrefs when the menu
 * starts, and turns them into text for three NGUI labels. Start fills the best-scores label itself
 * and copies the lifetime counters into the static ScoreContainer fields. It then calls
 * updateGameStats to print those fields, and finally builds the achievements list from fixed
 * entries plus the check helpers. Each achievement line uses NGUI color tags, where [-] closes the
 * last color, and counts as done only when its flag equals 1. The gem total is the only value
 * written back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuStats : MonoBehaviour {

	public UILabel myBest;
	public UILabel gameStats;

	public UILabel gameAchivements;

	/// <summary>
	/// Blank-line gap placed after each achievement entry except the last.
	/// </summary>
	string spazio = "\n\n";
	/// <summary>
	/// NGUI color tags for the requirement line of an achievement: the first when its flag is 1,
	/// the second otherwise.
	/// </summary>
	string colorDone = "[ff0000]";
	string colorUndone = "[806550]";

	/// <summary>
	/// Color of the gem reward text; it is public, so a value set in the Unity inspector replaces
	/// this one.
	/// </summary>
	public string violaCol = "[491f7c]";

	void Start () {

		// Scores and distance stay ints, so they print whole at any size; the chapters become
		// floats, and whole values print with no decimals.
		int myScoreS = ObscuredPrefs.GetInt("PP_HIGHSCORE_STORY");
		float myChS = ObscuredPrefs.GetInt("PP_CH_STORY");

		int myScoreI = ObscuredPrefs.GetInt("PP_HIGHSCORE_INFINITY");
		int myKmI = ObscuredPrefs.GetInt("PP_BEST_KM_INFINITY");

		int myScoreE = ObscuredPrefs.GetInt("PP_HIGHSCORE_EXTREME");
		// Extreme and Turbo show the stored chapter plus one, so a stored 0 prints as CHAPTER 1;
		// the Story chapter is printed as stored.
		float myChE = ObscuredPrefs.GetInt("PP_CH_EXTREME") + 1;

		int myScoreT = ObscuredPrefs.GetInt("PP_HIGHSCORE_TURBO");
		float myChT = ObscuredPrefs.GetInt("PP_CH_TURBO") + 1;


		// Four blocks, one per mode in the order Story, Infinity, Extreme, Turbo, each with a
		// score line and a chapter or distance line, separated by blank lines.
		myBest.text = myScoreS + " PT" +
			"\nCHAPTER " + myChS + 
			
			"\n\n" + myScoreI + " PT" +
			"\n" + myKmI + " KM" +
			
			"\n\n" + myScoreE + " PT" +
			"\nCHAPTER " + myChE +
			
			"\n\n" + myScoreT + " PT" +
			"\nCHAPTER " + myChT +
			
			"\n\n" +
			"";


		// These static fields must be filled before updateGameStats runs, since that method prints
		// them as they stand.
		ScoreContainer.totGameSecs = ObscuredPrefs.GetInt("PP_TOT_SECS");

		ScoreContainer.colossusBeaten = ObscuredPrefs.GetInt("PP_TOT_COLOSSUS_BEATEN");
		ScoreContainer.totBossBeaten = ObscuredPrefs.GetInt("PP_BOSS_BEATEN");
		ScoreContainer.totTowers = ObscuredPrefs.GetInt("PP_TOT_TOWERS");

		ScoreContainer.totKills = ObscuredPrefs.GetInt("PP_TOT_KILLS");	
		ScoreContainer.totArrowBroken = ObscuredPrefs.GetInt("PP_TOT_ARROW_BROKEN");	
		ScoreContainer.totHeroDeads = ObscuredPrefs.GetInt("PP_TOT_HERO_DEAD");	
		ScoreContainer.totHeroFalls = ObscuredPrefs.GetInt("PP_TOT_HERO_FALL");	

		ScoreContainer.totBonusTaken = ObscuredPrefs.GetInt("PP_TOT_BONUS_TAKEN");
		ScoreContainer.totArmoursTaken = ObscuredPrefs.GetInt("PP_TOT_ARMOUR");
		ScoreContainer.totEnShieldTaken = ObscuredPrefs.GetInt("PP_TOT_EN_SHIELD");	
		ScoreContainer.totHeartsTaken = ObscuredPrefs.GetInt("PP_TOT_HEART");	
		ScoreContainer.totValGemsTaken = ObscuredPrefs.GetInt("PP_TOT_VAL_GEM");
		ScoreContainer.totNumGemsTaken = ObscuredPrefs.GetInt("PP_TOT_N_GEM");
		ScoreContainer.totKm = ObscuredPrefs.GetInt("PP_TOT_KM");
			                                           
		// Start loads these next_ values but does not print them.
		ScoreContainer.next_totKills = ObscuredPrefs.GetInt("PP_TOT_KILLS_NEXT");
		ScoreContainer.next_totBossBeaten = ObscuredPrefs.GetInt("PP_TOT_BOSS_BEATEN_NEXT");
		ScoreContainer.next_totSpikesBraker = ObscuredPrefs.GetInt("PP_TOT_SPIKES_BRAKER_NEXT");
		ScoreContainer.next_topCombo = ObscuredPrefs.GetInt("PP_BEST_COMBO_NEXT");

		ScoreContainer.next_totSpikesBraker = ObscuredPrefs.GetInt("PP_TOT_SPIKES_BRAKER_NEXT");
		ScoreContainer.next_totKm = ObscuredPrefs.GetInt("PP_TOT_KM_NEXT");

		

		// Runs after all the totals above are loaded; fields refreshed later by the achievement
		// code come too late to change the stats label.
		updateGameStats();


		//Achivements 

		string colore = colorUndone;

		// Collider resizing stays off while the text is built and is switched back on only after
		// the finished string is assigned.
		gameAchivements.autoResizeBoxCollider = false;

		string myStats = "";
		// Entries appear in a fixed order: kill tiers, story, turbo and extreme endings, bottles
		// and gems, distance tiers, boss tiers, combo tiers, then the remaining single
		// achievements.
		myStats += checkKills();
		
		// Only an exact 1 marks an achievement done; 0 or any other stored value leaves it in
		// colorUndone.
		if(ObscuredPrefs.GetInt("PP_W1_STORY_END") == 1) colore = colorDone;
		myStats = myStats + "[000000]ONE STEP FORWARD CH.1[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "BEAT THE GAME AT STORY[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("PP_W1_TURBO_END") == 1) colore = colorDone;
		myStats = myStats + "[000000]THE GREAT ESCAPE CH.1[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "BEAT THE GAME AT TURBO[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("PP_W1_EXTREME_END") == 1) colore = colorDone;
		myStats = myStats + "[000000]YOU CAN'T HURT ME CH.1[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "BEAT THE GAME AT EXTREME[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_ROW") == 1) colore = colorDone;
		myStats = myStats + "[000000]I'M DRUNK[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "DRINK 50 BOTTLES IN A ROW[-]" + spazio;
		colore = colorUndone;

		// For some achievements a set flag also reloads the matching lifetime counter into
		// ScoreContainer; when the flag is not 1, the field keeps whatever it already held.
		if(ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_VERDI") == 1){
			colore = colorDone;
			ScoreContainer.totGreenBottle = ObscuredPrefs.GetInt("PP_TOT_BOCCETTE_VERDI");
		}
		myStats = myStats + "[000000]I'M POISONED[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "DRINK 100 GREEN BOTTLES[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_BOCCETTE_NERE") == 1){
			colore = colorDone;
			ScoreContainer.totBlackBottle = ObscuredPrefs.GetInt("PP_TOT_BOCCETTE_NERE");
		}
		myStats = myStats + "[000000]I'M BLIND[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "DRINK 100 BLACK BOTTLES[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_N_GEM") == 1){
			colore = colorDone;
			// Reloads the same key Start read earlier, after updateGameStats has already printed
			// it.
			ScoreContainer.totNumGemsTaken = ObscuredPrefs.GetInt("PP_TOT_N_GEM");
		}
		myStats = myStats + "[000000]MY PRECIOUS[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "COLLECT 5000 GEMS[-]" + spazio;
		colore = colorUndone;




		myStats += checkKm();
		myStats += checkBossBeaten();
		myStats += checkCombo();
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_HANDS_IN_ROW") == 1) colore = colorDone;
		myStats = myStats + "[000000]HANDS DOWN[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "DEFEAT 10 HANDS IN A ROW[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_FALLING_SAVER") == 1){
			colore = colorDone;
				ScoreContainer.totFalligSaver = ObscuredPrefs.GetInt("PP_TOT_FALLING_SAVER");
		}
		myStats = myStats + "[000000]RESURRECTION[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "WITH THE FALL-SAVER SKIP FALLING 100 TIMES[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_HERO_DEAD") == 1){
			colore = colorDone;
			ScoreContainer.totHeroDeads = ObscuredPrefs.GetInt("PP_TOT_HERO_DEAD");
		}
		myStats = myStats + "[000000]YOU MUST DIE[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "DIE 1000 TIMES[-]" + spazio;
		colore = colorUndone;

		if(ObscuredPrefs.GetInt("AC_TOT_HERO_FALL") == 1){
			colore = colorDone;
			ScoreContainer.totHeroFalls = ObscuredPrefs.GetInt("PP_TOT_HERO_FALL");
		}
		myStats = myStats + "[000000]THE FALLEN[-] "+violaCol+"- 20 Gems[-]"+"\n" + colore + "FALL 1000 TIMES IN THE LAVA[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_EATEN_ALIVE") == 1){
			colore = colorDone;
			ScoreContainer.totEatenAlive = ObscuredPrefs.GetInt("PP_TOT_EATEN_ALIVE");
		}
		myStats = myStats + "[000000]ITADAKIMASU[-] "+violaCol+"- 20 Gems[-]"+"\n" + colore + "EATEN ALIVE FOR 100 TIMES[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_DEAD_BY_BOMB") == 1){
			colore = colorDone;
			ScoreContainer.totDeadByBomb = ObscuredPrefs.GetInt("PP_TOT_DEAD_BY_BOMB");
		}
		myStats = myStats + "[000000]EXPLODE[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "DIE 100 TIMES AGAINST THE BOMB[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_HERO_HIT_ROCK") == 1){
			colore = colorDone;
			ScoreContainer.totDeadByRock = ObscuredPrefs.GetInt("PP_TOT_HERO_HIT_ROCK");
		}
		myStats = myStats + "[000000]ROCK & ROLL[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "DIE 100 TIMES AGAINST THE ROLLING ROCK[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_EN_FREEZEN") == 1){
			colore = colorDone;
			ScoreContainer.totEnFreezed = ObscuredPrefs.GetInt("PP_TOT_EN_FREEZEN");
		}
		myStats = myStats + "[000000]MR FREEZE[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "FREEZE 1000 ENEMIES[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_ARMOUR") == 1){
			colore = colorDone;
			ScoreContainer.totArmoursTaken = ObscuredPrefs.GetInt("PP_TOT_ARMOUR");
		}
		myStats = myStats + "[000000]ARMORS COLLECTOR[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "COLLECT 100 RED ARMORS[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KING_ARMOUR") == 1){
			colore = colorDone;
			ScoreContainer.totKingArmoursTaken = ObscuredPrefs.GetInt("PP_TOT_KING_ARMOUR");
		}
		myStats = myStats + "[000000]KING ARMORS COLLECTOR[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "COLLECT 100 KING ARMORS[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_ARROW_BROKEN") == 1){
			colore = colorDone;
			ScoreContainer.totArrowBroken = ObscuredPrefs.GetInt("PP_TOT_ARROW_BROKEN");
		}
		// The last entry has no trailing spazio, so the list ends without blank lines.
		myStats = myStats + "[000000]ON THE FLY[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "DESTROY 500 ARROWS[-]";
		colore = colorUndone;
		
	

		gameAchivements.text = myStats;
		gameAchivements.autoResizeBoxCollider = true;


		
	}

	/// <summary>
	/// Prints the lifetime totals one per line, play time first as HH:MM:SS and the rest as plain
	/// integers, in a fixed top-to-bottom order. It reads only ScoreContainer, so Start must load
	/// those fields first.
	/// </summary>
	void updateGameStats(){
		

		gameStats.text = 

			convertToHHMMSS(ScoreContainer.totGameSecs) +"\n"+  
				ScoreContainer.colossusBeaten+"\n"+
				ScoreContainer.totBossBeaten+"\n"+
				ScoreContainer.totTowers+"\n"+
				ScoreContainer.totArrowBroken+"\n"+
				ScoreContainer.totKills+"\n"+
				ScoreContainer.totKm+"\n"+
				ScoreContainer.totHeroDeads+"\n"+
				ScoreContainer.totHeroFalls+"\n"+
				ScoreContainer.totNumGemsTaken+"\n"+
				ScoreContainer.totArmoursTaken+"\n"+
				ScoreContainer.totEnShieldTaken+"\n"+
				ScoreContainer.totHeartsTaken+"\n";

		// Stores the gem count under the same key Start read it from.
		ObscuredPrefs.SetInt("PP_TOT_N_GEM",ScoreContainer.totNumGemsTaken);


	}



	/// <summary>
	/// Builds the four monster-kill tiers (100, 1000, 10000 and 100000 kills), each colored by its
	/// own flag, then reloads the kill total into ScoreContainer.
	/// </summary>
	string checkKills(){

		string stringa;
		
		string colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KILLS_L1") == 1) colore = colorDone;
		stringa = "[000000]MONSTERS KILLER[-] "+violaCol+"- 10 Gems[-]"+"\n" + colore + "KILL 100 MONSTERS[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KILLS_L2") == 1) colore = colorDone;
		stringa = stringa + "[000000]MONSTERS HUNTER[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "KILL 1000 MONSTERS[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KILLS_L3") == 1) colore = colorDone;
		stringa = stringa + "[000000]MONSTERS SLAYER[-] "+violaCol+"- 200 Gems[-]"+"\n" + colore + "KILL 10000 MONSTERS[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KILLS_L4") == 1) colore = colorDone;
		stringa = stringa + "[000000]MONSTERS NIGHTMARE[-] "+violaCol+"- 1000 Gems[-]"+"\n" + colore + "KILL 100000 MONSTERS[-]" + spazio;
		colore = colorUndone;
		
		ScoreContainer.totKills = ObscuredPrefs.GetInt("PP_TOT_KILLS");

		return stringa;
		
	}


	/// <summary>
	/// Builds the three distance tiers from their flags and reloads the lifetime distance; the
	/// caller appends the result after the gem entry.
	/// </summary>
	string checkKm(){
		
		string stringa;
		
		string colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KM_L1") == 1) colore = colorDone;
		stringa = "[000000]A WALK IN THE PARK[-] "+violaCol+"- 5 Gems[-]"+"\n" + colore + "RUN 5000 KM[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KM_L2") == 1) colore = colorDone;
		stringa = stringa + "[000000]MARATHON[-] "+violaCol+"- 10 Gems[-]"+"\n" + colore + "RUN 42195 KM[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_KM_L3") == 1) colore = colorDone;
		stringa = stringa + "[000000]RUN LIKE HELL![-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "RUN 500000 KM[-]" + spazio;
		colore = colorUndone;
		
		ScoreContainer.totKm = ObscuredPrefs.GetInt("PP_TOT_KM");
		
		return stringa;
		
	}

	/// <summary>
	/// Builds the six combo tiers, from 10 to 100 hits, and loads the best combo ever into
	/// ScoreContainer.bestComboEver, a field Start does not otherwise read.
	/// </summary>
	string checkCombo(){
		
		string stringa;
		
		string colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L1") == 1) colore = colorDone;
		stringa = "[000000]COMBO BEGINNER[-] "+violaCol+"- 5 Gems[-]"+"\n" + colore + "10 HIT[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L2") == 1) colore = colorDone;
		stringa = stringa + "[000000]COMBO APPRENTICE[-] "+violaCol+"- 10 Gems[-]"+"\n" + colore + "25 HIT[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L3") == 1) colore = colorDone;
		stringa = stringa + "[000000]COMBO EXPERT[-] "+violaCol+"- 15 Gems[-]"+"\n" + colore + "50 HIT[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L4") == 1) colore = colorDone;
		stringa = stringa + "[000000]COMBO MASTER[-] "+violaCol+"- 25 Gems[-]"+"\n" + colore + "65 HIT[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L5") == 1) colore = colorDone;
		stringa = stringa + "[000000]COMBO CHAMPION[-] "+violaCol+"- 35 Gems[-]"+"\n" + colore + "80 HIT[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOP_COMBO_L6") == 1) colore = colorDone;
		stringa = stringa + "[000000]COMBO LEGEND[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "100 HIT[-]" + spazio;
		colore = colorUndone;
		
		
		ScoreContainer.bestComboEver = ObscuredPrefs.GetInt("PP_BEST_COMBO_EVER");
		
		return stringa;
		
	}

	/// <summary>
	/// Builds the four boss tiers, from 10 to 2000 bosses, and reloads the bosses-beaten total.
	/// </summary>
	string checkBossBeaten(){
		
		string stringa;
		
		string colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L1") == 1) colore = colorDone;
		stringa = "[000000]BOSS KILLER[-] "+violaCol+"- 10 Gems[-]"+"\n" + colore + "KILL 10 BOSSES[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L2") == 1) colore = colorDone;
		stringa = stringa + "[000000]BOSS HUNTER[-] "+violaCol+"- 50 Gems[-]"+"\n" + colore + "KILL 100 BOSSES[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L3") == 1) colore = colorDone;
		stringa = stringa + "[000000]BOSS SLAYER[-] "+violaCol+"- 100 Gems[-]"+"\n" + colore + "KILL 500 BOSSES[-]" + spazio;
		colore = colorUndone;
		
		if(ObscuredPrefs.GetInt("AC_TOT_BOSS_BEATEN_L4") == 1) colore = colorDone;
		stringa = stringa + "[000000]BOSS NIGHTMARE[-] "+violaCol+"- 1000 Gems[-]"+"\n" + colore + "KILL 2000 BOSSES[-]" + spazio;
		colore = colorUndone;
		
		ScoreContainer.totBossBeaten = ObscuredPrefs.GetInt("PP_BOSS_BEATEN");
		
		return stringa;
		
	}


	/// <summary>
	/// Splits a count of seconds into hours, minutes and seconds: 3725 gives 3725 % 60 = 5 seconds,
	/// 125 / 60 = 2 minutes and 1 hour, printed as 01:02:05. Hours do not wrap at 24, so 90000
	/// prints as 25:00:00.
	/// </summary>
	string convertToHHMMSS(int seconds)
	{
		int sec = seconds % 60;
		int min = (seconds % 3600) / 60; // 3600 seconds in an hour 
		int hour = seconds / 3600;         // note that this is integer division so the remainder is dropped
		
		string hours = doubleDigitFormat(hour) + ':' ;
		string minutes = doubleDigitFormat(min) + ':' ;
		string seconds2 = doubleDigitFormat(sec) ;
		
		return hours+minutes+seconds2 ;
	}
	
	/// <summary>
	/// Pads values below 10 with one leading zero, so 7 becomes "07" and 42 stays "42"; values of
	/// 100 or more keep all their digits.
	/// </summary>
	string doubleDigitFormat(int myNum)
	{
		if(myNum<10){
			return "0" + myNum;
		}
		return ""+myNum;
	}
}
