/*
 * Makes a flying enemy bob up and down around the height it had at Start, as a sine of a phase
 * that grows with time, after the base class has updated it each frame. Collision tags go to the
 * ElementFly3DColliderCheck on the base object, which is looked up in Start or on the first
 * collision.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SparoCannoneFlyer : GestoreMoveEnemyBase
{
	public override void Awake ()
	{
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
		this.script = this.@base.GetComponent (typeof(ElementFly3DColliderCheck)) as ElementFly3DColliderCheck;
		if (this.myTrans)
			this.startY = this.myTrans.position.y;
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		this.angolo = UnityEngine.Random.Range (0, 3);
		// The tile speed is stored at enable time and refreshed every frame.
		this.speedPerTile = GameStats.currentTileSpeed;
	}

	public override void Update ()
	{
		base.Update ();
		this.speedPerTile = GameStats.currentTileSpeed;
		if (this.ondeggia_y) {
			// With amplitude 5, the height stays within startY plus or minus 5; at a phase of 1
			// rad it is about startY + 4.2.
			float newY = this.startY + Mathf.Sin (this.angolo) * this.ampiezzaOscilla;
			Vector3 pos = this.myTrans.position;
			pos.y = newY;
			this.myTrans.position = pos;
			// Unlike SparoCannone, the phase here scales with time: 0.05 rad per second is roughly
			// a two-minute period.
			this.angolo += this.incremento * Time.deltaTime;
		}
	}

	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		this.OnCollisioneWith (collision.collider.tag);
	}
	
	public override void OnCollisioneWith (string theTag)
	{
		// This covers a collision that arrives before Start has set script.
		if (!this.script)
			this.script = this.@base.GetComponent (typeof(ElementFly3DColliderCheck)) as ElementFly3DColliderCheck;
		if (this.script)
			this.script.OnCollisione (theTag);
	}
	
	
	public bool ondeggia_y;
	public float startY;
	public float angolo;
	public float incremento;
	public int ampiezzaOscilla;
	public ElementFly3DColliderCheck script;
	public SparoCannoneFlyer ()
	{
		this.incremento = 0.05f;
		this.ampiezzaOscilla = 5;
	}
}
