/*
 * Handles what happens to an enemy when it is hit, with the enemy's body and animation on a child
 * object and its position and sound on the parent, `papa`. Start caches the components and records
 * the starting energy, texture and colour, and OnEnable puts them back so an object that is
 * enabled again starts out fresh. Gun hits, sword and swipe kills, ice, earthquakes, bombs and
 * named collisions all lead to KillMe or KillMeBomba. KillMe plays a random death sound on the
 * parent's AudioSource and places the shared explosion object to fire an effect chosen by the
 * enemy's state. It then puts the mover to sleep, parks the parent at x = -1000 and hands it to
 * Spawner.Destroy after `deadDelay`. Sword kills reach KillMe only after `kinematicDelay`, through
 * Invoke.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class ElementColliderCheckBase : MonoBehaviour {
	
	// PRIVATE VARS and REFERENCES

	protected GameObject 	myGameObj;
	protected Transform 	myTrans;
	
	/// <summary>
	/// Parent transform; every death sound and position change below acts on it. It is read again
	/// in OnEnable as well as in Start.
	/// </summary>
	public Transform 		papa;

	public int 				energy = 3;
	/// <summary>
	/// Copy of `energy` taken in Start. OnEnable restores `energy` from it only when it is above
	/// zero, so before the first Start nothing is overwritten.
	/// </summary>
	public int 				startEnergy;

	public Animation 		myAnims;
	public Renderer 		myRend;

	// SPOSTAMENTO E ANIMAZIONE
	public GestoreMoveEnemyBase sp_script;

	// GENERIC ESPLOSION
	protected GameObject 	esplosione;
	public AudioClip 		sfxFemmina;
	public AudioClip 		sfxScheletro;
	protected GestoreEsplosioni esp_script;
	public GameObject 		prefabEsplosione;

	// PLAYER REFERENCES
	protected PlayerScriptAdv plScr;
	
	public Color 			myKillColor = Color.red;
	
	protected TrailRenderer 	scia;
	
	// FIGLIO
	public GameObject 		child;
	protected Transform 	childTrans;

	// BOOLEANS
	public bool freezed;
	public bool canBeHittenByIce = true;
	public bool canBeHittenByFire = true;
	public bool canBeHittenByShot = true;

	/// <summary>
	/// Seconds between KillMe and SpawnDestroyEnd; during this time the parent stays parked at x =
	/// -1000.
	/// </summary>
	protected float deadDelay = 0.35f; 
	   
	// TIMERS

	protected float kinematicDelay = 0.5f;
	
	public bool useLavaExplosion;
	public bool useFireExplosion;
	
	// STRINGHE ANIMAZIONI E TEXTURE
	
	public string aniRun = "run";
	public string aniDefault = "fall";
	public string aniHitten = "hitten";
	public string aniFall = "fall";
	
	public string textureIce;
	public Texture textureStandard;

	public string aniKilledSword;
	
	public float minRotazKilledSword = -0.5f;
	public float maxRotazKilledSword = -9.0f;
	
	public bool isHitByPlayer;

	// TXT INZIALE
	private Texture startTxt;
	/// <summary>
	/// startTxt and startColor are read from the material in Start and written back in every
	/// OnEnable.
	/// </summary>
	private Color startColor;

	/// <summary>
	/// Cleared only by a DEADZONE collision, which makes KillMe skip the sound and effects;
	/// OnEnable sets it back to true.
	/// </summary>
	private bool showEsplosione = true;

	public bool beginFall = true;

	/// <summary>
	/// Requires `child` to be assigned in the inspector, since the Animation, Renderer and child
	/// transform are all taken from it.
	/// </summary>
	public virtual void Start () {

		startEnergy = energy;
		myGameObj = gameObject;
		myTrans = transform;
		myAnims = child.animation;
		myRend = child.GetComponentInChildren(typeof(Renderer)) as Renderer;
		if(myRend) textureStandard = myRend.material.mainTexture;
		papa = myGameObj.transform.parent;
		childTrans = child.transform;

		// TXT INIZIALE
		startTxt = myRend.material.mainTexture;
		startColor = myRend.material.color;

		// The shared explosion object is found by tag. When it is missing, `esp_script` stays null
		// and the explosion steps in OnCollisione and KillMe are skipped.
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
		if(esplosione) esp_script = esplosione.GetComponent(typeof(GestoreEsplosioni)) as GestoreEsplosioni;

		isHitByPlayer = false;

	}
	
	/// <summary>
	/// Unity calls OnEnable before the first Start, so the cached references may still be empty
	/// here; the guards fill them in first.
	/// </summary>
	public virtual void OnEnable () {

		if(!myGameObj) myGameObj = gameObject;
		if(myGameObj) papa = myGameObj.transform.parent;

		// Before the first Start nothing is captured yet, and the energy stays as set.
		if(startEnergy > 0 && energy != startEnergy) energy = startEnergy;

		if(!myTrans) myTrans = transform;

		showEsplosione = true;

		isHitByPlayer = false;

		beginFall = true;

		// Swaps the ice texture for the standard one. The restore of startTxt below would also
		// cover this.
		if(freezed) myRend.material.mainTexture = textureStandard;

		if(myAnims)
		{
			myAnims.enabled = true;
			myAnims.Play(aniFall);
		}

		freezed = false;

		// A kill or earthquake tint from the last use goes with the texture.
		if(myRend) { myRend.material.mainTexture = startTxt; myRend.material.color = startColor; }

	}
	
	/// <summary>
	/// Example: with `energy` at 3 the third hit brings it to 0, which raises the combo counter,
	/// restarts the combo timer, adds 250 to the score and calls KillMe.
	/// </summary>
	public virtual void GunHitMe ()
	{
		energy --;
		if(energy <= 0)
		{
			ScoreContainer.combo_counter ++;
			ScoreContainer.startTimeCombo = Time.time;
			ScoreContainer.score += 250;
			KillMe();
			if(myAnims[aniHitten]) myAnims.CrossFade(aniHitten,0.2f,PlayMode.StopAll);
		}
	}
	
	public virtual void MakeMeFall ()
	{
		Vector3 pos = papa.position;
		// Only z changes, so the parent keeps its x and y as it falls.
		pos.z = GameStats.zMakeMeFall;
		papa.position = pos;
	}

	public virtual void HeroIsDead ()
	{
		sp_script.si_muove = false;
	}
	
	/// <summary>
	/// Each tag test stands on its own rather than in an else chain. For the player, isHitByPlayer
	/// is set only after KilledBySword runs, so this first sword kill still takes effect, while
	/// later KilledBySword calls do nothing until OnEnable clears the flag.
	/// </summary>
	public virtual void OnCollisione (string nome)
	{

		if(nome == GameTags.PLAYER) 
		{
			if(PlayerScriptAdv.shooting) KilledBySword();
			else KillMe();
			isHitByPlayer = true;
		}
		
		if(nome == GameTags.MANONA || nome == GameTags.ENEMYIMMORTAL) KillMe();
		if(nome == GameTags.DEADZONE) 
		{
			showEsplosione = false;
			KillMe();
		}
				
		if(nome == GameTags.TILE01)
		{
			if(esplosione)
			{
				// Smoke appears only while the enemy is left of GameStats.bordoDestro. It is
				// offset by (-1, -1, +2) from the enemy, and the explosion object is moved to z
				// 21.
				if(transform.position.x < GameStats.bordoDestro)
				{
					esplosione.transform.position = transform.position;
					float fakeZ = 21;
					Vector3 pos = esplosione.transform.position;
					pos.z = fakeZ;
					esplosione.transform.position = pos;
				
					if(esp_script)
					{
						Vector3 posBomb = transform.position;
						posBomb.x -= 1;
						posBomb.y -= 1;
						posBomb.z += 2;
						esp_script.EsplodiFumo(posBomb);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The `freezed` flag set here later makes KillMe pick the ice explosion and makes OnEnable
	/// restore the standard texture.
	/// </summary>
	public virtual void IceHitMe ()
	{
		if(canBeHittenByIce)
		{
			if(!string.IsNullOrEmpty(textureIce)) myRend.material.mainTexture = Resources.Load(textureIce) as Texture;
			sp_script.force = 0;
			sp_script.si_muove_y = true;
			freezed = true;
			myAnims.enabled = false;
		}

	}
	
	/// <summary>
	/// Tints the renderer, gives the mover a random spin between -4 and 4, plays a random death
	/// sound and then calls MakeMeFall.
	/// </summary>
	public virtual void HitByTerremoto ()
	{

		if(myRend) myRend.material.color = GameColors.colorTerremoto;
		if(sp_script) 
		{
			sp_script.rotazione = Random.Range(-4f,4f);
			sp_script.ruotaPerTerremoto = true;
		}
		
		// A 50% roll picks between the two clips: sfxFemmina at volume 0.7 or sfxScheletro at
		// volume 1, each with a random pitch from 0.8 to 1.
		if(Random.value > 0.5f) 
		{
			papa.audio.clip = sfxFemmina;
			papa.audio.pitch = Random.Range(0.8f,1f);
			papa.audio.volume = 0.7f;
		}
		else 
		{
			papa.audio.clip = sfxScheletro;
			papa.audio.pitch = Random.Range(0.8f,1f);
			papa.audio.volume = 1;
		}

		papa.audio.Play();
		MakeMeFall();
	}
	
	/// <summary>
	/// Adds to the combo but not to the score. It spawns its own prefab and calls Spawner.Destroy
	/// at once, without KillMe's parking step or delay.
	/// </summary>
	public virtual void KillMeBomba ()
	{
		ScoreContainer.combo_counter ++;
		
		Vector3 pos = papa.position;
		pos.z = 1;
		papa.position = pos;

		if(Random.value > 0.5f) 
		{
			papa.audio.clip = sfxFemmina;
			papa.audio.pitch = Random.Range(0.8f,1f);
			papa.audio.volume = 0.7f;
		}
		else 
		{
			papa.audio.clip = sfxScheletro;
			papa.audio.pitch = Random.Range(0.8f,1f);
			papa.audio.volume = 1;
		}

		papa.audio.Play();
		Instantiate(prefabEsplosione, this.transform.position, Quaternion.identity);
		Spawner.Destroy(papa.gameObject);
	}
	
	/// <summary>
	/// Counts the combo and restarts its timer, but unlike GunHitMe adds no score.
	/// </summary>
	public virtual void KillebBySwipe ()
	{
		papa.gameObject.tag = GameTags.UNTAGGED;
		ScoreContainer.combo_counter ++;
		ScoreContainer.startTimeCombo = Time.time;
		KilledBySword();
	}
	
	/// <summary>
	/// Energy drops to 0 in every case. Only when the player has not hit it does it play "exult",
	/// tint, stop the mover and schedule KillMe.
	/// </summary>
	public virtual void KilledBySword ()
	{
		
		energy = 0;
		if(!isHitByPlayer)
		{
			if(myAnims["exult"]) myAnims.CrossFade("exult",0.2f,PlayMode.StopAll);
			myRend.material.color = GameColors.enemyKillColor;
			if(sp_script) 
			{
				sp_script.si_muove = sp_script.si_muove_y = sp_script.scappa = false;
				sp_script.force = -GameStats.currentTileSpeed;
			}
			StartKillMe();
		}
		
	}
	
	public virtual void StartKillMe ()
	{
		// Cancelling first leaves at most one pending KillMe, timed from the latest call.
		CancelInvoke("KillMe");
		Invoke ("KillMe", kinematicDelay); 
	}
	
	public virtual void KillMe ()
	{
		if(showEsplosione)
		{
			if(Random.value > 0.5f) 
			{
				papa.audio.clip = sfxFemmina;
				papa.audio.pitch = Random.Range(0.8f,1f);
				papa.audio.volume = 0.7f;
			}
			else 
			{
				papa.audio.clip = sfxScheletro;
				papa.audio.pitch = Random.Range(0.8f,1f);
				papa.audio.volume = 1;
			}
			
			if(papa.gameObject.activeSelf) papa.audio.Play();

			if(esplosione)
			{
				esplosione.transform.position = transform.position;
				float fakeZ = 21;
				Vector3 pos = esplosione.transform.position;
				pos.z = fakeZ;
				esplosione.transform.position = pos;
			
				// Effect priority is frozen, then lava, then fire, then blood, so a frozen lava
				// enemy still shatters as ice.
				if(esp_script) 
					if(freezed)esp_script.EsplodiGhiaccio(transform.position);
					else if(useLavaExplosion) esp_script.EsplodiLava(transform.position);
					else if(useFireExplosion) esp_script.EsplodiFire(transform.position);
					else esp_script.EsplodiSangue(transform.position);
			}
		}

		if(sp_script) sp_script.sleep();

		Vector3 papaPos = papa.position;
		papaPos.x = -1000;
		papa.position = papaPos;
		
		// Cancelling first leaves a single pending SpawnDestroyEnd, timed from the latest KillMe.
		CancelInvoke("SpawnDestroyEnd");
		Invoke ("SpawnDestroyEnd", deadDelay); 
	}
	
	public virtual void SpawnDestroyEnd(){ Spawner.Destroy(papa.gameObject); }
}
