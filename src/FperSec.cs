using UnityEngine;

[System.Serializable]
public class FperSec : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	
	float h;
	float w;
	public GameObject ui;




	public void Start() {
		timeleft = updateInterval;
		
		w = Screen.width;
		h = Screen.height;
		
		
	}
	
	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime counts frames per second of game time, so a timeScale of
		// 0, which also stops deltaTime, adds nothing.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0 )
		{
			// display two fractional digits (f2 format)
			guiText.text = (accum/frames).ToString("f2");
			
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
			

			
		}
	}
	
	
}
