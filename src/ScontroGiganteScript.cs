/*
 * Drives a giant's scripted attack with HOTween, moving the root transform while rotating and
 * scaling its child model. StartAttack runs an intro pass across the back and then chains into
 * OnEndIntroRun's drop. AttackFromSky skips the intro and drops from the sky after a 2.5 s Invoke.
 * The landing callback (OnEndCaduta) broadcasts fall and quake messages and shakes the camera.
 * When the drop sequence ends, NowRun turns the giant toward the camera and enables multi-press on
 * the object found by tag. EndAttack and SpintaToKill tween it away, and ResetGigante hides it
 * again; StopMeToKill cancels any of this.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class ScontroGiganteScript : MonoBehaviour {
	public GameObject child;
	/// <summary>
	/// Y angles for the child's facing: r_backRun during the intro run, r_backGuardaHero for the
	/// drop sequences, r_frontRun when it lands.
	/// </summary>
	public float r_backGuardaHero = 233;
	public float r_backRun = 94;
	public float r_frontRun = -10;

	Transform myTrans;
	Transform childTrans;
	Quaternion startRotation;
	public Animation myAnims;
	/// <summary>
	/// Z depths for each phase: backtZ for the intro, middleZ where the drop starts, frontZ for the
	/// landing. The landing uses height centerY, and the intro starts 3 units below it.
	/// </summary>
	public float backtZ = 34;
	public float middleZ = 33;
	public float frontZ = 10;
	public float centerY = 10;
	AudioSource myAudio;
	GameObject myCamObj;
	Sequence mySequence;

	public string aniAttackJump = "attackJump";
	public string aniRun = "run";
	public string aniRunJump = "runJump";
	public string aniCharge = "charge";

	public AudioSource sfxAtterraggio;
	GameObject mosseObj;
	public ParticleEmitter sparks;

	public GameObject fuocoSotto;
	ParticleEmitter fuocoSottoEmit;



	public void Start ()
	{
		myAudio = audio;

		myCamObj = Camera.main.gameObject;
		myTrans = transform;

		childTrans = child.transform;
		myAnims = child.animation;

		fuocoSottoEmit = fuocoSotto.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

		// Captured while the child is still in its authored pose, so ResetGigante can put it back.
		startRotation = childTrans.localRotation;
		child.SetActive(false);
	}
		

	public void StartAttack() {
		child.SetActive(true);
		mosseObj = GameObject.FindGameObjectWithTag(GameTags.MOSSE);

		myTrans.position = new Vector3(-12, centerY - 3, backtZ);

		// The From tween with a relative value grows localScale from its value minus 3 up to its
		// current value over 4 s. Meanwhile the root eases to bordoDestro - 15 by 4.1 s, holds,
		// then exits to bordoDestro + 15 between 5 s and 8 s.
		Sequence seq = new Sequence(new SequenceParms().OnComplete(OnEndIntroRun));
		seq.Insert(0, HOTween.To(childTrans, 0.1f, "rotation", new Vector3(0, r_backRun, 0)));

		seq.Insert(0.1f, HOTween.From(childTrans, 4f, new TweenParms().Prop("localScale", new Vector3(-3, -3, -3), true).Ease(EaseType.Linear)));
		seq.Insert(0.1f, HOTween.To(myTrans, 4, new TweenParms().Prop("position", new Vector3(GameStats.bordoDestro - 15, GameStats.screenSize.y*0.5f, backtZ)).Ease(EaseType.EaseInOutQuint)));
		seq.Insert(5, HOTween.To(myTrans, 3, new TweenParms().Prop("position", new Vector3(GameStats.bordoDestro + 15, GameStats.screenSize.y*0.5f, backtZ)).Ease(EaseType.EaseInOutQuint)));


		seq.Play();
	}

	public void OnEndIntroRun() {
		GameStats.stopSpikes = true;
		GameStats.lowYtile = true;

		// Timeline: approach at middleZ by 2.1 s. At 2.4 s a relative jump of 40 up starts (firing
		// OnPlayJump). At 4.3 s it turns front and drops to frontZ; the turn ends at 4.5 s
		// (OnEndCaduta) and the drop at 4.7 s.
		mySequence = new Sequence(new SequenceParms().OnComplete(OnEndSeq));
		mySequence.Insert(0, HOTween.To(childTrans, 0.1f, "rotation", new Vector3(0, r_backGuardaHero, 0)));


		mySequence.Insert(0.1f, HOTween.To(myTrans, 2, new TweenParms().Prop("position", new Vector3(GameStats.bordoDestro - 10, centerY, middleZ), false).Ease(EaseType.EaseInQuint) ));

		mySequence.Insert(2.4f, HOTween.To(myTrans, 0.5f, new TweenParms().Prop("position", new Vector3(0, 40, 0), true).Ease(EaseType.EaseInBack).OnStart(OnPlayJump) ));
		mySequence.Insert(4.3f, HOTween.To(childTrans, 0.2f, new TweenParms().Prop("rotation", new Vector3(0, r_frontRun, 0) ).OnComplete(OnEndCaduta) ));


		mySequence.Insert(4.3f, HOTween.To(myTrans, 0.4f, new TweenParms().Prop("position", new Vector3(GameStats.bordoDestro - 3, centerY, frontZ), false).Ease(EaseType.EaseOutBack).OnStart(OnStartCaduta) ));




		mySequence.Play();
	}

	public void AttackFromSky() {
		GameStats.stopSpikes = true;
		GameStats.lowYtile = true;
		Invoke("TimeToFall", 2.5f);
	}

	public void TimeToFall() {
		child.SetActive(true);
		mosseObj = GameObject.FindGameObjectWithTag(GameTags.MOSSE);

		// Starts 200 units up with no approach tween, so it hangs there from 0.1 s until the 2.4 s
		// jump; after that it follows the same timeline as OnEndIntroRun.
		myTrans.position = new Vector3(GameStats.bordoDestro - 10, 200, middleZ);

		mySequence = new Sequence(new SequenceParms().OnComplete(OnEndSeq));
		mySequence.Insert(0, HOTween.To(childTrans, 0.1f, "rotation", new Vector3(0, r_backGuardaHero, 0)));

		mySequence.Insert(2.4f, HOTween.To(myTrans, 0.5f, new TweenParms().Prop("position", new Vector3(0, 40, 0), true).Ease(EaseType.EaseInBack).OnStart(OnPlayJump) ));
		mySequence.Insert(4.3f, HOTween.To(childTrans, 0.2f, new TweenParms().Prop("rotation", new Vector3(0, r_frontRun, 0) ).OnComplete(OnEndCaduta) ));


		mySequence.Insert(4.3f, HOTween.To(myTrans, 0.4f, new TweenParms().Prop("position", new Vector3(GameStats.bordoDestro - 3, centerY, frontZ), false).Ease(EaseType.EaseOutBack).OnStart(OnStartCaduta) ));




		mySequence.Play();
	}






	public void OnPlayJump() {
		myAnims.CrossFade(aniRunJump, 0.2f, PlayMode.StopAll);
	}

	public void OnStartCaduta() {
		// At double speed and ClampForever, the attack clip holds its last frame until NowRun sets
		// its speed back to 1.
		myAnims[aniAttackJump].speed = 2;
		myAnims[aniAttackJump].wrapMode = WrapMode.ClampForever;
		myAnims.CrossFade(aniAttackJump, 0.9f, PlayMode.StopAll);
	}

	public void OnEndCaduta() {
		GameStats.elem_dontInterfere = true;
		sfxAtterraggio.Play();
		GameStats.canControl = false;
		GameObject gestoreObj = GameObject.FindGameObjectWithTag(GameTags.GESTORELIVELLI);
		// DontRequireReceiver lets objects without MakeMeFall or HitByTerremoto ignore the
		// broadcast instead of logging an error.
		gestoreObj.BroadcastMessage("MakeMeFall", 0, SendMessageOptions.DontRequireReceiver);

		GameObject tilesObj = GameObject.FindGameObjectWithTag(GameTags.TILESBOX);
		tilesObj.BroadcastMessage("HitByTerremoto", SendMessageOptions.DontRequireReceiver);

		TweenParms parms = new TweenParms();
		// A relative shake of (-4,-2,0) for 1.5 s. It runs independently of time scale, so it
		// still plays if the game is slowed or paused.
		parms.Prop("position", new Vector3(-4, -2, 0), true).Id("camShakeCadeGigante").UpdateType(UpdateType.TimeScaleIndependentUpdate);


		HOTween.Shake(myCamObj.transform, 1.5f, parms, 0.6f, 0.12f);
	}

	public void OnEndSeq() {
		// Unity's bool check is false once the child has been destroyed, so NowRun never runs
		// against a dead model.
		if(child) StartCoroutine(NowRun());
	}

	public IEnumerator NowRun() {
		yield return new WaitForSeconds (0.5f);

		// The charge crossfade with StopAll follows the run crossfade at once, so charge is what
		// plays, at one tenth speed.
		if(myAnims) {
			myAnims.CrossFade(aniRun, 0.2f, PlayMode.StopAll);

			myAnims[aniAttackJump].speed = 1;
			myAnims[aniCharge].speed = 0.1f;
			myAnims.CrossFade(aniCharge, 0.2f, PlayMode.StopAll);
		}

		HOTween.To(childTrans, 0.5f, new TweenParms().Prop("rotation", new Vector3(320, 270, 0)));

		yield return new WaitForSeconds (0.5f);
		// The wait lets the 0.5 s rotation finish before the child gets its fixed local offset.
		childTrans.localPosition = new Vector3(18.33f, -1.12f, 0);

		myTrans.position = new Vector3(GameStats.centroCamera.x, myTrans.position.y, myTrans.position.z);


		// mosseObj is set only by StartAttack or TimeToFall, so NowRun depends on one of them
		// having run first.
		GestoreMosseScript mosseScrp = mosseObj.GetComponent(typeof(GestoreMosseScript)) as GestoreMosseScript;
		mosseScrp.ActivateMultiPress();


		sparks.emit = true;
	}



	public void SpintaToKill() {
		// Both tweens are relative and time-scale independent. The giant is pushed 30 units along
		// negative X and reset when the move completes.
		HOTween.To(childTrans, 0.3f, new TweenParms().Prop("eulerAngles", new Vector3(0, -20, 15),true).Ease(EaseType.EaseOutQuint).UpdateType(UpdateType.TimeScaleIndependentUpdate) );
		HOTween.To(myTrans, 0.6f, new TweenParms().Prop("position", new Vector3(-30, 0, 0),true).OnComplete(ResetGigante).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}




	public void EndAttack() {
		myAudio.Play();
		myAnims.CrossFade(aniRunJump, 0.2f, PlayMode.StopAll);


		// After the 0.8 s flip and 20-unit drop, ResetGigante hides the child. A separate delayed
		// tween then parks the root at the absolute point (-60,10,34).
		HOTween.To(childTrans, 0.8f, new TweenParms().Prop("eulerAngles", new Vector3(-45, 165, 0),true).Ease(EaseType.EaseOutQuint).OnComplete(ShowFiamme));
		HOTween.To(myTrans, 0.8f, new TweenParms().Prop("position", new Vector3(0,-20, 0),true).OnComplete(ResetGigante));

		HOTween.To(myTrans, 0.6f, new TweenParms().Prop("position", new Vector3(-60, 10, 34),false).Delay(0.8f));
	}

	public void ShowFiamme() {
		fuocoSottoEmit.emit = true;
	}





	public void ResetGigante() {
		myAnims.Play(aniRun, PlayMode.StopAll);
		myTrans.rotation = Quaternion.identity;

		childTrans.rotation = Quaternion.identity;
		childTrans.rotation = startRotation;
		childTrans.localPosition = Vector3.zero;
		child.SetActive(false);
		fuocoSottoEmit.emit = false;
	}


	public void StopMeToKill() {
		// Killing tweens and the pending fall first stops callbacks from reactivating or moving
		// the giant after reset.
		CancelInvoke("TimeToFall");
		HOTween.Kill(myTrans);
		HOTween.Kill(childTrans);
		ResetGigante();
		myAudio.Stop();
	}
}
