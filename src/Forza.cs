/*
 * Pushes its rigidbody with an explosion force once on Start and upward by spinta on each left
 * mouse press.
 */
using UnityEngine;

public class Forza : MonoBehaviour {
	public float spinta = 10000000;
	public float radius = 5.0F;
	public float power = 10.0F;
	
	void Start () {

		rigidbody.AddExplosionForce(1000000, transform.position, 0, 3.0F);
	}
	
	
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Debug.Log ("DONE");
			rigidbody.AddForce(Vector3.up * spinta );
		}
	}
}
