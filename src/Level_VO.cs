/*
 * Holds one level's tuning values, read by position from a 29-item list in a fixed order. Numbers
 * must arrive as boxed doubles and flags as boxed bools; any other type throws
 * InvalidCastException.
 */
using UnityEngine;
using System.Collections;

public class Level_VO {
	
	public int gr_minW;
	public int gr_maxW;
	public float distanziatore;
	public int spazioTraSpikes;
	public float tileSpeed;
	public int nTilesPerBonus_min;
	public int nTilesPerBonus_max;
	public bool levelWithSpikes;
	public int nTileBoccetta;
	public float timeToGetEnemy;
	public int gruppoFlyerN;
	public bool throwBomba;
	public int maxNoEnemy;
	public bool mettiRoccia;
	public float minForzaX;
	public float maxForzaX;
	public float minForzaX_start;
	public float maxForzaX_start;
	public float minForzaX_middle;
	public float maxForzaX_middle;
	public bool levelWithAdunata;
	public bool throwArrow;
	
	public float gemStartDelay;
	public float gemMinAttesaNext;
	public float gemMaxAttesaNext;
	public float minRandValueSpikes;
	
	public bool levelWithBarricate;
	public bool levelWithPulloutSpikes;
	
	public int tile_maxDiffY;
		
	
	/// <summary>
	/// Indexes 0 to 28 must match this order; a shorter list throws ArgumentOutOfRangeException.
	/// </summary>
	public Level_VO ( ArrayList myLev ){		
		
		gr_minW =  giveMeInt(myLev[0]);
		gr_maxW =  giveMeInt(myLev[1]);
		
		distanziatore =  giveMeFloat(myLev[2]);
		spazioTraSpikes =  giveMeInt(myLev[3]);
		
		tileSpeed =  giveMeFloat(myLev[4]);
		
		nTilesPerBonus_min =  giveMeInt(myLev[5]);
		nTilesPerBonus_max =  giveMeInt(myLev[6]);
		
		// A direct cast, so a 0 or 1 number in place of a bool throws.
		levelWithSpikes=  (bool)(myLev[7]);
		nTileBoccetta =  giveMeInt(myLev[8]);
		
		timeToGetEnemy = giveMeFloat(myLev[9]);
		gruppoFlyerN =  giveMeInt(myLev[10]);
		throwBomba = (bool)(myLev[11]);
		maxNoEnemy = giveMeInt(myLev[12]);
		mettiRoccia = (bool)(myLev[13]);
		
		minForzaX = giveMeFloat(myLev[14]);
		maxForzaX = giveMeFloat(myLev[15]);
		
		minForzaX_start = giveMeFloat(myLev[16]);
		maxForzaX_start =  giveMeFloat(myLev[17]);
		
		minForzaX_middle = giveMeFloat(myLev[18]);
		maxForzaX_middle = giveMeFloat(myLev[19]);
		
		levelWithAdunata = (bool)(myLev[20]);
		
		throwArrow = (bool)(myLev[21]);
		
		gemStartDelay=giveMeFloat(myLev[22]);
		gemMinAttesaNext =  giveMeFloat(myLev[23]);
		gemMaxAttesaNext = giveMeFloat(myLev[24]);
		minRandValueSpikes = giveMeFloat(myLev[25]);
		
		levelWithBarricate=(bool)(myLev[26]);
		
		levelWithPulloutSpikes=(bool)(myLev[27]);
		
		tile_maxDiffY = giveMeInt(myLev[28]);
		
	}
	
	/// <summary>
	/// Unboxes the double, narrows it to float and truncates toward zero: 3.9 gives 3 and -2.7
	/// gives -2.
	/// </summary>
	int giveMeInt(object m){
		return (int)(float)(double)m;
		
	}
	
	/// <summary>
	/// Unboxes the double and rounds it to the nearest float.
	/// </summary>
	float giveMeFloat(object m){
		return (float)(double)m;
		
	}
}
