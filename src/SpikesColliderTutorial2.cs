/*
 * Runs a tutorial target that scrolls left only while tutorialStep equals exactly 4.2, and returns
 * to bordoDestro + gapDx after passing the left edge. When the player touches it, it plays the
 * effects and jumps back to its parking spot. When something tagged as a projectile enters its
 * trigger, it plays the effects, moves the step from 4.2 to 4.3 and destroys itself. At step 9 it
 * is also destroyed.
 */
using UnityEngine;
 
[System.Serializable]
public class SpikesColliderTutorial2 : MonoBehaviour 
{
	public GameObject esplosione;
	private GestoreEsplosioni esp_script;
	public GameObject child;
	private Material myMat;
	
	public GameObject legnoEsplosione;

	public bool freezed;

	private GameObject myGObj;
	private Transform myTr;

	public int gapDx = 4;
	private bool canMove = true;
	
	public virtual void Start () 
	{
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
        
        if(esplosione) esp_script = esplosione.GetComponent(typeof(GestoreEsplosioni)) as GestoreEsplosioni;
        else if(Application.isEditor) Debug.LogWarning("GENERIC ESPLOSIN >> MISSING!");
		
		myMat = child.renderer.material;
		myGObj = gameObject;
		
		myTr = transform;
		
		// The parking spot is set one second after Start through a call by name, so renaming
		// OnStartPosition breaks it.
		Invoke("OnStartPosition",1f);
	}
	
	public virtual void OnStartPosition()
	{
		myTr.position = new Vector3
		{
			x = GameStats.bordoDestro + gapDx,
			y = myTr.position.y,
			z = myTr.position.z
		};
	}

    public virtual void Update()
    {
		// Movement uses exact float equality, so the target stands still at every step other than
		// 4.2.
		if(GameStats.tutorialStep == 4.2f)
			myTr.position = new Vector3
			{
				x = myTr.position.x - (GameStats.currentTileSpeed * Time.deltaTime),
				y = myTr.position.y,
				z = myTr.position.z
			};
			
		if(myTr.position.x < GameStats.bordoSin - 5)
		{
			myTr.position = new Vector3
			{
				x = GameStats.bordoDestro + gapDx,
				y = myTr.position.y,
				z = myTr.position.z
			};
		}
		
		if(GameStats.tutorialStep == 9f)
		{
			HitTheHero(true); 
			GameObject.Destroy(child);
			GameObject.Destroy(gameObject);
		}
    }
    
	public virtual void OnTriggerEnter (Collider col) 
	{
		if (col.CompareTag(GameTags.PLAYER)) HitTheHero(true);
		
		if (col.CompareTag(GameTags.PROIETTILE))
		{
			// The target is pushed to z = 200 first, so the effects in HitTheHero spawn at that
			// depth before the object is destroyed.
			myTr.position = new Vector3
			{
				x = myTr.position.x,
				y = myTr.position.y,
				z = 200
			};
			
			HitTheHero(true);

			// The step moves forward only if it is still 4.2, so a projectile hit at any other
			// step only destroys the target.
			if(GameStats.tutorialStep == 4.2f) GameStats.tutorialStep = 4.3f;
			
			GameObject.Destroy(child);
			GameObject.Destroy(gameObject);
		}
	}

	public virtual void IceHitMe() {}

	public virtual void HitTheHero(bool mostraEsplosione) 
	{
		if(mostraEsplosione)
		{
			if(esplosione)
			{
				if(freezed) esp_script.EsplodiGhiaccio(myTr.position);
				else esp_script.EsplodiSangue(myTr.position);
			}
			
			Instantiate(legnoEsplosione, myTr.position, Quaternion.identity);
			
			// After each hit the target returns to its parking spot, keeping its y and z.
			myTr.position = new Vector3
			{
				x = GameStats.bordoDestro + gapDx,
				y = myTr.position.y,
				z = myTr.position.z
			};
		}

		mostraEsplosione = false;
	}

	public virtual void HitByTerremoto()
	{
		HitTheHero(true);
	}

	public virtual void OnEnable()
	{}
}
