/*
 * Kills any enemy-tagged object it meets, through either a collision or a trigger. It looks for
 * three checker types in a fixed order and acts on the first one found. T2 enemies are also
 * flagged as hit by a rock, and T4 enemies are killed only when `canBeHittenByFire` is true.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class FlyingGiant : MonoBehaviour 
{

	public virtual void Start () 
	{
	}
	
	public virtual void OnCollisionEnter (Collision colission)
	{

		Collider col = colission.collider;

		if(col.gameObject.CompareTag(GameTags.ENEMY))
		{
		
			Element3DColliderCheck enem = col.gameObject.GetComponent(typeof(Element3DColliderCheck)) as Element3DColliderCheck;
			if(enem)
			{
				// Energy is set to 1 before KilledBySword is called on this enemy.
				enem.energy = 1;
				enem.KilledBySword();
			}
		
			else
			{
				Element3DColliderCheckT2 enem2 = col.gameObject.GetComponent(typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
				if(enem2)
				{
					enem2.energy = 1;
					enem2.isHitByRock = true;
					enem2.KilledBySword();
				}
				else
				{
					Element3DColliderCheckT4 enem3 = col.gameObject.GetComponent(typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
					if(enem3)
					{
						// A T4 enemy that fire cannot hit is left untouched, with its energy
						// unchanged.
						if(enem3.canBeHittenByFire)
						{
							enem3.energy = 1;
							enem3.KilledBySword();
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Follows the same lookup order as OnCollisionEnter, for trigger colliders.
	/// </summary>
	public virtual void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.CompareTag(GameTags.ENEMY))
		{
		
			Element3DColliderCheck enem = col.gameObject.GetComponent(typeof(Element3DColliderCheck)) as Element3DColliderCheck;
			if(enem)
			{
				enem.energy = 1;
				enem.KilledBySword();
			}
		
			else
			{
				Element3DColliderCheckT2 enem2 = col.gameObject.GetComponent(typeof(Element3DColliderCheckT2)) as Element3DColliderCheckT2;
				if(enem2)
				{
					enem2.energy = 1;
					enem2.isHitByRock = true;
					enem2.KilledBySword();
				}
				else
				{
					Element3DColliderCheckT4 enem3 = col.gameObject.GetComponent(typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
					if(enem3)
					{
						if(enem3.canBeHittenByFire)
						{
							enem3.energy = 1;
							enem3.KilledBySword();
						}
					}
				}
			}
		}

	}
}
