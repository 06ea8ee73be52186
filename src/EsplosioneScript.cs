/*
 * Plays a short particle burst with sound. Esplodi turns the emitter on and schedules StopEmit 0.1
 * s later; cancelling first means repeated calls extend the burst. The sound restarts only if it
 * is not already playing.
 */
using UnityEngine;

public class EsplosioneScript : MonoBehaviour {
	
 public GameObject myGameObj;
public AudioSource myAudio;
 public ParticleEmitter myEmitter;
// Use this for initialization
void  Start (){
	
	myGameObj = gameObject;
	myEmitter = particleEmitter;
	myAudio = myGameObj.audio;
}
	
	
	public void  Esplodi (){
			CancelInvoke("StopEmit");
			if(myEmitter){
				if(!myAudio.isPlaying)	myAudio.Play();
				myEmitter.emit= true;
				Invoke("StopEmit",0.1f);
			}
			
			
	}
	
	public void  StopEmit (){
			if(myEmitter){
						myEmitter.emit= false;
		
			}
			
	}
	
	
	
	
	 
	
	
}
