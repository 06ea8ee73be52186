using UnityEngine;

/// <summary>
/// Tag names shared by every script that looks objects up by tag; each value has to match a tag
/// defined in the Unity project exactly, since a lookup with an unknown tag fails at runtime.
/// </summary>
public class GameTags : MonoBehaviour
{
	public static string UNTAGGED 	= "Untagged";
	
	/// <summary>
	/// Only this string is used in ResetForNewGame to find the player, so renaming it without
	/// renaming the scene tag leaves hero null.
	/// </summary>
	public static string PLAYER 	= "Player";
	
	public static string DEADZONE	= "DeadZone";
	
	public static string ENEMYSWIPE = "EnemySwipe";
	
	public static string ENEMYFRECCINA = "EnemyFreccina";
	
	public static string ENEMY 		= "Enemy";
	
	public static string ENEMYGFX		= "EnemyGfx";  // x dire ai nemici di non stoppare la corsa
	
	public static string ENEMYFLYER		= "EnemyFlyer";  // x dire ai nemici di non evitare il player in discesa
	
	public static string ENEMYIMMORTAL = "EnemyImmortal";
	
	public static string ENEMYROCCE	= "EnemyRocce"; // dice ai nemici di nonfare arresto brusco, li fa solo rallentare per la velocita
	
	public static string ENEMYTUTORIAL= "EnemyTutorial";
	
	public static string ENEMYBARRICATA="EnemyBarricata";
	
	public static string PROIETTILE 	= "Proiettile";
	
	public static string BOCCETTA  	= "Boccetta";
	
	public static string BOCCETTAMACCHIA  	= "BoccettaMacchia";
	
	public static string BOCCETTAOSCILLA  	= "BoccettaOscilla";
	
	public static string MANONA  	= "Manona";
	
	public static string BONUSGEMMA  	= "BonusGemma";
	
	public static string TRIGGERPLAYER 	= "TriggerPlayer"; // x scena in scena 8
	
	public static string TRIGGERNEARHERO   = "TriggerNearHero";
	
	public static string ESPLOSIONENEMICO   = "EsplosioneNemico";
	
	public static string BORDOSIN = "BordoSin";
	
	public static string SEGNADITO = "SegnaDito"; // x far muovere la mossa durante il tutorial!!
	
	
	public static string AREAURTOSWIPE = "AreaUrtoSwipe";
	
	public static string TILE01  = "Tile01";
	
	/// <summary>
	/// ResetForNewGame finds the tiles container through this tag, so it must match the tag on
	/// exactly the intended object.
	/// </summary>
	public static string TILESBOX  = "TilesBox";
	
	public static string SPIKES = "Spikes";
	
	public static string POPINGSPIKES = "PopingSpikes";
	
	public static string MANOSLAPSCREEN = "ManoSlapScreen";
	
	public static string MOSSE = "Mosse";
	
	public static string GIGANTEGIALLO = "GiganteGiallo"; // x scena 8
	
	public static string GESTORELIVELLI = "GestoreLivelli"; /// prox da tile x fermare le tile quand il player sta morendo masticato
}
