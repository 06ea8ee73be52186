/*
 * Makes a ground enemy ask its Element3DColliderCheckT4 to turn once a hero transform exists and
 * the enemy is inside the screen. Collision tags are passed on to that same component, which is
 * looked up in Start or on the first collision.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SparoCannoneEl4 : GestoreMoveEnemyBase
{
	public override void Start ()
	{
		base.Start ();
		this.script = this.@base.GetComponent (typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
	}
	
	
	public override void Update ()
	{
		base.Update ();
		if (this.heroTr) {
			// With bordoDestro at 30, the enemy waits until its x is 20 or less.
			if (this.myTrans.position.x > GameStats.bordoDestro - 10) {
			}
			else {
				// The enemy asks to turn every frame until tryToGo is set, with probability
				// probDiCorrere each time.
				if (this.script && this.script.tryToGo == false) {
					this.script.TryTurnMe (this.probDiCorrere);
				}
			}
		}
	}
	

	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		this.OnCollisioneWith (collision.collider.tag);
	}
	
	public override void OnCollisioneWith (string theTag)
	{
		if (!this.script)
			this.script = this.@base.GetComponent (typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
		if (this.script)
			this.script.OnCollisione (theTag);
	}
	
	
	public float probDiCorrere;
	public Element3DColliderCheckT4 script;
	public SparoCannoneEl4 ()
	{
		this.probDiCorrere = 0.2f;
	}
}
