/*
 * Ice projectile: after the shared handling in SparoScriptBase, it calls IceHitMe on spikes and
 * cannon enemies and GunHitMe on ENEMYFRECCINA objects, and none of these hits removes the shot
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class SparoIceScript : SparoScriptBase
{
	public GameObject legno;

	public override void OnTriggerEnter (Collider col)
	{
		base.OnTriggerEnter(col);

		if (col.CompareTag (GameTags.SPIKES))
		{
			Vector3 dustGazVector = myTrans.position;
			dustGazVector.z = 2;
			// There is no null check, so every SPIKES collider must carry a SpikesColliderCheck.
			SpikesColliderCheck spCheckScript = (SpikesColliderCheck)col.GetComponent (typeof(SpikesColliderCheck));
			spCheckScript.IceHitMe();
		}
		if (col.CompareTag (GameTags.ENEMY))
		{
			// CAnnone normale
			SparoCannone spCaOb1 = (SparoCannone)col.GetComponent (typeof(SparoCannone));
			// The three cannon components are tried in turn and only the first one found is
			// frozen; totEnFreezed rises only when one is found.
			if(spCaOb1)
			{
				spCaOb1.script.IceHitMe ();
				ScoreContainer.totEnFreezed++;
			}
			else
			{
				// Cannone Elite2
				SparoCannoneEl2 spCaOb2 = (SparoCannoneEl2)col.GetComponent (typeof(SparoCannoneEl2));
				if(spCaOb2)
				{
					spCaOb2.script.IceHitMe ();
					ScoreContainer.totEnFreezed++;
				}
				else
				{
					// Cannone Elite4
					SparoCannoneEl4 spCaOb4 = (SparoCannoneEl4)col.GetComponent (typeof(SparoCannoneEl4));
					if(spCaOb4)
					{
						spCaOb4.script.IceHitMe ();
						ScoreContainer.totEnFreezed++;
					}
				}
			}
		}
		if (col.CompareTag (GameTags.ENEMYFRECCINA))
		{
			FlyingElemColliderCheck fecScript = (FlyingElemColliderCheck)col.GetComponent(typeof(FlyingElemColliderCheck));
			if(fecScript) fecScript.GunHitMe();
		}
	}
}
