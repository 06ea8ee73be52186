/*
 * Builds a reusable HOTween sequence in Start that moves this object to (0, 10, its z), eased over
 * 0.4 s then 0.15 s, played twice as a yoyo; ComeSaverLight plays the sound, places the cylinder
 * under the hero and restarts the sequence.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FallingSaverLight : MonoBehaviour {
	public GameObject cylinder;
	private Transform myTrans;
	private Transform cylinderTrans;
	private AudioSource myAudio;
	
	private Sequence cylinderTw;
	
	void Start() {
		myTrans = transform;
		myAudio = audio;
		
		// AutoKill(false) keeps the sequence alive after it finishes so Restart can replay it.
		cylinderTw = new Sequence(new SequenceParms().AutoKill(false).Loops(2, LoopType.Yoyo));
		
		cylinderTw.Insert(
			0,
			HOTween.To( myTrans, 0.4f, new TweenParms().Prop( "position", new Vector3(0, 10, myTrans.position.z ),false )
		          .Ease( EaseType.EaseOutSine ))
		);
		cylinderTw.Append(HOTween.To(myTrans,0.15f,new TweenParms().Prop("position",new Vector3(0,10,myTrans.position.z),false)));
		
		cylinderTrans = cylinder.transform;
		
		
		
		
		// Sequence and cylinder start off until ComeSaverLight turns them on.
		cylinderTw.enabled = false;
		cylinder.SetActive(false);
	}
	
	private void ComeSaverLight() {
		myAudio.Play();
		
		// While the sequence is still moving this transform, only the sound plays and the tween is
		// not restarted.
		if(cylinderTw.IsTweening(myTrans)) {
		}
		else {
			Vector3 hPos = GameStats.hero.transform.position;
			cylinderTrans.localPosition = new Vector3(hPos.x, 0, 3);
			cylinder.SetActive(true);
			cylinderTw.enabled = true;
			cylinderTw.Restart();
		}
	}
}
