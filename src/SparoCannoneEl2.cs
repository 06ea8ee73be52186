/*
 * Enemy mover that stays still until its Element3DColliderCheckT2 is opened, then moves with
 * myForce. Start zeroes force. Each Update tries to open the script once the object is at least 10
 * units inside the right edge and not above screenSize.y - 2, then sets force from the opened and
 * freezed flags. It stops entirely when no hero transform is held.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SparoCannoneEl2 : GestoreMoveEnemyBase
{
	public override void Start ()
	{
		base.Start ();
		this.force = 0;
		this.script = this.@base.GetComponent (typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
	}
	

	public override void Update ()
	{
		base.Update ();
		if (this.heroTr) {
			if (this.myTrans.position.x > GameStats.bordoDestro - 10) {
			}
			else {
				if (this.script && this.script.opened == false) {
					if (this.myTrans.position.y > GameStats.screenSize.y - 2) {
						
					}
					else {
						this.script.TryOpenMe ();
					}
				}
			}
			// freezed is checked after opened, so a frozen element stays at 0 force even when
			// open.
			if (this.script.opened)
				this.force = this.myForce;
			if (this.script.freezed)
				this.force = 0;
		} else {
			this.force = 0;
			this.si_muove = false;
		}
	}
	

	/// <summary>
	/// Opens at once, skipping the position checks that Update applies.
	/// </summary>
	public virtual void Aprimi ()
	{
		if (this.script.opened == false)
			this.script.OpenMe ();
		this.force = this.myForce;
	}


	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		this.OnCollisioneWith (collision.collider.tag);
	}
	
	public override void OnCollisioneWith (string theTag)
	{
		if (!this.script)
			this.script = this.@base.GetComponent (typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
		if (this.script)
			this.script.OnCollisione (theTag);
	}
	
	
	public float myForce;
	public Element3DColliderCheckT2 script;
	public SparoCannoneEl2 ()
	{
		this.myForce = 15;
	}
}
