/*
 * Turns a JSON level table into Level_VO entries and applies one of them to GameStats. setupJson
 * parses basicSetup's "data" object and appends a level for each key L1 to Ln. updateJson replaces
 * the first n entries in place from a top-level object. setLevel takes a 1-based level number and
 * copies that level's values into GameStats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;   //to get file names


public class GameLevels : MonoBehaviour {
	public static List<Level_VO> lvls = new List<Level_VO>();
	public static string basicSetup=string.Empty;
	
	public static void setupJson(){   //dal json scaricato

		Hashtable ciccio=MiniJSON.jsonDecode(basicSetup) as Hashtable;
		
		Hashtable trovato=ciccio["data"] as Hashtable;
		
		// n counts every key under "data", so the keys must run L1 to Ln with no gaps or extra
		// keys; a missing key gives a null list and Level_VO then fails.
		int n=trovato.Count;
		var i =0;
		// Increments before comparing: with n = 3 this reads L1, L2 and L3. Entries are appended,
		// so a second call adds a second copy of every level.
		while ((i+=1)<=n){
			Level_VO myLevel=new Level_VO(trovato["L"+i] as ArrayList);
			lvls.Add(myLevel);
		}
	}
	
	
	public static void updateJson(string myText){   //dal json scaricato
		Hashtable ciccio=MiniJSON.jsonDecode(myText) as Hashtable;
		
		int n=ciccio.Count;
		
		
		var i =0;
		while ((i+=1)<=n){
			Level_VO myLevel=new Level_VO(ciccio["L"+i] as ArrayList);
			// Overwrites index i - 1, so lvls must already hold at least n levels, usually from
			// setupJson.
			lvls[i-1]=myLevel;
		}
	}
	
	public static void setLevel(int quale){
		// Level 1 maps to lvls[0]; a level of 0 or one beyond the count throws.
		var fin= (quale-1);

		Level_VO miole=lvls[fin];
		GameStats.gr_minW=miole.gr_minW;
		GameStats.gr_maxW=miole.gr_maxW;
		GameStats.tileSpeed=miole.tileSpeed+GameStats.extraTileSpeed;
		GameStats.distanziatore=miole.distanziatore;
		GameStats.spazioTraSpikes=miole.spazioTraSpikes;
		GameStats.nTileBoccetta=miole.nTileBoccetta;
		GameStats.nTilesPerBonus_min=miole.nTilesPerBonus_min;
		GameStats.nTilesPerBonus_max=miole.nTilesPerBonus_max;
		GameStats.levelWithAdunata=miole.levelWithAdunata;
		GameStats.timeToGetEnemy=miole.timeToGetEnemy;
		GameStats.gruppoFlyerN=miole.gruppoFlyerN;
		GameStats.throwBomba=miole.throwBomba;
		GameStats.maxNoEnemy=miole.maxNoEnemy;
		GameStats.mettiRoccia=miole.mettiRoccia;
		GameStats.minForzaX=miole.minForzaX;
		GameStats.maxForzaX=miole.maxForzaX;
		GameStats.minForzaX_start=miole.minForzaX_start;
		GameStats.maxForzaX_start=miole.maxForzaX_start;
		GameStats.minForzaX_middle=miole.minForzaX_middle;
		GameStats.maxForzaX_middle=miole.maxForzaX_middle;
		GameStats.throwArrow=miole.throwArrow;
		GameStats.gemStartDelay=miole.gemStartDelay;
		GameStats.gemMinAttesaNext=miole.gemMinAttesaNext;
		GameStats.gemMaxAttesaNext=miole.gemMaxAttesaNext;
		GameStats.minRandValueSpikes=miole.minRandValueSpikes;
		GameStats.levelWithBarricade=miole.levelWithBarricate;
		GameStats.levelWithPulloutSpikes=miole.levelWithPulloutSpikes;
		GameStats.tile_maxDiffY=miole.tile_maxDiffY;
	}
	
	
}
