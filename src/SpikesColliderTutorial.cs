/*
 * Runs a tutorial obstacle whose id, from 1 to 3, decides which tutorialStep values make it scroll
 * left and which step it sets when it passes the left edge. Each obstacle parks at bordoDestro +
 * gapDx × id, and the three obstacles in group must all be parked in their slots before any of
 * them moves again. Hitting the player sends it back to its slot, and during steps 2.5 to just
 * under 3 this also rewinds the step to 2.5 and stops it. Every tutorial obstacle is removed at
 * step 3 or later once it is parked, and at step 9.
 */
using UnityEngine;
 
[System.Serializable]
public class SpikesColliderTutorial : MonoBehaviour 
{
	public GameObject esplosione;
	private GestoreEsplosioni esp_script;
	public GameObject child;
	private Material myMat;
	
	public GameObject legnoEsplosione;

	public bool freezed;

	private GameObject myGObj;
	private Transform myTr;

	public int id = 1;
	public int gapDx = 4;
	public Transform[] group;
	private bool canMove = true;
	
	public virtual void Start () 
	{
		esplosione = GameObject.FindGameObjectWithTag(GameTags.ESPLOSIONENEMICO);
        
        if(esplosione) esp_script = esplosione.GetComponent(typeof(GestoreEsplosioni)) as GestoreEsplosioni;
        else if(Application.isEditor) Debug.LogWarning("GENERIC ESPLOSIN >> MISSING!");
		
		myMat = child.renderer.material;
		myGObj = gameObject;
		
		myTr = transform;
		
		// This runs once, so the default gap of 4 gives parking offsets of 4, 8 and 12 for ids 1,
		// 2 and 3, matching the slot checks on group below.
		gapDx *= id;
		// Invoke finds the method by its name string, so renaming OnStartPosition would silently
		// stop the first placement.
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
		if(id == 1 )
		{
			// id 1 scrolls at currentTileSpeed units per second during step 1.5 and during steps
			// 2.5 to 2.7.
			if(GameStats.tutorialStep == 1.5f || (GameStats.tutorialStep >= 2.5f && GameStats.tutorialStep <= 2.7f)) if(canMove) myTr.position = new Vector3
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
				
				// These checks run in order, so a wrap at step 1.5 sets 1.7 and the next line at
				// once turns it into 2.
				if(GameStats.tutorialStep == 1.5f) GameStats.tutorialStep = 1.7f;
				if(GameStats.tutorialStep == 1.7f) GameStats.tutorialStep = 2f;
				if(GameStats.tutorialStep == 2.5f) GameStats.tutorialStep = 2.6f;
			}
		}
		else if(id == 2)
		{
			if(GameStats.tutorialStep >= 2.5f && GameStats.tutorialStep <= 2.7f)
			{
				if(canMove) myTr.position = new Vector3
				{
					x = myTr.position.x - (GameStats.currentTileSpeed * Time.deltaTime),
					y = myTr.position.y,
					z = myTr.position.z
				};
			}
			
			if(myTr.position.x < GameStats.bordoSin - 5)
			{
				myTr.position = new Vector3
				{
					x = GameStats.bordoDestro + gapDx,
					y = myTr.position.y,
					z = myTr.position.z
				};
				
				// Only the 2.6 to 2.65 step moves forward here; id 3 then carries 2.65 forward.
				if(GameStats.tutorialStep == 2.6f) GameStats.tutorialStep = 2.65f;
			}
		}
		else if(id == 3)
		{
			if(GameStats.tutorialStep >= 2.5f && GameStats.tutorialStep <= 2.7f)
			{
				if(canMove) myTr.position = new Vector3
				{
					x = myTr.position.x - (GameStats.currentTileSpeed * Time.deltaTime),
					y = myTr.position.y,
					z = myTr.position.z
				};
			}
			
			if(myTr.position.x < GameStats.bordoSin - 5)
			{
				myTr.position = new Vector3
				{
					x = GameStats.bordoDestro + gapDx,
					y = myTr.position.y,
					z = myTr.position.z
				};
				
				// The 2.7 check comes before the 2.65 check, so one wrap moves 2.65 only to 2.7,
				// and a later wrap is needed to reach 3.
				if(GameStats.tutorialStep == 2.7f) GameStats.tutorialStep = 3f;
				if(GameStats.tutorialStep == 2.65f) GameStats.tutorialStep = 2.7f;
			}
		}
		
		// A parked obstacle at step 2.5 or later recomputes canMove. It may move only while
		// group[0], group[1] and group[2] sit exactly at bordoDestro + 4, 8 and 12.
		if(myTr.position.x == GameStats.bordoDestro + gapDx && GameStats.tutorialStep >= 2.5f)
		{
			// If any group entry is unassigned, canMove keeps its previous value.
			if(group[0]) if(group[1]) if(group[2])
			{
				if(group[0].position.x == GameStats.bordoDestro+4 &&
				   group[1].position.x == GameStats.bordoDestro+8 &&
				   group[2].position.x == GameStats.bordoDestro+12)
				{
					canMove = true;
				}
				else
				{
					canMove = false;
				}
			}
		}
		
		// From step 3 on, any obstacle right of bordoDestro, which includes parked ones, is
		// destroyed.
		if(myTr.position.x > GameStats.bordoDestro && GameStats.tutorialStep >= 3f)
			GameObject.Destroy(myGObj);

		if(GameStats.tutorialStep == 9f)
		{
			// At step 9, the effects play at the current position before the child and this object
			// are destroyed.
			HitTheHero(true); 
			GameObject.Destroy(child);
			GameObject.Destroy(gameObject);
		}
    }
    
	public virtual void OnTriggerEnter (Collider col) 
	{
		if (col.CompareTag(GameTags.PLAYER)) HitTheHero(true);
	}

	/// <summary>
	/// This has no body, so freezed keeps whatever value the inspector gave it.
	/// </summary>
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
			
			myTr.position = new Vector3
			{
				x = GameStats.bordoDestro + gapDx,
				y = myTr.position.y,
				z = myTr.position.z
			};
			
			// A hit during the group phase rewinds the step to 2.5 and stops this obstacle until
			// the group check above finds all three parked.
			if(GameStats.tutorialStep >= 2.5f && GameStats.tutorialStep < 3f)
			{
				GameStats.tutorialStep = 2.5f;
				canMove = false;
			}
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
