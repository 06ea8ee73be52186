/*
 * Static colors shared by name: darknessColor is 80% grey, and the rest are Unity presets.
 */
using UnityEngine;

public class GameColors : MonoBehaviour {
	
	public static Color darknessColor = new Color(0.8f,0.8f,0.8f);
	public static Color sunTileColor = Color.white;
	
	public static Color colorTerremoto = Color.grey;
	public static Color enemyKillColor = Color.red;

}
