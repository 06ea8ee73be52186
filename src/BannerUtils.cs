/*
 * Process-wide ad settings kept as public statics: an ad-free flag, an in-game time, RevMob app
 * IDs per platform, game-over counters per mode, a show threshold and a timeout. The class has no
 * methods of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class BannerUtils : MonoBehaviour {
	public static bool adFree = false;
	public static float inGameTime = 45f;

	/// <summary>
	/// Keyed by the platform names "Android" and "IOS".
	/// </summary>
	public static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>() { 
		{ "Android", "YOUR_REVMOB_ANDROID_APP_ID" },
		{ "IOS", "YOUR_REVMOB_IOS_APP_ID" }
	};


	//////////REVMOB///////////// 
	public static int contaBannerGameOver=0;
	public static int contaBannerGameOverExtreme=0;
	public static int contaBannerGameOverInfinity=0;
	public static int contaBannerGameOverTurbo=0;

	/// <summary>
	/// Shared by all four game-over counters above.
	/// </summary>
	public static int maxToShowBanner=4;

	public static bool showRevmob=true;

	public static int timeOut=3;
	//////////////////////// 


} // end BannerUtils class
