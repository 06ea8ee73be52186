/*
 * Picks a random bonus type for a pickup and gives it the matching tag and sprite. Each time the
 * object is enabled or started, ChangeRandomBonus draws Random.value and uses shared GameStats
 * state to choose one of several cumulative-probability ladders. That state covers helmet energy,
 * the last bonus taken, shield time, the current level and the game mode. After a 0.2 s wait it
 * passes the chosen name to ChangeTypeBonus, which tags gfx and points the PixelPerfect sprite at
 * that bonus's atlas cell. When taken, the pickup is detached, deactivated and parked far away
 * rather than destroyed; DestroyMyBonus is what removes it.
 */
using UnityEngine;
using System.Collections;

public class BonusGenericoScript : MonoBehaviour {
		/// <summary>
		/// Child object that carries the PixelPerfect sprite and receives the bonus name as its
		/// tag.
		/// </summary>
		public GameObject gfx;
		public GameObject next;
		/// <summary>
		/// Sprite component whose startSpritePos selects which atlas cell is shown.
		/// </summary>
		private PixelPerfect script_pp;
		private Transform myTransform;
		private GameObject myGameObj;
		private AudioSource mySfx;
		int minRangeX;
		int maxRangeX = 7;
		int minRangeY = 1;
		int maxRangeY = 2;
		private string alert ="il max sul Range è INT-non lo considera!";
		private int spite_txt_w = 256;
		private int spite_txt_h = 256;
		
		public void Start(){
			myTransform = transform;
			myGameObj = gameObject;
			script_pp = gfx.GetComponent(typeof(PixelPerfect)) as PixelPerfect;
			StartCoroutine(ChangeRandomBonus());
		}
		
