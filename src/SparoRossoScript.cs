/*
 * Fire projectile: on top of SparoScriptBase, it turns spike tiles into the legno effect and sets
 * a hit enemy's energy to 1 before calling GunHitMe. Whether the shot survives depends on the
 * target: flyers and ENEMYROCCE objects end it, ENEMYFRECCINA objects do not, and a tagged enemy
 * it cannot burn makes it explode in fire.
 */
using UnityEngine;

[System.Serializable]
public class SparoRossoScript : SparoScriptBase
{
	public GameObject legno;
	
	public override void OnTriggerEnter (Collider col)
	{
		base.OnTriggerEnter(col);
		
		if (col.CompareTag (GameTags.SPIKES))
		{
			Vector3 dustGazVector = myTrans.position;
			dustGazVector.z = 2;
			
			// The TilePiece sits on the spike collider's parent; the spike is hidden and legno is
			// spawned at the shot's x and y with z set to 2.
			TilePiece tpScript = (TilePiece)col.gameObject.transform.parent.GetComponent(typeof(TilePiece));
			tpScript.ShowSpike(false);
			Instantiate(legno, dustGazVector, Quaternion.identity);
		}
		if (col.CompareTag (GameTags.ENEMY))
		{
			// Normale
			SparoCannone spCaOb1 = (SparoCannone)col.GetComponent (typeof(SparoCannone));
			if(spCaOb1)
			{
				spCaOb1.script.energy = 1;
				spCaOb1.script.GunHitMe ();
			}
			else
			{
				// Elite2
				SparoCannoneEl2 spCaOb2 = (SparoCannoneEl2)col.GetComponent (typeof(SparoCannoneEl2));
				if(spCaOb2)
				{
					spCaOb2.script.energy = 1;
					spCaOb2.script.GunHitMe ();
				}
				else
				{
					// Elite4
					SparoCannoneEl4 spCaOb4 = (SparoCannoneEl4)col.GetComponent (typeof(SparoCannoneEl4));
					// Reached when the enemy has neither of the first two cannon components and is
					// either not an Elite4 or an Elite4 with canBeHittenByFire unset; the shot
					// then explodes instead.
					if(spCaOb4 && spCaOb4.script.canBeHittenByFire)
					{
						spCaOb4.script.energy = 1;
						spCaOb4.script.GunHitMe ();
					}
					else EsplodiFuoco();
				}
			}
		}
		if (col.CompareTag (GameTags.ENEMYFLYER))
		{
			SparoCannoneFlyer spCaOb = (SparoCannoneFlyer)col.GetComponent(typeof(SparoCannoneFlyer));
			if(spCaOb)
			{
				spCaOb.script.energy = 1;
				spCaOb.script.GunHitMe ();
			}
			KillMe(false);
		}
		if (col.CompareTag (GameTags.ENEMYFRECCINA))
		{
			FlyingElemColliderCheck fecScript = (FlyingElemColliderCheck)col.GetComponent(typeof(FlyingElemColliderCheck));
			if(fecScript)
			{
				fecScript.energy = 1;
				fecScript.GunHitMe();
			}
		}
		if (col.CompareTag (GameTags.ENEMYROCCE)) KillMe(true);
	}

	/// <summary>
	/// Plays the fire explosion at the shot's position with z set to 0, then removes the shot
	/// without the blood effect.
	/// </summary>
	public virtual void EsplodiFuoco()
	{
		Vector3 nt = myTrans.position;
		nt.z = 0;
		esp_script.EsplodiFire(nt);
		KillMe(false);
	}
}
