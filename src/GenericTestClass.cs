/*
 * Rocks the main camera around its z axis while GameStats.tile_maxY is lowered to 6, and eases it
 * back to level with the limit restored to 9. A GUI button or StartOscillazione turns the rocking
 * on, and StopOscillazione or the button turns it off. Update does the per-frame stepping. A
 * HOTween sequence of two rotation tweens is also built in Start but left disabled.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


[System.Serializable]
public class GenericTestClass : MonoBehaviour 
{
	public float angolo;
	public float incremento = 0.005f;
	
	public GameObject cam;
	public Sequence mySequence;
	public Transform cubo;
	
	private bool shakeCam = false;
	
	public float galeoneInclina = 20f;
	
	public float lastAngolo;
	private float angle;
	private float angleFin = 15;
	private bool endShake=false;
	
	public virtual void Start ()
	{
		
		cam = Camera.main.gameObject;
		
		// Ten yoyo-inverse loops in real time; autoKillOnComplete is turned off below so the
		// sequence object survives completion and OnEndOscilla only disables it.
		mySequence = new Sequence(  new SequenceParms()
			.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			.Loops( 10,LoopType.YoyoInverse)
			.OnComplete(OnEndOscilla)
				
		);
				
		mySequence.autoKillOnComplete = false; //no sense kill, lo useremo ancora
		
		
		mySequence.Append(  HOTween.To(cam.transform, 2,new TweenParms().Prop("localRotation", new Vector3(0,0, galeoneInclina ) ,false).Ease(EaseType.EaseOutQuint) ) ); 
		mySequence.Append( HOTween.To(cam.transform, 2,new TweenParms().Prop("localRotation", new Vector3(0,0, -galeoneInclina ) ,false) .Ease(EaseType.EaseInQuint)
				.Loops( 10,LoopType.YoyoInverse)) ); //la rotazione è in localrotation
		
			mySequence.enabled = false;
		
	}
	
	public virtual void OnEndOscilla ()
	{
		mySequence.enabled = false;
			
	}
	
	public virtual void OnGUI ()
	{
		bool vero = true;
		// Toggles the rocking: the second press sets endShake so Update levels the camera.
		if (GUI.Button(new Rect(640,30,160,60),"Galeone Oscillante™"))
		{
			Debug.Log("GO");
			if(shakeCam == vero)	
			{
				GameStats.tile_maxY = 9;
				endShake = true; 
				shakeCam = false;
			}
			else
			{
				shakeCam = true;
				GameStats.tile_maxY = 6;
			}
		}
	}
	
		public virtual void StartOscillazione ()
	{	
		shakeCam = true;
		GameStats.tile_maxY = 6;
		
		// Oscillami repeats the same per-frame step as Update while shakeCam is true.
		StartCoroutine("Oscillami");
	}
	
	public virtual void StopOscillazione ()
	{	
		GameStats.tile_maxY = 9;
		endShake = true;
		shakeCam = false;		
	}

	public virtual IEnumerator Oscillami () 
	{
		while(shakeCam)
		{
		angle = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, angleFin, 15*Time.deltaTime);
			
		// eulerAngles.z comes back in 0 to 360, so the -15 side is aimed at and compared as 345;
		// the exact compares work because MoveTowardsAngle lands on the target.
		if(angle == 15)
					angleFin = 345;
		else if(angle == 345)
					angleFin = 15;
				
			
			cam.transform.eulerAngles = new Vector3(0,0,angle);	
		 	yield return null;   
		}
		
	}
	
	public virtual void Update () 
	{
		if(shakeCam)	
		{
			// Steps at 15 degrees per second toward angleFin, flipping between 15 and 345 (that
			// is, -15); a full swing covers 30 degrees and takes about 2 seconds.
			angle = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, angleFin, 15*Time.deltaTime);
			
			if(angle == 15)
					angleFin = 345;
			else if(angle == 345)
					angleFin = 15;
				
			
			cam.transform.eulerAngles = new Vector3(0,0,angle);
		}
		else if(endShake)	
		{
			// After stopping, the camera returns to 0 at the same 15 degrees per second.
			angle = Mathf.MoveTowardsAngle(cam.transform.eulerAngles.z, 0, 15*Time.deltaTime);
			cam.transform.eulerAngles = new Vector3(0,0,angle);
		}
			
	}

	
}
