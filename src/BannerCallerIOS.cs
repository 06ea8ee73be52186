using UnityEngine;

public class BannerCallerIOS : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Removes its own object as soon as it starts, doing nothing else.
		Destroy(gameObject);
	}
}
