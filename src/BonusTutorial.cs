/*
 * Drives the tutorial's shield pickup. Four seconds after Start it is placed just past the right
 * edge and set to the energy-shield sprite through BonusGenericoScript. It scrolls left only at
 * tutorial step 6.2 and wraps until the player touches it. Touching it sets the sprint value and
 * advances the tutorial to step 7; reaching step 9 removes it.
 */
using UnityEngine;

public class BonusTutorial : MonoBehaviour {
	
	public BonusGenericoScript scp;
	public GameObject gObj;
	public Transform myTransform;
	// Use this for initialization
	void  Start (){
		gObj = gameObject;
		myTransform = transform;
		
		Invoke("UpdateTutorialBonus",4f);
	}
	
	public void UpdateTutorialBonus(){

		myTransform.position = new Vector3(GameStats.bordoDestro + 10, myTransform.position.y, 20);
		scp.ChangeTypeBonus("BonusScudoEnergia");
	}
	
	// Update is called once per frame
	void  Update (){
		// This is an exact float comparison, so it holds only while tutorialStep is assigned
		// exactly 6.2f.
		if(GameStats.tutorialStep == 6.2f) {
			myTransform.Translate(new Vector3(-GameStats.currentTileSpeed * Time.deltaTime,0,0));
		}
			
		
		// Once the pickup is more than 5 units past the left edge, it jumps back 10 units beyond
		// the right edge.
		if (myTransform.position.x<GameStats.bordoSin-5){
			Vector3 pos = myTransform.position;
			pos.x=GameStats.bordoDestro+10 ;
			myTransform.position = pos;
		}
		
		 if (GameStats.tutorialStep ==9) Destroy(gObj);
	}
	
	public void OnTriggerEnter(Collider col) {
	    if (col.CompareTag(GameTags.PLAYER)){
					GameStats.sprinter = GameStats.SPRINT_POWER;
	        GameStats.tutorialStep = 7;
			Destroy(gObj);
		}
   	}
	
	
	
}
