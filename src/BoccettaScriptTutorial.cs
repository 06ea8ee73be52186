/*
 * Tutorial version of the pickup, driven by GameStats.tutorialStep: it scrolls left only during
 * step 5.2, disappears at step 9, and on player contact grants attracter and sprint power and
 * advances the tutorial to step 6.
 */
using UnityEngine;

public class BoccettaScriptTutorial : MonoBehaviour {
	private GameObject gObj;
	private Transform	myTransform;
	private Rigidbody	myRbody;
	private AudioSource mySfx;
	
	public Vector3 startPos;
	
	void Start() {
		gObj = gameObject;
		myTransform = transform;
		myRbody = rigidbody;
		myRbody.isKinematic = true;
		myRbody.useGravity = false;
		startPos = myTransform.position;
		// The respawn point keeps the start height and depth but sits at GameStats.bordoDestro
		// plus 10 on x.
		startPos.x = GameStats.bordoDestro + 10;
	}
			
	// Update is called once per frame
	void Update () {
		if(GameStats.tutorialStep == 5.2F) {
			myTransform.Translate(new Vector3(-GameStats.currentTileSpeed * Time.deltaTime, 0, 0));
		}
		
		if(GameStats.tutorialStep == 9) {
			Destroy(gObj);
		}
		
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag(GameTags.PLAYER)) {
			GameStats.attracter = GameStats.attracterConst;
			GameStats.sprinter = GameStats.SPRINT_POWER;
			GameStats.tutorialStep = 6;
			Destroy(gObj);
		}
		
		if(col.CompareTag(GameTags.DEADZONE)) {
			// Missing the pickup sends it back to startPos, so it scrolls past again while the
			// step is still 5.2.
			myTransform.position = startPos;
		}
	}
}
