/*
 * Keeps the credit links in public fields, so they can be set in the inspector. Each click handler
 * opens its matching link with the platform's URL handler.
 */
using UnityEngine;

public class MenuCredits : MonoBehaviour {
	public string linkFb = "http://www.facebook.com/pages/game-adventures/100000000000000";
	public string linkSolvilor = "http://www.studio.example";
	public string linkMoffee = "http://www.facebook.com/pages/game-adventures/100000000000000";
	public string linkSyvovio = "http://www.artist.example/";
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	void OnSolvilorClick() {
		Application.OpenURL(linkSolvilor);
	}
	
	void OnMoffeeClick() {
		Application.OpenURL(linkMoffee);
	}
	
	void OnSyvovioClick() {
		Application.OpenURL(linkSyvovio);
	}
}
