using UnityEngine;

public class ElementId : MonoBehaviour {
	/// <summary>
	/// Holds only an id set in the inspector; Start does nothing.
	/// </summary>
	public int myId;

	// Use this for initialization
	void Start () {
	
	}
}
