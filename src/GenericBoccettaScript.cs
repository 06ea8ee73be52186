/*
 * A bottle pickup that stays kinematic and ignores gravity. When it touches a TILE01 collider it
 * becomes that tile's child and moves with it; touching the player or a deadzone passes it to
 * Spawner.Destroy.
 */
using UnityEngine;

public class GenericBoccettaScript : MonoBehaviour {
	public GameObject gObj;
	public Transform myTransform;
	
	public Rigidbody myRbody;
	// Use this for initialization
	public void  Start (){
		gObj=gameObject;
		myTransform = transform;
		myRbody = this.rigidbody;
		myRbody.isKinematic=true;
		myRbody.useGravity=false;
	}
	
	
	public void OnTriggerEnter(Collider col) {
		
		if (col.CompareTag(GameTags.TILE01)) {
				myTransform.parent =col.transform ; 
				myRbody.isKinematic=true;
				myRbody.useGravity=false;
		} 
		
		if (col.CompareTag(GameTags.PLAYER)) {
				//DESTROY ME
				Spawner.Destroy(gObj);
		} 
		
		if (col.CompareTag(GameTags.DEADZONE)) {
				//DESTROY ME
				Spawner.Destroy(gObj);
		}
	    
   }
	
		
}
