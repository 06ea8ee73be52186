/*
 * Plays a short intro: Entra shows the cubes and tweens the bat through a wind-up and a swing that
 * plays the sound, emits particles and destroys the bat and floor, and three seconds later
 * DestroyMe removes what remains, including this object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
public class IntroGameScript : MonoBehaviour 
{
	
	public GameObject cubotti;
	public GameObject bat;
	public GameObject pavimentoMuri;
	public ParticleEmitter part;
	public bool debug; 
	GameObject me;
	public AudioSource sfx;
	
	void Start () 
	{
		me=this.gameObject;
		cubotti.SetActive(false);
		
			// Only in debug does the intro start by itself; otherwise Entra must be called from
			// elsewhere.
			if(debug==true)
					this.Invoke("Entra",2f);
	}
	
	public void Entra()
	{
		cubotti.SetActive(true);
		// The bat is made kinematic and gravity-free so physics does not move it while the tweens
		// drive its rotation.
		bat.rigidbody.useGravity=false;
		bat.rigidbody.isKinematic=true;
		
		TweenParms parms = new TweenParms();
		parms.Prop("localRotation",new Vector3(0f,-50f,0f));
		
		parms.Ease(EaseType.Linear);
		
		TweenParms parms2 = new TweenParms();
		// The 0.65 s delay lets the 0.1 s wind-up finish and hold before the swing starts.
		parms2.Delay(0.65f);
		parms2.Prop("localRotation",new Vector3(0f,13f,-20f));
		parms2.Ease(EaseType.EaseInSine);
		parms2.OnStart(playMySfx);
		parms2.OnComplete(OnEndShot);
		
		HOTween.To(bat.transform,0.1f,parms);
		HOTween.To(bat.transform,0.6f,parms2);
		
		
		this.Invoke("DestroyMe",3f);
	}
	private void playMySfx()
	{
		sfx.Play();
	}
	private void OnEndShot()
	{
		part.emit=true;

		if(bat!=null)
						Destroy(bat);
		
		if(pavimentoMuri!=null)
						Destroy(pavimentoMuri);
	}
	
	public void DestroyMe()
	{
		
		if(pavimentoMuri!=null)
						Destroy(pavimentoMuri);
		
		if(bat!=null)
		{
			HOTween.Kill(bat);
			
			Destroy(bat);
		}
		
	if(cubotti!=null)
			Destroy(cubotti);
		
		if(me!=null)
			Destroy(me);
		
		Destroy(this);
		
	}
	
	
}