		public  IEnumerator ChangeRandomBonus (){
			// Each ladder compares against cumulative upper bounds, so the width of a band is its
			// chance: for example, 0.20 < quale <= 0.30 gives BonusBomba, a 10% chance.
			float quale = Random.value;
			string qualeStr = null;
			
			
			// This branch is taken when the player already has helmet energy, has just taken a
			// helmet, or is below level 3.
			if (GameStats.cascoEnergy > 0 || 
				GameStats.BonusPreso == "BonusCascoA" || 
				GameStats.BonusPreso == "BonusCascoOro" ||
				GameStats.currentLevel<3
				){
					// Extreme mode still uses the full ladder here, helmets included.
					if (GameStats.currentGameMode == GameStats.MODE_EXTREME){
					if(quale <= 0.20f) qualeStr = "BonusCuoreRosso";
					else if(quale <=0.30f) qualeStr = "BonusBomba";
					else if(quale <=0.50f) qualeStr = "BonusTerremoto";
					else if(quale <=0.59f) qualeStr = "BonusFallingSaver";
						else if(quale <=0.63f) qualeStr = "BonusBoccettaXFissa";
					else if(quale <=0.67f) qualeStr = "BonusScudoEnergia";
						else if(quale <=0.70f) qualeStr = "BonusScudoEnergiaMaxi";
					else if(quale <=0.76f) qualeStr = "BonusProiettili";
					else if(quale <=0.80f) qualeStr = "BonusProiettiliFire";
					else if(quale <=0.84f) qualeStr = "BonusProiettiliIce";
					else if(quale <=0.89f) qualeStr = "BonusCuorePietra";
					else if(quale <=0.92f) qualeStr = "BonusCuorePietraX2";
					else if(quale <=0.97f) qualeStr = "BonusCascoA";
					else if(quale <=1.00f) qualeStr = "BonusCascoOro";
				}
				else {
					// Outside extreme mode only four bonuses can appear: red heart 40%, shield
					// 25%, bullets 17% and stone heart 18%.
					if(quale <= 0.40f) qualeStr = "BonusCuoreRosso";
					else if(quale <=0.65f) qualeStr = "BonusScudoEnergia";
						else if(quale <=0.82f) qualeStr = "BonusProiettili";
						else if(quale <=1.00f) qualeStr = "BonusCuorePietra";
				}
			}
			else if(GameStats.tempoScudoEnergia > 0 ||
					GameStats.BonusPreso == "BonusScudoEnergia" || 
					GameStats.BonusPreso == "BonusScudoEnergiaMaxi"){
				// With a shield active or just taken, both shield bonuses and both helmets are
				// left out of this ladder.
				if(quale <= 0.20f) qualeStr = "BonusCuoreRosso";
					else if(quale <=0.30f) qualeStr = "BonusBomba";
					else if(quale <=0.50f) qualeStr = "BonusTerremoto";
					else if(quale <=0.60f) qualeStr = "BonusFallingSaver";
						else if(quale <=0.70f) qualeStr = "BonusBoccettaXFissa";
					else if(quale <=0.80f) qualeStr = "BonusProiettili";
					else if(quale <=0.85f) qualeStr = "BonusProiettiliFire";
					else if(quale <=0.90f) qualeStr = "BonusProiettiliIce";
					else if(quale <=0.97f) qualeStr = "BonusCuorePietra";
					else if(quale <=1.00f) qualeStr = "BonusCuorePietraX2";
			}
			
			else if (GameStats.BonusPreso == "BonusProiettiliFire" || 
				GameStats.BonusPreso == "BonusProiettiliIce"){
				// After fire or ice bullets were taken, every bullet bonus is left out.
				if(quale <= 0.20f) qualeStr = "BonusCuoreRosso";
					else if(quale <=0.30f) qualeStr = "BonusBomba";
					else if(quale <=0.50f) qualeStr = "BonusTerremoto";
					else if(quale <=0.60f) qualeStr = "BonusFallingSaver";
						else if(quale <=0.70f) qualeStr = "BonusBoccettaXFissa";
						else if(quale <=0.75f) qualeStr = "BonusScudoEnergia";
						else if(quale <=0.80f) qualeStr = "BonusScudoEnergiaMaxi";
					else if(quale <=0.89f) qualeStr = "BonusCuorePietra";
					else if(quale <=0.92f) qualeStr = "BonusCuorePietraX2";
					else if(quale <=0.97f) qualeStr = "BonusCascoA";
					else if(quale <=1.00f) qualeStr = "BonusCascoOro";
				}
			else if(GameStats.currentLevel == 4 ||
						GameStats.currentLevel == 7 ||
						GameStats.currentLevel == 11) {
							// On levels 4, 7 and 11, a first draw below 0.25 forces
							// BonusFallingSaver. Otherwise a second draw feeds the full ladder, so
							// falling saver's total chance is 0.25 + 0.75 × 0.09 = 0.3175.
							if (quale >= 0.25f){
								quale = Random.value;
							if(quale <= 0.20f) qualeStr = "BonusCuoreRosso";
								else if(quale <=0.30f) qualeStr = "BonusBomba";
								else if(quale <=0.50f) qualeStr = "BonusTerremoto";
								else if(quale <=0.59f) qualeStr = "BonusFallingSaver";
								else if(quale <=0.63f) qualeStr = "BonusBoccettaXFissa";
								else if(quale <=0.67f) qualeStr = "BonusScudoEnergia";
								else if(quale <=0.70f) qualeStr = "BonusScudoEnergiaMaxi";
								else if(quale <=0.76f) qualeStr = "BonusProiettili";
								else if(quale <=0.80f) qualeStr = "BonusProiettiliFire";
								else if(quale <=0.84f) qualeStr = "BonusProiettiliIce";
								else if(quale <=0.89f) qualeStr = "BonusCuorePietra";
								else if(quale <=0.92f) qualeStr = "BonusCuorePietraX2";
								else if(quale <=0.97f) qualeStr = "BonusCascoA";
								else if(quale <=1.00f) qualeStr = "BonusCascoOro";
							}
							else qualeStr = "BonusFallingSaver";
			}
			else {
				// Random.value can return 1.0, and every ladder ends at <= 1.00, so each branch
				// assigns a name.
				if(quale <= 0.20f) qualeStr = "BonusCuoreRosso";
					else if(quale <=0.30f) qualeStr = "BonusBomba";
					else if(quale <=0.50f) qualeStr = "BonusTerremoto";
					else if(quale <=0.59f) qualeStr = "BonusFallingSaver";
					else if(quale <=0.63f) qualeStr = "BonusBoccettaXFissa";
					else if(quale <=0.67f) qualeStr = "BonusScudoEnergia";
					else if(quale <=0.70f) qualeStr = "BonusScudoEnergiaMaxi";
					else if(quale <=0.76f) qualeStr = "BonusProiettili";
					else if(quale <=0.80f) qualeStr = "BonusProiettiliFire";
					else if(quale <=0.84f) qualeStr = "BonusProiettiliIce";
					else if(quale <=0.89f) qualeStr = "BonusCuorePietra";
					else if(quale <=0.92f) qualeStr = "BonusCuorePietraX2";
					else if(quale <=0.97f) qualeStr = "BonusCascoA";
					else if(quale <=1.00f)  qualeStr = "BonusCascoOro";
				}
			
			
			// The bonus is chosen from GameStats values before this wait; the sprite change
			// happens only after it.
			yield return new WaitForSeconds( 0.2f );
			
			// On first activation OnEnable runs before Start, so the coroutine it starts can reach
			// this point before Start has filled these fields.
			if(!myTransform) myTransform = transform;
			if(!myGameObj) myGameObj = gameObject;
			// The sprite is looked up among this object's children here, not through gfx as in
			// Start.
			script_pp = GetComponentInChildren(typeof(PixelPerfect)) as PixelPerfect;
			
			int n_x=0;
			int n_y=0;
			ChangeTypeBonus(qualeStr); 
		
		}
		
