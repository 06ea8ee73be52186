/*
 * Runs a trap that reacts when something tagged as the player enters its trigger, or when
 * HitByTerremoto or HitBySpadone is called. Each of these goes through HitTheHero, which plays an
 * ice or blood effect through the shared GestoreEsplosioni, spawns legnoEsplosione and deactivates
 * the object. IceHitMe marks the trap frozen and tints it cyan, and OnEnable clears that state
 * when the object is enabled again.
 */
using UnityEngine;
 
[System.Serializable]
public class SpikesColliderCheck : MonoBehaviour {
 
	public GameObject esplosione;
	private GestoreEsplosioni esp_script;
	public GameObject child;
	private Material myMat;
	
	public GameObject legnoEsplosione;

	public bool freezed;

	private GameObject myGObj;

	// Use this for initialization
	
	public virtual void Start () 
	{
		// If no object carries this tag, esp_script stays null and HitTheHero skips the effect but
		// still spawns legnoEsplosione.
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
        
        if(esplosione) esp_script = esplosione.GetComponent(typeof(GestoreEsplosioni)) as GestoreEsplosioni;
        else if(Application.isEditor) Debug.LogWarning("GENERIC ESPLOSIN >> MISSING!");
		
		// Reading renderer.material gives this renderer its own material, so the cyan tint from
		// IceHitMe changes only this trap.
		myMat = child.renderer.material;
		myGObj = gameObject;
	}
	
	public virtual void OnTriggerEnter (Collider col) 
	{
		if (col.CompareTag(GameTags.PLAYER)) 
		{
			HitTheHero(true);
		}
	}

	public virtual void IceHitMe() 
	{
		freezed = true;
		myMat.color = Color.cyan;
	}

	public virtual void HitTheHero(bool mostraEsplosione) 
	{
		if(mostraEsplosione)
		{
			if(esplosione)
			{
				if(freezed) esp_script.EsplodiGhiaccio(transform.position);
				else esp_script.EsplodiSangue(transform.position);
			}
			
			Instantiate(legnoEsplosione,transform.position, Quaternion.identity);

			// Deactivating rather than destroying lets the object be enabled again, and OnEnable
			// then resets its frozen state.
			myGObj.SetActive(false);
		}

		mostraEsplosione = false;
	}

	public virtual void HitByTerremoto()
	{
		HitTheHero(true);
	}

	public virtual void HitBySpadone()
	{
		HitTheHero(true);
	}

	public virtual void OnEnable()
	{
		// The tint goes back to white only if it was frozen, and enabling always clears the flag.
		if(freezed) child.renderer.material.color = Color.white;
		freezed = false;
	}
}
