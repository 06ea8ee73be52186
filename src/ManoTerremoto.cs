/*
 * Animates a hand that rises to the screen centre, tilts back, slaps forward while a halo grows,
 * then retreats. SetupMe runs 0.3 s after Start and computes the end point at screen centre and
 * the start point far below. SlapScreen builds one HOTween sequence and restarts it on later
 * calls. Its tweens ignore timeScale, so they play even when the game is slowed. When the sequence
 * completes, NowOut plays the sound and sends the hand back; OnManoFuori then restores timeScale
 * to 1.
 */
using UnityEngine;

using Holoville.HOTween;
    
public class ManoTerremoto : MonoBehaviour {
	public GameObject mano3D;
	 public Vector3 startPos;
	 public Vector3 endPos;
		
		private Transform myTrans;
		private AudioSource myAudio;
	private Sequence  mySequence;
	
	public GameObject alone;
	private Transform aloneTrans;
	
	public  void  Start (){
		
		myTrans = transform;
		myAudio=audio;
		aloneTrans=alone.transform;
		Invoke("SetupMe",0.3f);
    }
	
	public  void  SetupMe (){
		// For a 1024×768 screen, endPos becomes (512, 384, 17) and startPos (512, -1536, 17).
		endPos = GameStats.screenSize*0.5f;
				endPos.z=17;
				startPos = endPos;
				startPos.y=-GameStats.screenSize.y*2;
		
				myTrans.position=startPos;
	}
	
	public  void  SlapScreen (){
		aloneTrans.localScale=new Vector3(1,1,1);
		myTrans.position=startPos;
		myTrans.localRotation = Quaternion.identity;
		// Positions are reset by hand before a restart. The sequence keeps the endPos value it
		// copied when built, because Vector3 is a value type.
		if(mySequence!=null) mySequence.Restart(); else{
		mySequence = new Sequence(new SequenceParms().OnComplete(NowOut)
									.UpdateType(UpdateType.TimeScaleIndependentUpdate)
						);
		// Keeps the completed sequence alive so the Restart branch can reuse it.
		mySequence.autoKillOnComplete = false;
    	mySequence.Insert(0, HOTween.To( myTrans,0.4f, new TweenParms().Prop("position", endPos).Ease(EaseType.EaseOutQuint)));
		// The timings overlap: tilt to -60 runs from 0.4 to 0.7 s, the slap to 30 runs from 0.7 to
		// 0.8 s, the halo scales from 0.7 to 1.0 s, and the halo moves at 0.8 s.
		mySequence.Insert(0.4f, HOTween.To( myTrans,0.3f, new TweenParms().Ease(EaseType.EaseOutQuint).Prop("localRotation", new Vector3(-60,0,0))));
		
		mySequence.Insert(0.8f,HOTween.To( aloneTrans,0.05f,
				new TweenParms().
				Ease(EaseType.EaseOutQuint).
				Prop("position", new Vector3(0,0,28),true)
			));
		mySequence.Insert(0.7f,HOTween.To( aloneTrans,0.3f,
				new TweenParms().
				Ease(EaseType.EaseInQuint).
				Prop("localScale",new Vector3(40,40,1))
			));
		mySequence.Insert(0.7f, HOTween.To( myTrans,0.1f, new TweenParms().Ease(EaseType.EaseInQuint).Prop("localRotation", new Vector3(30,0,0))));
		mySequence.Play();
		}

    }
	
	public  void  NowOut (){
			myAudio.Play();
		HOTween.To( myTrans,0.7f, new TweenParms().Prop("position", startPos).Ease(EaseType.EaseOutQuint).Delay(0.3f).OnComplete(OnManoFuori).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		Vector3 alonePos = aloneTrans.position;
		// The halo is pushed to z -10 and its scale reset after the slap.
		alonePos.z=-10;
		aloneTrans.position = alonePos;
		aloneTrans.localScale=new Vector3(1,1,1);
    }
	
	
	public  void OnManoFuori(){
		// GameStats keeps its own copy of the time scale, so both values are set together.
		GameStats.current_timeScale=Time.timeScale=1;
 	}
	
	
	
	public void StopMeToKill () 
	{
		CancelInvoke("SetupMe");
		
		 if(mySequence!=null){
    		if (mySequence != null) {
        		mySequence.Pause();
    		}
		}
		// Kills every tween on both transforms, including the return tween started in NowOut.
		HOTween.Kill(myTrans);
		HOTween.Kill(aloneTrans);
		
		Destroy(alone);
		myAudio.Stop();
	} 
	
}
