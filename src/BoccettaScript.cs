/*
 * Pickup that stays kinematic until a trigger fires: a player hit sets GameStats.sprinter to
 * SPRINT_POWER and adds one to ScoreContainer.totBottleInRow, a dead-zone hit resets that count to
 * zero, and both then call IsolateMe.
 */
using UnityEngine;

public class BoccettaScript : MonoBehaviour {
	private GameObject gObj;
	public Transform myChild;
	private Transform	myTransform;
	private Rigidbody	myRbody;
	private AudioSource mySfx;
	
	public Vector3 start;                
	public Vector3 end;
	
	public Quaternion start_r;                
	public Quaternion end_r;
	
	
	public float duration = 2.5f;
	
        
	void Start() {
		gObj = gameObject;
		myTransform = transform;
		myRbody = rigidbody;
		myRbody.isKinematic = true;
		myRbody.useGravity = false;
		
		start 			= myChild.position;
		end 			= myChild.position;
		end.y += 5;
		
		start_r 		= myChild.rotation;
		end_r 			= myChild.rotation;
		end_r 			= new Quaternion (0 , 30, 30, 0);
	}
	
	/// <summary>
	/// Each call spins the child about its forward axis at 100 degrees per second of frame time.
	/// </summary>
	void UpdateMe() {
		myChild.Rotate(Vector3.forward * Time.deltaTime * 100);
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag(GameTags.PLAYER)) {
			GameStats.sprinter = GameStats.SPRINT_POWER;
			ScoreContainer.totBottleInRow ++;
			IsolateMe();
		}
		
		if(col.CompareTag(GameTags.DEADZONE)) {
			ScoreContainer.totBottleInRow = 0;
			IsolateMe();
		}
	}
	
	/// <summary>
	/// Unparenting first means the far-off position is in world space and no moving parent can
	/// carry the object back; it is deactivated, not destroyed.
	/// </summary>
	private void IsolateMe() {
		myTransform.parent = null;
		myTransform.position = new Vector3(1000, 1000, 1000);
		gObj.SetActive(false);
	}
}
