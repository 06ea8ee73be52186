/*
 * Enemy mover that spins its base object around the local x axis, after tilting it to 90 degrees
 * at Start, and ignores collisions.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SparoCannoneFlyerBehind : GestoreMoveEnemyBase
{
	public override void Awake ()
	{
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
		this.baseTrans = this.@base.transform;
		Vector3 angles = this.baseTrans.eulerAngles;
		// The base is turned 90 degrees about x.
		angles.x = 90;
		this.baseTrans.eulerAngles = angles;
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		this.angolo = UnityEngine.Random.Range (0, 3);
	}
	

	public override void Update ()
	{
		// base.Update is not called. With si_muove set, the base turns force degrees per second
		// about its local x axis, and angolo tracks the same total.
		if (this.si_muove) {
			this.angolo += this.force * Time.deltaTime;
			this.baseTrans.Rotate (this.force * Vector3.left * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Empty override, so the base class's collision handling does not run.
	/// </summary>
	public override void OnCollisionEnter (Collision collision)
	{
	}
	
	public float angolo;
	public float incremento;
	public int ampiezzaOscilla;
	public ElementFly3DColliderCheck script;
	public GameObject model3D;
	private Transform baseTrans;
	public SparoCannoneFlyerBehind ()
	{
		this.incremento = 0.05f;
		this.ampiezzaOscilla = 5;
	}
}
