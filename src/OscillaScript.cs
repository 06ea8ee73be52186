/*
 * Rocks the main camera about z in two ways that share it through areTwRunning. StartOscilla runs
 * a timed episode: at 0.5 s the Oscilla coroutine starts swinging between +galeoneInclina and its
 * mirror, at 12 s the swing winds down to level, and at 15 s the coroutine stops. FaiSalita and
 * FaiDiscesa form a separate random sway, where each tween's completion schedules the other after
 * a random wait, and while it runs the coroutine leaves the camera alone. raddrizza breaks that
 * loop, levels the camera and hands control back.
 */
#pragma warning disable 168, 219
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class OscillaScript : MonoBehaviour
{
	public virtual void Start ()
	{
		this.cam = Camera.main.gameObject;
		this.angleFin = this.galeoneInclina;
		this.angleFinRev = 360 - this.galeoneInclina;
		this.areTwRunning = false;
	}
	
	public virtual void StartOscilla ()
	{
		// With defaults the swing goes from 0 to 15 in 1 s, then covers the 30 degrees between 15
		// and 345 in 2 s per side until 12 s. The last 3 s let it level at 15 degrees per second.
		this.Invoke ("StartOscillazione", 0.5f);
		this.Invoke ("StopOscillazione", 12);
		this.Invoke ("EndOscillazione", 15);
	}
	
	public virtual void StartOscillazione ()
	{
		this.shakeCam = true;
		// GameStats.tile_maxY is 6 while the camera swings and goes back to 9 when the swing
		// stops.
		GameStats.tile_maxY = 6;
		this.StartCoroutine ("Oscilla");
	}
	
	public virtual void StopOscillazione ()
	{
		GameStats.tile_maxY = 9;
		this.endShake = true;
		this.shakeCam = false;
	}
	
	public virtual void EndOscillazione ()
	{
		this.StopCoroutine ("Oscilla");
		GameStats.oscilla = false;
	}

	public virtual IEnumerator Oscilla ()
	{
		for (;;) {
			if (!this.areTwRunning) {
				if (this.shakeCam) {
					// MoveTowardsAngle takes the short way around 0/360. eulerAngles reads back
					// 0..360, so the swing goes to angleFinRev (345, the tilt of -15 as it reads back)
					// and that same angle is compared.
					this.angle = Mathf.MoveTowardsAngle (this.cam.transform.eulerAngles.z, this.angleFin, this.speed * Time.deltaTime);
					// Exact equality holds because MoveTowardsAngle returns the target itself once
					// it is within one step.
					if (this.angle == this.galeoneInclina)
						this.angleFin = this.angleFinRev; else if (this.angle == this.angleFinRev)
						this.angleFin = this.galeoneInclina;
					this.cam.transform.eulerAngles = new Vector3 (0, 0, this.angle);
				} else if (this.endShake) {
					// After the stop the camera eases back to 0 the short way, then stays there
					// until EndOscillazione stops the coroutine.
					this.angle = Mathf.MoveTowardsAngle (this.cam.transform.eulerAngles.z, 0, this.speed * Time.deltaTime);
					this.cam.transform.eulerAngles = new Vector3 (0, 0, this.angle);
				}
			}
			yield return null;
		}
	}

	public virtual void FaiSalita ()
	{
		// Set here and cleared only by onEndRaddrizza, so the coroutine stays idle for the whole
		// sway loop.
		this.areTwRunning = true;
		float startDelay = UnityEngine.Random.Range (this.startDelayMin, this.startDelayMax);
		this.tempoPerLato = UnityEngine.Random.Range (this.tempoPerLatoMin, this.tempoPerLatoMax);
		// Absolute rotation to -angoloSalita after a 3 to 6 s delay, lasting 6 to 12 s.
		// Random.Range on floats can return either end of the range.
		Holoville.HOTween.HOTween.To (this.cam.transform, this.tempoPerLato, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0,0,-this.angoloSalita), false).Ease(Holoville.HOTween.EaseType.EaseInOutQuint).OnComplete(this.OnEndSalita).Delay(startDelay).Id("twSalita"));
	}
	
	public virtual void OnEndSalita ()
	{
		this.tempoPerNext = UnityEngine.Random.Range (this.tempoPerNextMin, this.tempoPerNextMax);
		this.Invoke ("FaiDiscesa", this.tempoPerNext);
	}
	
	public virtual void FaiDiscesa ()
	{
		this.areTwRunning = true;
		float startDelay = UnityEngine.Random.Range (this.startDelayMin, this.startDelayMax);
		this.tempoPerLato = UnityEngine.Random.Range (this.tempoPerLatoMin, this.tempoPerLatoMax);
		// Mirror of FaiSalita, swinging to +angoloSalita, and its completion schedules FaiSalita
		// again, so the loop has no end of its own.
		Holoville.HOTween.HOTween.To (this.cam.transform, this.tempoPerLato, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0,0,this.angoloSalita), false).Ease(Holoville.HOTween.EaseType.EaseInOutQuint).OnComplete(this.OnEndDiscesa).Delay(startDelay).Id("twDiscesa"));
	}
	
	public virtual void OnEndDiscesa ()
	{
		this.tempoPerNext = UnityEngine.Random.Range (this.tempoPerNextMin, this.tempoPerNextMax);
		this.Invoke ("FaiSalita", this.tempoPerNext);
	}

	public virtual void raddrizza ()
	{
		// Killing by id and by target stops both sway tweens and anything else on the camera.
		// Cancelling the invokes stops a pending half from restarting the loop.
		Holoville.HOTween.HOTween.Kill ("twDiscesa");
		Holoville.HOTween.HOTween.Kill ("twSalita");
		Holoville.HOTween.HOTween.Kill (this.cam.transform);
		this.CancelInvoke ("FaiSalita");
		this.CancelInvoke ("FaiDiscesa");
		// rotation.z is the quaternion component, not degrees; it is 0 only when there is no roll.
		// With no roll there is nothing to level, and the sway gets the camera back at once.
		if (this.cam.transform.rotation.z != 0)
			Holoville.HOTween.HOTween.To (this.cam.transform, 4, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0,0,0), false).Ease(Holoville.HOTween.EaseType.EaseInOutQuint).OnComplete(this.onEndRaddrizza));
		else
			this.onEndRaddrizza ();
	}
	
	public virtual void onEndRaddrizza ()
	{
		this.areTwRunning = false;
	}
	
	
	public int speed;
	public GameObject cam;
	private bool shakeCam;
	public float galeoneInclina;
	public float lastAngolo;
	private float angle;
	private float angleFin;
	private float angleFinRev;
	private bool endShake;
	public float angoloSalita;
	private float tempoPerLatoMin;
	private float tempoPerLatoMax;
	private float tempoPerLato;
	private float tempoPerNext;
	private float tempoPerNextMin;
	private float tempoPerNextMax;
	private float startDelayMin;
	private float startDelayMax;
	private bool areTwRunning;
	public OscillaScript ()
	{
		this.speed = 15;
		this.galeoneInclina = 15;
		this.angleFin = 15;
		this.angleFinRev = 345;
		this.angoloSalita = 10;
		this.tempoPerLatoMin = 6.0f;
		this.tempoPerLatoMax = 12.0f;
		this.tempoPerLato = 10.0f;
		this.tempoPerNext = 7.0f;
		this.tempoPerNextMin = 3.0f;
		this.tempoPerNextMax = 8.0f;
		this.startDelayMin = 3.0f;
		this.startDelayMax = 6.0f;
	}

	public virtual void Main ()
	{
	}

}
