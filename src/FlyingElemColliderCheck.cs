/*
 * Handles a projectile that the player can break: touching the player or losing all energy to gun
 * hits calls KillMe. KillMe only spawns the explosion, shows the trail and refills energy to 3,
 * and leaves the object in place. Example: three gun hits bring energy to 0, add 500 points, count
 * one broken arrow and refill it.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class FlyingElemColliderCheck : MonoBehaviour {
	
	// SISTEMI
	TrailRenderer scia;
	TweenConCambioTexture tween_script;
	
	public GameObject esplosione;

	public int energy = 3;
	
	
	public virtual void Start () {
		scia = (gameObject.GetComponent(typeof(TrailRenderer))) as TrailRenderer;
		// The trail starts hidden and is shown by KillMe.
		scia.enabled = false;
		tween_script = (gameObject.transform.parent.gameObject.GetComponent(typeof(TweenConCambioTexture))) as TweenConCambioTexture;
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if(col.CompareTag(GameTags.PLAYER))
		{
			OnRemoveScia();
			KillMe(true);
		}
	}
	
	public virtual void OnRemoveScia ()
	{
		scia.enabled = false;
	}
	
	public virtual void GunHitMe ()
	{
		
		energy --;
	
		if(energy <= 0)
		{
			ScoreContainer.totArrowBroken ++;
			ScoreContainer.score += 500;
			KillMe(true);
		}
	}
	
	public virtual void KillMe (bool showEsplosione)
	{
		
		if(showEsplosione)Instantiate(esplosione, this.transform.position, Quaternion.identity);
		
		scia.enabled = true;
		energy  = 3;

	}

}
