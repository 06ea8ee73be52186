using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Holds only empty hooks.
/// </summary>
[System.Serializable]
public class BoccettaSuGiu : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void Main () {
	}
}