		public void ChangeTypeBonus(string qualeStr)
		{
			// This is looked up again on every call, so outside callers such as the tutorial can
			// use the method without depending on Start or the coroutine.
			script_pp = GetComponentInChildren(typeof(PixelPerfect)) as PixelPerfect;
			
			int x_start = 0;
			int y_start = 0;

			// Unity rejects a tag that is not defined in the project's tag list, so each bonus
			// name used here needs a matching tag.
			gfx.tag = qualeStr;
			// A name with no case leaves both offsets at 0,0. BonusCinghiale and BonusAttaccoSwipe
			// are never drawn randomly and are reached only by direct calls to this method.
			switch(qualeStr){
			case "BonusCuoreRosso":
                x_start = 0;
                y_start = 216; 
				break;
			case "BonusCuorePietra":
                x_start = 48;
                y_start = 216;
				break;
			case "BonusCuorePietraX2":
                x_start = 48;
                y_start = 160;
				break;
			case "BonusCascoA":
                x_start = 96;
                y_start = 216;
				break;
			case "BonusCascoOro":
                x_start = 96;
                y_start = 160;
				break;

			case "BonusScudoEnergia":
                x_start = 192;
                y_start = 16;
				break;
			case "BonusScudoEnergiaMaxi":
                x_start = 144;
                y_start = 16;
				break;
			
			case "BonusProiettili":
                x_start = 192;
                y_start = 112;
				break;
			case "BonusProiettiliIce":
                x_start = 96;
                y_start = 112;
				break;
			case "BonusProiettiliFire":
                x_start = 144;
                y_start = 112;
				break;
			case "BonusCinghiale":
                x_start = 144;
                y_start = 216;
				break;
			case "BonusBomba":
                x_start = 0;
                y_start = 112;
				break;
			case "BonusTerremoto":
                x_start = 48;
                y_start = 112;
				break;
			case "BonusAttaccoSwipe":
                x_start = 0;
                y_start = 64;
				break;	
			case "BonusFallingSaver":
				x_start = 48;
                y_start = 16;
				break;	
			case "BonusBoccettaXFissa":
				x_start = 0;
                y_start = 16;
				break;				
			}
				
			// Atlas columns step by 48 (0, 48, 96, 144, 192). Reset is called only after both
			// coordinates are written.
			script_pp.startSpritePos.x =x_start;
			script_pp.startSpritePos.y =y_start;
			script_pp.Reset();
		}
		/// <summary>
		/// Runs every time a pooled pickup is reactivated, so each reuse draws a fresh bonus.
		/// </summary>
		public void OnEnable(){
			
			StartCoroutine(ChangeRandomBonus());
		}
		
		public void OnTaken(){
			IsolateMe();
		}
		
		/// <summary>
		/// Detaching stops the pickup from following its former parent. Deactivating and moving it
		/// to (1000,1000,1000) hides it while keeping it available for reuse.
		/// </summary>
		public void IsolateMe () 
		{
			myTransform.parent =null;
			myGameObj.SetActive(false);
			myTransform.position = new Vector3(1000,1000,1000);
		}
		
		public void DestroyMyBonus () 
		{
			// Destroys the whole GameObject, not just this component.
			Destroy(myGameObj);
		}
		
		
}
