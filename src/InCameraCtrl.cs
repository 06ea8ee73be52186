/*
 * Logs this object's name and enables the component only while its renderer is visible to a
 * camera.
 */
using UnityEngine;

public class InCameraCtrl : MonoBehaviour {

	void Start () {
Debug.Log("______________________________________________" + gameObject.name);
	
	}
	
	void OnBecameVisible() {
	    Debug.Log("OnBecameVisible " + gameObject.name);
		enabled = true;
	}
	
	void OnBecameInvisible() {
	    Debug.Log("OnBecameInvisible " + gameObject.name);
		enabled = false;
	}
}
