/*
 * Runs a loading screen. It shows a random tip, spins the circle sprite each frame and loads the
 * game scene asynchronously. The shared counter tot_showLoading makes the first showing play a
 * sound and wait three seconds before loading, while later showings start loading at once.
 */
using UnityEngine;
using System.Collections;

public class LoadingGame : MonoBehaviour {
	public AudioSource sfxZeel;
	private AsyncOperation async;
	public UISprite skull;
	public UISprite cerchio;
	public UILabel label;
	public UILabel labelTips;
	public string[] arrTips;
	public string tipsTitolo = "GAME TIPS";
	
	public float speed = 10.0f;
	
	// Use this for initialization
	void Start () {
		if(ScoreContainer.tot_showLoading==0) {
			Invoke("StartGame",3);
			sfxZeel.Play();
		}
		else {
			StartGame();
		}
		
		// The counter is raised on every showing, so only the first one counts as first.
		ScoreContainer.tot_showLoading++;
		
		//mostra un tips
		string testo = "LEFT TAP: JUMP";
		
		// With int arguments the upper bound is excluded, so the index runs from 0 to Length-1. An
		// empty arrTips makes this access throw.
		testo = arrTips[Random.Range(0,arrTips.Length)];
		// The colour tag shows the title in red, with the tip on the next line.
		labelTips.text = "[ff0000]"+tipsTitolo+"[-]\n"+testo;
	}
	
	void StartGame() {
		StartCoroutine("GoToGame");
	}
	
	IEnumerator GoToGame() {
		if(ScoreContainer.tot_showLoading==0) {
			yield return new WaitForSeconds(2.0f);
		}
		
		async = Application.LoadLevelAsync("5Game_WORLD1");
		// Yielding the AsyncOperation resumes this coroutine only when the scene has loaded.
		yield return async;
	}
 
	// Update is called once per frame
	void Update () {
		// Rotates speed degrees per second around Z, and only if a circle sprite is assigned.
		if(cerchio) {
			cerchio.transform.Rotate (new Vector3 (0, 0, speed*Time.deltaTime));
		}
	}
}
