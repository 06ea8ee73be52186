/*
 * Adapts the base enemy handling for a flying enemy whose mover is a SparoCannoneFlyer on the
 * parent. The three trail renderers are switched on when the enemy is enabled and off before any
 * kill. A near-zero `kinematicDelay` makes a sword kill almost immediate. Ice, falling, hero death
 * and earthquakes do nothing for this enemy.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class ElementFly3DColliderCheck : ElementColliderCheckBase 
{

	// TRAILE PER LA FUGA
	public GameObject elmTrail1;
	private TrailRenderer trail1;
	public GameObject elmTrail2;
	private TrailRenderer trail2;
	public GameObject elmTrail3;
	private TrailRenderer trail3;

	public override void Start ()
	{
		
		base.Start();

		// Replaces the mover with the parent's SparoCannoneFlyer. The casts in KilledBySword and
		// KillMe depend on that type.
		sp_script = papa.GetComponent(typeof(SparoCannoneFlyer)) as SparoCannoneFlyer;
		
		// ANIMAZIONE VARIABILE TRA 0.8F E 1.5F
		aniRun = "morso";
		// Each instance gets a random "morso" speed between 0.8 and 1.5, so a group does not
		// animate in step.
		myAnims[aniRun].speed = Random.Range(0.8f,1.5f);

		// RICOSTRUZIONE TRAIL VOLANTE
		trail1 = elmTrail1.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
		trail2 = elmTrail2.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
		trail3 = elmTrail3.GetComponent(typeof(TrailRenderer)) as TrailRenderer;

	}
	
	public override void OnCollisione (string nome)
	{
		base.OnCollisione(nome);
	}
	
	public override void OnEnable ()
	{
		if(trail1) trail1.enabled = true;
		if(trail2) trail2.enabled = true;
		if(trail3) trail3.enabled = true;
		// The trails are switched on before base.OnEnable. On the first enable they are still null
		// and are skipped.
		base.OnEnable();
	}
	
	public override void GunHitMe ()
	{
		base.GunHitMe();
	}
	
	public override void IceHitMe ()
	{
		
	}
	
	public override void KilledBySword ()
	{
		// OnEnable does not reset this value, so the short delay also holds after the object is
		// enabled again.
		kinematicDelay = 0.001f;
		
		// DISABILITO LE TRAIL PERCHE SENNO ROMPE I COGLIONI QUANDO SI SPOSTA
		if(trail1) trail1.enabled = false;
		if(trail2) trail2.enabled = false;
		if(trail3) trail3.enabled = false;
				
		myAnims.CrossFade("hitten",0.2f,PlayMode.StopAll);
		myRend.material.color = GameColors.enemyKillColor;

		(sp_script as SparoCannoneFlyer).ondeggia_y = false;

		base.KilledBySword ();
	}
	
	public override void MakeMeFall ()
	{
	}
	
	public override void HeroIsDead ()
	{

	}
	
	public override void HitByTerremoto()
	{
	}
	
	public override void KillMe ()
	{
		(sp_script as SparoCannoneFlyer).ondeggia_y = false;
		
		// DISABILITO LE TRAIL PERCHE SENNO ROMPE I COGLIONI QUANDO SI SPOSTA
		if(trail1) trail1.enabled = false;
		if(trail2) trail2.enabled = false;
		if(trail3) trail3.enabled = false;

		base.KillMe ();
	}

}
