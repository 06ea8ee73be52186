/*
 * Destroys its own GameObject when it enters a trigger collider tagged with GameTags.DEADZONE.
 */
using UnityEngine;

public class KillMeOnDeadZone : MonoBehaviour {

	private GameObject me;
	AudioSource sfx;
	// Use this for initialization
	void Awake(){
				// Caches the object in Awake so the trigger handler can destroy it.
				me = gameObject;
				
		}

	void Start () {
				
	}

	void OnTriggerEnter (Collider col){
		if ( col.CompareTag(GameTags.DEADZONE) ){		
			Destroy(me);
		}
		
	}
}
