/*
 * Controls spikes that may rise as the hero comes near. Once per enable, when the spikes are
 * within 8 units ahead of the hero, a 50% roll decides whether they pop up. Raised spikes drop
 * back to "Wait" once the hero is 2 units past them. Touching the hero while raised, an earthquake
 * or the big sword destroys them with blood, and the dead zone destroys them without it.
 */
using UnityEngine;

[System.Serializable]
public class SpikesAnimatedCheck : MonoBehaviour {
	
	public GameObject esplosione;
	GestoreEsplosioni esp_script;
	
	public GameObject child;
	
	public GameObject urtoEsplosione;
	
	GameObject myGObj;
	Transform myTrans;
	
	Transform heroTrans;
	
	Animation myAnim;
	public string spuntaAnim;
	public bool fuori;
	
	bool tryedWakeUp;

	TilesManagerFast tileManager;
	
	public virtual void Start () {
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
		if(esplosione) esp_script = esplosione.GetComponent(typeof(GestoreEsplosioni)) as GestoreEsplosioni;
		else if(Application.isEditor) Debug.LogWarning("GENERIC ESPLOSIN >> MISSING!");
		
		myGObj = gameObject;
		myTrans = transform;
		
		myAnim = child.animation;
		// The rise clip plays at 14 times its normal speed.
		myAnim[spuntaAnim].speed = 14;

		tileManager = GameStats.tiles.GetComponent(typeof(TilesManagerFast)) as TilesManagerFast;
	}
	
	public virtual void OnEnable (){
		fuori = false;
		tryedWakeUp = false;
	}
	
	public virtual void Update () {
		
		if(GameStats.hero)
		{
 			heroTrans = GameStats.hero.transform;
			
			if(!tryedWakeUp)
			{
				// TRIGGER VICINO
				if(myTrans.position.x - heroTrans.position.x <= 8 && !fuori)
				{
					// 50% di possibilità che si alzino!
					if(Random.value > 0.5f) 
					{
						myAnim.Play(spuntaAnim);
						fuori = true;
					}
					
					// Set whether or not the roll succeeds, so each enable gets exactly one chance
					// to rise.
					tryedWakeUp = true;
				}	
			}

			else
			{
				// RICONFIGURO IL TRIGGER PER FARLI TORNARE CUCCIOLI
				if(myTrans.position.x - heroTrans.position.x <= -2 && fuori)
				{
					myAnim.Play("Wait");
					fuori = false;
				}	
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider col){
		if(col.CompareTag(GameTags.PLAYER) && fuori) HitTheHero(true);
		if(col.CompareTag(GameTags.DEADZONE)) HitTheHero(false);
		
	}
	
	public virtual void HitTheHero (bool mostraEsplosione)
	{
		// Blood is shown only when the explosion object was found in Start.
		if(mostraEsplosione && esplosione) esp_script.EsplodiSangue(myTrans.position);
		Spawner.Destroy(this.gameObject);
	}
	
	public virtual void HitByTerremoto ()
	{
		HitTheHero(true);
	}

	public virtual void HitBySpadone ()
	{
		HitTheHero(true);
	}

}
