/*
 * Handles full-screen color fades through iTween's camera fade overlay. Start fades in from black
 * and stores the world position of the screen corner in GameStats, and the public methods swap the
 * overlay texture to white, red or black and fade from or to it.
 */
using UnityEngine;
using System.Collections;

public class FadeCameraGame : MonoBehaviour {
	
	public Texture2D cameraTextureNera;
	public Texture2D cameraTextureBianca;
	public Texture2D cameraTextureRossa;
	
	Hashtable ht;
	public float tempoFadeBianco=0.4f;
	public Color bgColor = Color.black;
	
	bool endFadeWhite=true;
	
	
	
	void Start () {
		var origFar=camera.farClipPlane;
		
		if (camera){
			camera.backgroundColor = bgColor;
			camera.farClipPlane =0.4f;
		}
		
		// Converts the top-right screen corner at depth 0 to a world point.
		GameStats.screenSize=camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		
		// Adds the black overlay at depth 200, then fades it away over 1 second.
		iTween.CameraFadeAdd ( cameraTextureNera,200);
		iTween.CameraFadeFrom(2,1);
		
		
		camera.farClipPlane=origFar;
		
	
		// Settings for the white flash: amount 0.6, time tempoFadeBianco and an oncomplete
		// callback named onEndFade.
		ht = new Hashtable();
		ht["amount"]=0.6f;
		ht["time"]=tempoFadeBianco;
		ht["oncomplete"]="onEndFade";
		
	}
	
	public void FadeDaBianco(){
		iTween.CameraFadeSwap ( cameraTextureBianca  );
		iTween.CameraFadeFrom(ht  );
	}
	
	public void FadeDaRosso(){
		iTween.CameraFadeSwap ( cameraTextureRossa  );
		iTween.CameraFadeFrom(0.6f,tempoFadeBianco  );
	}
	
	public void FadeDaNero(){
		iTween.CameraFadeSwap ( cameraTextureNera  );
		iTween.CameraFadeFrom(0.6f,tempoFadeBianco  );
	}
	
	/// <summary>
	/// Fades to a fully opaque black over tempoFadeBianco.
	/// </summary>
	public void FadeToNero(){
		iTween.CameraFadeSwap ( cameraTextureNera  );
		iTween.CameraFadeTo(1,tempoFadeBianco );
	}
	
	/// <summary>
	/// Logs and sets endFadeWhite to true.
	/// </summary>
	void onEndFade(){
		Debug.Log("onEndFade "+endFadeWhite);  
		endFadeWhite=true;
	}
}
