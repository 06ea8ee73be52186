/*
 * Shared projectile behaviour: Start caches the transform and the enemy explosion manager, Update
 * flies the shot to the right until a cutoff, and KillMe hands it back through Spawner so pooled
 * shots are reused.
 */
using UnityEngine;
using Holoville.HOTween;
using Boo.Lang;

[System.Serializable]
public class SparoScriptBase : MonoBehaviour
{
	protected Transform myTrans;
	protected GameObject myGameObj;
	
	public GameObject esplosione;
	protected GestoreEsplosioni esp_script;
	public float xToKillMe;
	
	// Use this for initialization
	public void Start () {
		myTrans = transform;
		myGameObj = gameObject;
		
		// The cutoff is one unit left of the right border. The inspector value of esplosione is
		// replaced by the tagged scene object found next.
		xToKillMe = GameStats.bordoDestro -1;
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
		esp_script = (GestoreEsplosioni)esplosione.GetComponent(typeof(GestoreEsplosioni));
			
	}
	
	// Update is called once per frame
	public void Update () {
		// Example: with proiettileSpeed 10 and a 0.02 s frame, x grows by 0.2 and the shot spins
		// 0.2 degrees about x.
		float newX = myTrans.position.x + Time.deltaTime * GameStats.proiettileSpeed;
        Vector3 v = myTrans.position;
        v.x = newX;
        myTrans.position = v;
		myTrans.Rotate((Time.deltaTime * GameStats.proiettileSpeed), 0, 0);
		if(myTrans.position.x > xToKillMe)
			KillMe(false);
	}
	
	public virtual void OnTriggerEnter(Collider col) {
		if (col.CompareTag (GameTags.DEADZONE))
		{
			KillMe(true);
		}
		if (col.CompareTag (GameTags.MANONA))
		{
			KillMe(true);
		}
		if (col.CompareTag (GameTags.TILE01))
		{
			KillMe(true);
		}
		if (col.CompareTag (GameTags.ENEMYROCCE))
		{
			KillMe(false);
		}
	}

	public virtual void KillMe(bool mostraEsplosione)
	{
		if(mostraEsplosione && esplosione)
		{
            // The blood effect is placed at z 21, and it is skipped when no explosion object was
            // found.
            Vector3 nt = myTrans.position;
            nt.z = 21;
			esp_script.EsplodiSangue(nt);
		}
		Spawner.Destroy(myGameObj);
	}
}
