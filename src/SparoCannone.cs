/*
 * Enemy mover that can bob vertically around the height it had at Start and passes collision tags
 * to the Element3DColliderCheck on its base object.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SparoCannone : GestoreMoveEnemyBase
{
	public override void Start ()
	{
		base.Start ();
		this.script = this.@base.GetComponent (typeof(Element3DColliderCheck)) as Element3DColliderCheck;
		if (this.myTrans)
			this.startY = this.myTrans.position.y;
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		// The int overload excludes the maximum, so the phase starts at 0, 1 or 2 radians.
		this.angolo = UnityEngine.Random.Range (0, 3);
	}

	public override void Update ()
	{
		base.Update ();
		if (this.ondeggia_y) {
			// y stays within startY ± ampiezzaOscilla (±5 by default), and at 0.05 radians per
			// frame one full bob takes about 126 frames.
			float newY = this.startY + Mathf.Sin (this.angolo) * this.ampiezzaOscilla;
			Vector3 pos = this.myTrans.position;
			pos.y = newY;
			this.myTrans.position = pos;
			this.angolo += this.incremento;
		}
	}
	
	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		this.OnCollisioneWith (collision.collider.tag);
	}
	
	public override void OnCollisioneWith (string theTag)
	{
		// Fetched again here when still null, so a collision still reaches the script even if the
		// Start lookup found nothing.
		if (!this.script)
			this.script = this.@base.GetComponent (typeof(Element3DColliderCheck)) as Element3DColliderCheck;
		if (this.script)
			this.script.OnCollisione (theTag);
	}
	
	
	public bool ondeggia_y;
	public float startY;
	public float angolo;
	public float incremento;
	public int ampiezzaOscilla;
	public Element3DColliderCheck script;
	public SparoCannone ()
	{
		this.incremento = 0.05f;
		this.ampiezzaOscilla = 5;
	}
}
