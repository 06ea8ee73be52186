/*
 * Drives a tutorial enemy whose script sits on a child object, while the parent carries a
 * SparoCannone component that moves it and an audio source. Trigger contacts choose the outcome:
 * touching a tile plays the run animation and gives the cannon its first push, touching the player
 * either kills it by sword or recycles it, and a dead zone recycles it silently. A real kill
 * notifies the object tagged GESTORELIVELLI and destroys the enemy. A recycle only moves the
 * parent off to the right, above the new tiles.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[Serializable]
public class Element3DCCTutorial : UnityEngine.MonoBehaviour
{
	private SparoCannone sp_script;
	private UnityEngine.GameObject esplosione;
	public UnityEngine.AudioClip sfxFemmina;
	public UnityEngine.AudioClip sfxScheletro;
	private UnityEngine.GameObject myGameObj;
	public UnityEngine.Transform papa;
	public int energy = 3;
	private GestoreEsplosioni esp_script;
	public bool freezed;
	public UnityEngine.GameObject prefabEsplosione;
	private UnityEngine.Color colorTerremoto;
	private PlayerScriptAdv plScr;
	public UnityEngine.Color myKillColor = UnityEngine.Color.red;
	public UnityEngine.Animation myAnims;
	public UnityEngine.Renderer myRend;
	private UnityEngine.TrailRenderer scia;
	public string aniRun = "run";
	public string aniStayJump = "stayJump";
	public string aniExult = "exult";
	public UnityEngine.GameObject child;
	/// <summary>
	/// Start needs a parent that has a SparoCannone, an assigned child that has an Animation, and
	/// an object carrying the ESPLOSIONENEMICO tag with a GestoreEsplosioni, otherwise a later line
	/// throws.
	/// </summary>
	public virtual void Start ()
	{
		myGameObj = gameObject;
		papa = myGameObj.transform.parent;
		myAnims = child.animation;
		sp_script = ((SparoCannone)(papa.GetComponent (typeof(SparoCannone))));
		esplosione = UnityEngine.GameObject.FindGameObjectWithTag (GameTags.ESPLOSIONENEMICO);
		esp_script = ((GestoreEsplosioni)esplosione.GetComponent (typeof(GestoreEsplosioni)));
		colorTerremoto = UnityEngine.Color.gray;
		myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		myRend = ((UnityEngine.Renderer)(child.GetComponentInChildren (typeof(UnityEngine.Renderer))));
		myAnims [aniRun].speed = 1.5f;
		myAnims [aniStayJump].speed = 0.3f;
	}
	public virtual void  OnTriggerStay (UnityEngine.Collider col)
	{
		if (col.gameObject.tag == GameTags.TILE01) {
			myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public virtual void StartToRun ()
	{
		if (!freezed) {
			if (!myAnims)
            myAnims = child.animation;
			myAnims.CrossFade (aniRun, 0.3f, UnityEngine.PlayMode.StopAll);
			Holoville.HOTween.HOTween.To (papa, 0.1f, new Holoville.HOTween.TweenParms ().Prop ("localRotation", new UnityEngine.Vector3 (0, 0, 0)));
		}
        
	}
	public virtual void  OnTriggerEnter (UnityEngine.Collider col)
	{
		if (!papa)
			papa = gameObject.transform.parent;
		// The player's shooting flag decides the outcome: with it set the contact is a sword kill,
		// and without it the enemy is recycled with sound and explosion.
		if (col.gameObject.tag == GameTags.PLAYER)
			if (PlayerScriptAdv.shooting)
				KilledBySword ();
			else
				FakeKillMe (true);
		if (col.gameObject.tag == GameTags.TILE01) {
			if (!myAnims)
            myAnims = child.animation;
			myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
			if (!(sp_script) && papa)
				sp_script = ((SparoCannone)(papa.GetComponent (typeof(SparoCannone))));
            
			// A force of zero marks a cannon that has not been launched, so only the first tile
			// contact sets it. The integer Random.Range excludes its upper bound, giving a force
			// from 3 to 14.
			if ((sp_script) && sp_script.force == 0) {
				sp_script.force = UnityEngine.Random.Range (3, 15);
				sp_script.si_muove = true;
			}
		}
		if (col.gameObject.tag == GameTags.DEADZONE) {
			FakeKillMe (false);
		}
	}
	public virtual void  OnTriggerExit (UnityEngine.Collider col)
	{
		// Leaving a tile goes back to stayJump unless attackJump is playing, so a jump attack is
		// not cut off.
		if (!myAnims.IsPlaying ("attackJump") && col.gameObject.tag == GameTags.TILE01) {
			myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public virtual void  KilledBySword ()
	{
		if (!myAnims)
        myAnims = child.animation;
		myAnims.CrossFade ("stunned", 0.2f, UnityEngine.PlayMode.StopAll);
		if (myRend)
        myRend.material.color = myKillColor;
		if ((sp_script)) {
			sp_script.rotazione = UnityEngine.Random.Range (-0.5f, -9);
			sp_script.ruotaPerTerremoto = true;
			// The cannon force becomes the negative tile speed, and the parent's z is set to 3.
			sp_script.force = -GameStats.currentTileSpeed;
			papa.position = new UnityEngine.Vector3 (papa.position.x, papa.position.y, 3);
		}
        
        
		// From tutorial step 9 onward the enemy is only knocked back, with no notification and no
		// KillMe, so nothing here destroys it.
		if (GameStats.tutorialStep >= 9)
        return;
        
		UnityEngine.GameObject.FindGameObjectWithTag (GameTags.GESTORELIVELLI).SendMessage ("OnKilledTutorialEnemy");
		KillMe (true);
	}
	public virtual void  MakeMeFall ()
	{
		if (myAnims)
        myAnims.CrossFade ("doubleJump", 0.2f, UnityEngine.PlayMode.StopAll);
		UnityEngine.Vector3 papaPos = papa.position;
		papaPos.z = GameStats.zMakeMeFall;
		papa.position = papaPos;
	}
	public virtual void  HeroIsDead ()
	{
		myAnims.CrossFade (aniExult, 0.2f, UnityEngine.PlayMode.StopAll);
		sp_script.si_muove = false;
	}
	/// <summary>
	/// FakeKillMe plays the same sound and explosion as KillMe but keeps the object. It moves the
	/// parent to y = hTilesNuove + 2 and x = bordoDestro + 4, so with 5 and 10 the parent lands at
	/// (14, 7) with z unchanged.
	/// </summary>
	public virtual void  FakeKillMe (bool mostraEsplosione)
	{
		if (mostraEsplosione) {
			// A coin flip picks one of two clips, each at a random pitch from 0.8 to 1, with the
			// first played at lower volume.
			if (UnityEngine.Random.value > 0.5f) {
				papa.audio.clip = sfxFemmina;
				papa.audio.pitch = UnityEngine.Random.Range (0.8f, 1);
				papa.audio.volume = 0.7f;
			} else {
				papa.audio.clip = sfxScheletro;
				papa.audio.pitch = UnityEngine.Random.Range (0.8f, 1);
				papa.audio.volume = 1;
			}
			papa.audio.Play ();
			if (esplosione) {
				esplosione.transform.position = transform.position;
				// The explosion object takes the enemy's x and y but is given a z of 21, and
				// freezed chooses the ice effect over the blood one.
				esplosione.transform.position = new UnityEngine.Vector3 (esplosione.transform.position.x, esplosione.transform.position.y, 21);
				if (freezed) {
					esp_script.EsplodiGhiaccio (transform.position);
				} else {
					esp_script.EsplodiSangue (transform.position);
				}
			}
		}
		UnityEngine.Vector3 papaPos = papa.transform.position;
		papaPos.y = GameStats.hTilesNuove + 2;
		papa.transform.position = papaPos;
		papaPos = papa.transform.position;
		papaPos.x = GameStats.bordoDestro + 4;
		papa.transform.position = papaPos;
	}
	public virtual void  KillMe (bool mostraEsplosione)
	{
		// The parent is moved to z = 1 before the effects play. Child and parent are then
		// destroyed one second later, which also ends the sound played from the parent's audio
		// source.
		var pos = this.papa.position;
		pos.z = 1;
		papa.position = pos;
		if (mostraEsplosione) {
			if (UnityEngine.Random.value > 0.5f) {
				papa.audio.clip = sfxFemmina;
				papa.audio.pitch = UnityEngine.Random.Range (0.8f, 1);
				papa.audio.volume = 0.7f;
			} else {
				papa.audio.clip = sfxScheletro;
				papa.audio.pitch = UnityEngine.Random.Range (0.8f, 1);
				papa.audio.volume = 1;
			}
			papa.audio.Play ();
			if (esplosione) {
				esplosione.transform.position = transform.position;
				esplosione.transform.position = new UnityEngine.Vector3 (esplosione.transform.position.x, esplosione.transform.position.y, 21);
				if (freezed) {
					esp_script.EsplodiGhiaccio (transform.position);
				} else {
					esp_script.EsplodiSangue (transform.position);
				}
			}
		}
        
		UnityEngine.Object.Destroy (myGameObj, 1);
		UnityEngine.Object.Destroy (papa.gameObject, 1);
	}
}
