/*
 * Controls an enemy that jumps once: entering the hero's trigger sets a flag, and the next
 * FixedUpdate pushes the parent's rigidbody up by `spinta`, with `saltato` blocking any further
 * jump. Player contact at the end of a swipe kills enemies tagged ENEMYSWIPE with an explosion,
 * and the dead zone kills without one.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class ElementColliderJumper : MonoBehaviour {
	
	TrailRenderer 		scia;
	PixelPerfectAnimata pp_script;
	
	public GameObject 	esplosione;
	public AudioClip  	sfxFemmina;
	public bool inHeroTrigger;
	public bool saltato;
	public int spinta = 4200000;
	
	private GameObject myGameObj;
	private Transform papa;
	
	public string	myTag;
	
	public virtual void Start () {
		scia = (gameObject.GetComponentInChildren(typeof(TrailRenderer))) as TrailRenderer; //give to us a link to trail renderer (zScia)
		pp_script = (gameObject.GetComponentInChildren(typeof(PixelPerfectAnimata))) as PixelPerfectAnimata;
		myGameObj = gameObject;
		papa = myGameObj.transform.parent;
		// The tag is read once, so the swipe check uses the tag the object had at Start.
		myTag = myGameObj.tag;
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if(col.CompareTag(GameTags.PLAYER) && GameStats.swipeEndState && myTag == GameTags.ENEMYSWIPE)
		{
			HOTween.Kill(myGameObj.transform);
			KillMe(true);
		}
		
		if(col.CompareTag(GameTags.TRIGGERPLAYER))
		{
			inHeroTrigger = true;
		}
		
		if(col.CompareTag(GameTags.DEADZONE))
		{
			KillMe(false);
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// The force is applied in FixedUpdate rather than in the trigger callback, and it is used
		// only once per instance.
		if(inHeroTrigger && !saltato)
		{
			papa.rigidbody.AddForce(Vector3.up * spinta);
			inHeroTrigger = false;
			saltato = true;
		}
	}
	
	public virtual void KillMe (bool mostraEsplosione)
	{
		Vector3 pos = papa.transform.position;
		pos.z = 1;
		papa.transform.position = pos;

		if(mostraEsplosione)Instantiate(esplosione, this.transform.position, Quaternion.identity);
		Destroy(myGameObj);
		// The child is destroyed at once and the parent 0.4 seconds later.
		Destroy(papa.gameObject,0.4f);
	}
}
