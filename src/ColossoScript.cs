/*
 * Drives a giant enemy that slides on screen, sways on an endless up-down tween while playing
 * random head animations and sounds, and can later shift aside, leave, or lunge along a path to
 * eat the hero. entra starts the intro; its tween completion calls OnEndIntro, which chains into
 * OnStartMovimento and starts the self-rescheduling OnAnimColosso loop. twMovimento,
 * startSpostamiDx and the saved head pose are shared by the movement, exit and attack methods.
 * esci, crolla, mangiaHero and StopMeToKill each cancel the pending OnAnimColosso and PlayPassoSfx
 * invokes, and GameStats flags gate the sway, the shift and the attack.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class ColossoScript : MonoBehaviour {
	
	public GameObject myCam;
	private GameObject myGameObj;
	private Transform myTrans;
	private Animation myAnims;
	private AudioSource myAudio;
	
	public GameObject myTesta3D;
	public Transform myTesta3DTr;
	
	public string[] listaAnimazioni;
	private int nAnimazioni;
	public string aniPartenza = "morde2";
	public float durataAnims = 1.5f;
	
	/// <summary>
	/// Horizontal pixel offset, converted in Awake into the world point where the intro slide ends.
	/// </summary>
	public double pixelDaSin = 30 ;
	
	private Vector3 screenPosition;
	
	public AudioClip[] audios;
	
	public AudioSource sfxPasso;
	
	public GameObject tiles;
	
	private Vector3 posHero;
	
	public GameObject manona;
	public GameObject mano3D;
	
	public string currentAnim;
	
	public GameObject prefabSpada;
	
	public Tweener twMovimento;
	public int contaOscilla;
	
	private Sequence seqToDx;
	
	// utilizzati in caso di attacco 
	private Vector3 posStartTesta3D;
	private Quaternion rotStartTesta3D;
	/// <summary>
	/// Set once StartTweenSposta runs; it blocks repeat shifts and makes esci and mangiaHero pick
	/// the branches that account for the moved head.
	/// </summary>
	private bool startSpostamiDx;
	
	public AudioSource suonoMuri;
	
	
	void Awake () {
		myGameObj = gameObject;
		myTrans = transform;
		
		
		myAnims = myTesta3D.animation;
		
		myTesta3DTr = myTesta3D.transform;
		myAudio = myGameObj.audio;
		
		screenPosition = Vector3.zero;
		Vector3 p1 = Vector3.zero;
		
		p1.x = (float) pixelDaSin;
		// Uses pixel y at half the screen height because p1.y stays zero; only x and y of the
		// result are used, as the intro target.
		screenPosition = myCam.camera.ScreenToWorldPoint( new Vector3(p1.x, Screen.height/2 - p1.y, 0) );
		
		myAnims["Respiro1"].speed = 0.3f;
		myAnims["Respiro2"].speed = 0.2f;
		// Cached as the exclusive upper bound for Random.Range in OnAnimColosso.
		nAnimazioni = listaAnimazioni.Length;
		
	}
	
	
	public virtual IEnumerator entra() {
		
		yield return new WaitForSeconds(1.5f);
		
		myAudio.clip = audios[0];
		myAudio.Play();
		
		// Slides to the intro target while keeping the current z; on completion, OnEndIntro runs.
		TweenParms parms = new TweenParms().Prop("position", new Vector3(screenPosition.x, screenPosition.y, myTrans.position.z)).OnComplete(OnEndIntro);
		
		parms.Ease(EaseType.EaseOutCubic);
		parms.Id("startColosso");
		HOTween.To(myTrans , 3, parms );
		
		yield return new WaitForSeconds(2f);
		// Restores normal game speed, which HeroMangiato lowers to 0.3.
		Time.timeScale = 1;
		// Unity's object check skips the animation if the object was destroyed during the wait.
		if(myGameObj){
			myAnims[aniPartenza].speed  = 0.6f; 
			myAnims.Play(aniPartenza);
		}
	}
	
	public virtual void OnEndIntro() {
		
		myAnims[aniPartenza].speed  = 1f; 
		
		// Drops 2 units below wherever the intro tween ended.
		TweenParms parms = new TweenParms().Prop("position", new Vector3(myTrans.position.x, myTrans.position.y-2, myTrans.position.z) );
		parms.OnComplete(OnStartMovimento);
		parms.Ease(EaseType.EaseOutQuart);
		parms.Id("moveColosso1");
		HOTween.To(myTrans , 1, parms );
		
		OnAnimColosso();
	}
	
	public virtual void OnStartMovimento() {
		
		TweenParms parms = new TweenParms().Prop("position", new Vector3(myTrans.position.x+1.2f, myTrans.position.y+4, myTrans.position.z) );
		parms.Ease(EaseType.Linear);
		// Loops forever, going back and forth between the start and +1.2 x, +4 y, 0.6 s per leg.
		parms.Loops(-1, LoopType.Yoyo);
		parms.Id("moveColossoLoop");
		
		// Fires at each end of the back-and-forth swing.
		parms.OnStepComplete(PlayPassoSfx);
		twMovimento = HOTween.To(myTrans , 0.6f, parms );
		
	}
	
	public virtual void PlayPassoSfx() {
		
		// contaOscilla alternates 0, 1, 0, so the step sound plays on every second swing end:
		// count 0 gives no sound and becomes 1; count 1 plays, becomes 2, then resets to 0.
		if(contaOscilla%2 == 1) sfxPasso.Play();
		
		contaOscilla ++;
		if(contaOscilla > 1) contaOscilla = 0;
		
	}
	
	
	public virtual void OnAnimColosso() {
		
		if(GameStats.colossoDondola){
			
			// Resumes the swing if the other branch paused it.
			if(null != twMovimento && twMovimento.isPaused) twMovimento.Play();
			
			myAnims["Respiro1"].speed = 0.3f;
			myAnims["Respiro2"].speed = 0.2f;
			
			string ranAnim = listaAnimazioni[Random.Range(0, nAnimazioni)];
			// Cross-fades only to a different clip, so a repeated pick keeps the current clip
			// running.
			if(ranAnim != currentAnim) myAnims.CrossFade(ranAnim, 0.4f );
			
			currentAnim = ranAnim;
			
			if(ranAnim == "Morso1"){
				myAudio.clip = audios[0];
				myAudio.Play();
			}else if(ranAnim == "Morso2"){
				myAudio.clip = audios[1];
				myAudio.Play();
			}
			
		}else{
			
			myAnims["Respiro1"].speed = 0.1f;
			myAnims.CrossFade("Respiro1", 0.4f );
			
			if(null != twMovimento && !twMovimento.isPaused) twMovimento.Pause();
			
		}
		
		// Reschedules itself every durataAnims seconds in both branches, until one of the stop
		// methods cancels it.
		Invoke("OnAnimColosso", durataAnims);
	}
	
	
	public virtual void SpostaLatoDx() {
		
		// StartTweenSposta checks the same flags again, because they may change during the 6
		// second wait.
		if(!GameStats.becomeMeal && !startSpostamiDx) Invoke("StartTweenSposta", 6);
		
	}
	
	public virtual void StartTweenSposta() {
		
		if(!GameStats.becomeMeal && !startSpostamiDx && !GameStats.heroIsDead) {
			
			suonoMuri.pitch = 1.5f;
			suonoMuri.Play();
			
			startSpostamiDx = true;
			
			// This pose is restored by mangiaHero if the hero is attacked after the shift.
			posStartTesta3D = myTesta3DTr.localPosition;
			rotStartTesta3D = myTesta3DTr.rotation;
			
			Vector3 pos1 = myTesta3DTr.localPosition;
			Quaternion rot1 = myTesta3DTr.localRotation;
			
			// Curved path: the current local position, a midpoint at half the right edge, and an
			// end 2 units inside it at y -6, both 10 further in z.
			Vector3[] myPath = new Vector3[3];
			
			myPath[0] = pos1;
			
			pos1.x = GameStats.bordoDestro*0.5f;
			pos1.y = GameStats.puntoZeroPixel.y - 18;
			pos1.z = myTesta3DTr.localPosition.z + 10;	
			
			myPath[1] = pos1;
			
			pos1.x = GameStats.bordoDestro - 2f ;
			pos1.y = -6;
			pos1.z = myTesta3DTr.localPosition.z + 10;	
			
			myPath[2] = pos1;
			
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition", new PlugVector3Path(myPath, PathType.Curved));
			parms.Ease(EaseType.EaseInOutSine);
			
			// With AutoKill off, the sequence stays after finishing, so esci can read isComplete.
			seqToDx = new Sequence( new SequenceParms().AutoKill(false) );
			
			seqToDx.Insert(0, HOTween.To(myTesta3DTr , 2, parms ));
			
			// The relative rotation adds 75 degrees of yaw over 4 s and runs alongside the 2 s
			// path.
			seqToDx.Insert(0, HOTween.To(myTesta3DTr , 4, "eulerAngles", new Vector3(0, 75, 0), true ));
			
			seqToDx.Play();
			
		}
		
	}
	
	
	public virtual void esci() {
		
		if(null != twMovimento) twMovimento.Kill();
		
		CancelInvoke("OnAnimColosso");
		CancelInvoke("PlayPassoSfx");
		
		// While a shift is still running, esci only stops the sway and the invokes.
		if(null == seqToDx || seqToDx.isComplete) {
			
			if(startSpostamiDx){
				
				HOTween.To(myTrans , 1.6f, "rotation", new Vector3(-3, -10, 0) );
				
				HOTween.To(myTrans , 2, "position", new Vector3(myTrans.position.x-4, myTrans.position.y, 50) );
				
			}else{
				
				HOTween.To(myTrans , 2, "position", new Vector3(myTrans.position.x+12, myTrans.position.y, myTrans.position.z+7) );
				
				HOTween.To(myTrans , 1.6f, "rotation", new Vector3(-3, 45, 0) );
				
			}
			
			
			
			myAnims["Morso1"].speed = 0.7f;
			myAnims.CrossFade("Morso1", 0.2f );
			
			myAudio.clip = audios[0];
			myAudio.volume = 2;
			myAudio.Play();
			
		}
		
	}
	
	
	public virtual void crolla() {
		if(null != twMovimento) twMovimento.Kill();
		
		CancelInvoke("OnAnimColosso");
		CancelInvoke("PlayPassoSfx");
	}
	
	
	public virtual void AttendiUscita(Vector3 tr) {
	
	}
	
	public virtual void mangiaHero(Vector3 tr) {
		
		Debug.Log("mangiaHero");
		
		if(null != twMovimento) twMovimento.Pause();
		
		CancelInvoke("OnAnimColosso");
		CancelInvoke("PlayPassoSfx");
		
		posHero = tr;
		
		// Setting becomeMeal first makes later calls here and the shift methods skip.
		if(!GameStats.becomeMeal && !GameStats.heroIsDead){
			
			GameStats.becomeMeal = true;
			
			// colosso attacca, se è spostato lo fa tornare indietro
			
			if(startSpostamiDx){
				
				
				// Absolute tweens return the head to its saved pose in 0.2 s; the 0.35 s delay
				// below lets this finish before the lunge.
				HOTween.To(myTesta3DTr , 0.2f, "rotation", rotStartTesta3D, false );
				HOTween.To(myTesta3DTr , 0.2f, "localPosition", posStartTesta3D, false );
				
				
				
			}
			
		
			TweenParms parms = new TweenParms();
			parms.Prop("position", new PlugVector3Path( iTweenPath.GetPath("PathDivora") , PathType.Curved  ));
			parms.Ease(EaseType.EaseInCubic);
			parms.OnComplete(HeroMangiato);
			
			if(startSpostamiDx) parms.Delay(0.35f);
			
			// Follows the PathDivora path over GameStats.timeToGetMeal seconds, then calls
			// HeroMangiato.
			HOTween.To(myTrans , GameStats.timeToGetMeal, parms );
			
			
			Invoke("fermaAni", 0.4f);
		}
		
	}
	
	public virtual void fermaAni() {
		myAnims.Stop();
	}
	
	
	public virtual void HeroMangiato() {
		
		Debug.Log("HeroMangiato");
		
		Time.timeScale = 0.3f;
		myAnims.Play("Morso1");
		
		// Offsets the final lunge from the stored hero position; for example, a hero at (0, 0, 0)
		// gives a target of (-3, -3, 14).
		posHero.x = posHero.x - 3;
		posHero.y = posHero.y - 3;
		posHero.z = posHero.z + 14;
		
		HOTween.To(myTrans , 1, "position", posHero );
		
	
	}
	
	
	public virtual void StopMeToKill() {
		
		fermaAni();
		
		if(null != twMovimento) twMovimento.Pause();
		
		CancelInvoke("OnAnimColosso");
		CancelInvoke("PlayPassoSfx");
		
		// Kills the tweens on the body transform only; tweens on the head transform keep running.
		HOTween.Kill(myTrans);
	
	}
	
}
