/*
 * Drives a rock that scrolls with the tiles, can be knocked upward and kills enemies it touches.
 * Update applies horizontal and vertical speeds from the public flags and forces, spins the child,
 * and decays the projectile forces each frame. Trigger and collision handlers switch those flags:
 * leaving a TILE01 collider starts vertical motion and touching the player launches the rock.
 * Spikes are removed and a legno object is spawned, while a DEADZONE schedules removal through
 * Spawner half a second later.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class Roccia : MonoBehaviour
{
	public virtual void Awake ()
	{
		this.myTrans = this.transform;
		this.childTr = this.child.transform;
	}
	
	public virtual void Update ()
	{
		if (this.si_muove) {
			// Speed to the left is tile speed plus force minus the projectile push. With tile
			// speed 10 and force 20 the rock moves 30 units/s left, while the rientra branch uses
			// 10 - 20, so it moves 10 units/s right.
			float xPos = this.myTrans.position.x - (GameStats.currentTileSpeed + this.force - this.forzaProiettileX) * Time.deltaTime;
			Vector3 pos = this.myTrans.position;
			pos.x = xPos;
			this.myTrans.position = pos;
		} else if (this.rientra) {
			float xPos = this.myTrans.position.x - (GameStats.currentTileSpeed - this.force) * Time.deltaTime;
			Vector3 pos = this.myTrans.position;
			pos.x = xPos;
			this.myTrans.position = pos;
		}
		// Decay is per frame, not per second: at 60 fps forzaProiettileX falls to about 5% in one
		// second, and forzaProiettileY, at 0.9 per frame, falls to under 1%.
		this.forzaProiettileX *= 0.95f;
		if (this.si_muove_y) {
			float yPos = this.myTrans.position.y + (this.forceY + this.forzaProiettileY) * Time.deltaTime;
			Vector3 pos = this.myTrans.position;
			pos.y = yPos;
			this.myTrans.position = pos;
		}
		this.forzaProiettileY *= 0.9f;
		if (this.ruota)
			this.childTr.Rotate (new Vector3 (0, 0, this.rotazione) * Time.deltaTime);
	}
	

	public virtual void Killed ()
	{
	}
	
	public virtual void HitByTerremoto ()
	{
		Vector3 pos = this.myTrans.position;
		pos.z = 2;
		this.myTrans.position = pos;
	}

	public virtual void OnTriggerExit (Collider col)
	{
		// Leaving a tile collider turns on vertical motion, at forceY (2 by default) plus any
		// projectile push.
		if (col.CompareTag (GameTags.TILE01))
			this.si_muove_y = true;
	}


	public virtual void OnCollisionEnter (Collision colission)
	{
		Collider col = colission.collider;
		if (col.CompareTag (GameTags.ENEMY)) {
			// Same enemy handling as the trigger path below, for solid collisions.
			Element3DColliderCheck script = col.GetComponent (typeof(Element3DColliderCheck)) as Element3DColliderCheck;
			if (script) {
				script.energy = 1;
				script.KilledBySword ();
			} else {
				Element3DColliderCheckT2 scriptT2 = col.GetComponent (typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
				if (scriptT2) {
					scriptT2.energy = 1;
					scriptT2.isHitByRock = true;
					scriptT2.KilledBySword ();
				} else {
					Element3DColliderCheckT4 scriptT4 = col.GetComponent (typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
					if (scriptT4 && scriptT4.canBeHittenByFire) {
						scriptT4.energy = 1;
						scriptT4.KilledBySword ();
					}
				}
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		string colName = col.name;
		if (col.CompareTag (GameTags.SPIKES)) {
			Vector3 pos = this.myTrans.position;
			pos.z = 2;
			// The spike's parent must carry a TilePiece. The rock's own position is only copied,
			// so the legno spawns at its x and y with z set to 2.
			TilePiece cScript = col.gameObject.transform.parent.GetComponent (typeof(TilePiece)) as TilePiece;
			cScript.ShowSpike (false);
			Instantiate (this.legno, pos, Quaternion.identity);
		}
		
		if (col.CompareTag (GameTags.PLAYER)) {
			Vector3 pos = this.myTrans.position;
			pos.z = 2;
			this.myTrans.position = pos;
			this.si_muove_y = true;
			// A player hit sends the rock upward at 15 units/s and cuts force from 20 to 2, so it
			// moves just 2 units/s faster than the tiles.
			this.forceY = 15;
			this.force = 2;
		}
		
		//una roccia puo' colpire un nemico
		if (col.CompareTag (GameTags.ENEMY)) {
			// Checks the three enemy script types in order and acts only on the first one present.
			// Energy is set to 1 before KilledBySword, T2 is also marked isHitByRock, and T4 is
			// hit only when canBeHittenByFire.
			Element3DColliderCheck script = col.GetComponent (typeof(Element3DColliderCheck)) as Element3DColliderCheck;
			if (script) {
				script.energy = 1;
				script.KilledBySword ();
			} else {
				Element3DColliderCheckT2 scriptT2 = col.GetComponent (typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
				if (scriptT2) {
					scriptT2.energy = 1;
					scriptT2.isHitByRock = true;
					scriptT2.KilledBySword ();
				} else {
					Element3DColliderCheckT4 scriptT4 = col.GetComponent (typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
					if (scriptT4 && scriptT4.canBeHittenByFire) {
						scriptT4.energy = 1;
						scriptT4.KilledBySword ();
					}
				}
			}
		}
		if (col.CompareTag (GameTags.DEADZONE)) {
			this.Invoke ("SpawnDestroy", 0.5f);
		}
	}
	
	public virtual void SpawnDestroy ()
	{
		Spawner.Destroy (this.gameObject);
	}
	
	
	public float force;
	public float forceY;
	public bool si_muove;
	public bool rientra;
	public bool si_muove_y;
	public float forzaProiettileX;
	public float forzaProiettileY;
	public bool ruota;
	public float rotazione;
	private Transform myTrans;
	private GameObject hero;
	private Transform heroTr;
	public GameObject ombra;
	public GameObject child;
	private Transform childTr;
	public GameObject legno;
	public float angolo;
	public float incremento;
	public Roccia ()
	{
		this.force = 20.0f;
		this.forceY = 2;
		this.ruota = true;
		this.incremento = 0.005f;
	}

	public virtual void Main ()
	{
	}

}
