/*
 * Holds the object still, without physics, until it enters a TILE01 trigger, where it is parented
 * to that tile so it rides along with it; touching the player or a dead zone destroys it.
 */
using UnityEngine;

public class BoccettaMalusScript : MonoBehaviour {
	private GameObject gObj;
	public Transform myChild;
	private Transform	myTransform;
	private Rigidbody	myRbody;
	
	void Start() {
		gObj = gameObject;
		myTransform = transform;
		myRbody = rigidbody;
		myRbody.isKinematic = true;
		myRbody.useGravity = false;
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag(GameTags.TILE01)) {
			
			// movement on the same graphic axis of the tile
			this.myTransform.parent = col.transform;
			// disable physics
			this.myRbody.isKinematic = true;
			this.myRbody.useGravity = false;
		}
		
		// The player and dead-zone checks are separate ifs, so either tag alone ends the object.
		if(col.CompareTag(GameTags.PLAYER)) {
			Destroy(gObj);
		}
		
		if(col.CompareTag(GameTags.DEADZONE)) {
			Destroy(gObj);
		}
	}
}
