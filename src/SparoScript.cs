/*
 * Standard projectile: on top of SparoScriptBase, spikes end it with an explosion. Any tagged
 * enemy, flyer or ENEMYFRECCINA object ends it without one, after GunHitMe is sent to whichever
 * script is found.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class SparoScript : SparoScriptBase
{

	public override void OnTriggerEnter (Collider col)
	{
		base.OnTriggerEnter(col);

		if (col.CompareTag (GameTags.SPIKES))
			KillMe(true);

		if (col.CompareTag (GameTags.ENEMY))
		{
			SparoCannone spCaOb = (SparoCannone)col.GetComponent(typeof(SparoCannone));
			if(spCaOb)
				spCaOb.script.GunHitMe();
			else
			{
				SparoCannoneEl2 spCaOb2 = (SparoCannoneEl2) col.GetComponent(typeof(SparoCannoneEl2));
				if(spCaOb2) spCaOb2.script.GunHitMe();
				else
				{
					SparoCannoneEl4 spCaOb4 = (SparoCannoneEl4) col.GetComponent(typeof(SparoCannoneEl4));
					// Elite4 cannons take the hit only when canBeHittenByShot is set, with energy
					// forced to 1 first; the shot is removed either way.
					if(spCaOb4 && spCaOb4.script.canBeHittenByShot)
					{
						spCaOb4.script.energy=1;
						spCaOb4.script.GunHitMe();
					}
				}
			}
			KillMe(false);
		}
		if (col.CompareTag (GameTags.ENEMYFLYER))
		{
			SparoCannoneFlyer spCaOb = (SparoCannoneFlyer)col.GetComponent(typeof(SparoCannoneFlyer));
			if(spCaOb) spCaOb.script.GunHitMe();
			KillMe(false);
		}
		if (col.CompareTag (GameTags.ENEMYFRECCINA))
		{
			FrecciaMove frecScript = (FrecciaMove)col.GetComponent(typeof(FrecciaMove));
			if(frecScript) frecScript.GunHitMe();
			KillMe(false);
		}
	}
}
