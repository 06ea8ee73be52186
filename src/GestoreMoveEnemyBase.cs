/*
 * Shared movement and reset logic for enemy objects. Update slides them left with the tile speed
 * and can drift them up and turn them. Collisions with tiles pick up the tile speed and set depth,
 * and tile triggers toggle a shadow. Start caches the transform, rigidbody and hero, and OnEnable
 * reruns reset once Start has run, so a re-enabled object starts from a clean state.
 */
using UnityEngine;

//BASE! ogni nemico deve estendere

[System.Serializable]
public class GestoreMoveEnemyBase : MonoBehaviour 
{
	public float force = 20f;
	public float forceY = 2f;
	
	public bool si_muove = false;
	public bool si_muove_y = false;
	public bool scappa = false; //nel caso debba cambiare il meccanismo
	
	
	//per quelli che galleggiano
	private Rigidbody myBody;
	
	public bool ruotaPerTerremoto = false;
	public float rotazione = 0;
	
	protected Transform myTrans;
	protected GameObject hero;
	protected Transform heroTr;
	
	public GameObject ombra;
	public GameObject @base;
	
	public float speedPerTile = 0;
	
	public virtual void Awake () 
	{
		
	}


	public virtual void Start()
	{
		myTrans = transform;
		
		
		myBody = (Rigidbody )gameObject.GetComponent(typeof(Rigidbody));
		
		reset();
		
		if(ombra)
			ombra.SetActive(false);
		
		hero = GameStats.hero;
		
		if(!hero) hero = GameObject.FindGameObjectWithTag(GameTags.PLAYER);
		
		if(hero) heroTr = hero.transform;
		
	
			
	}
	
	public virtual void OnEnable () 
	{
		// myTrans is set only in Start, so the enable that precedes Start skips the reset and
		// Start does it instead.
		if(myTrans)
			reset();
		
	}

		public virtual void reset ()
	{
		if(myBody)
		{
			myBody.constraints = RigidbodyConstraints.FreezeRotation;
			myBody.isKinematic = false;
		}
		
		speedPerTile = 0;
		
		ruotaPerTerremoto = false;
		rotazione = 0;
		if(myTrans)
		{
			// Zeroes the z, x and y parts of the rotation quaternion one at a time, reading the
			// transform back after each write.
			Quaternion rot = myTrans.rotation;
			rot.z = 0;
			myTrans.rotation = rot;
			rot = myTrans.rotation;
			rot.x = 0;
			myTrans.rotation = rot;
			rot = myTrans.rotation;
			rot.y = 0;
			myTrans.rotation = rot;
		}
		
		scappa = false;
			
	}
	
		public virtual void sleep ()
	{
		if(myBody)
			myBody.isKinematic = true;
		
	}
	
	public virtual void releaseContraints ()
	{
		if(myBody)
			myBody.constraints =  RigidbodyConstraints.None;
		
	}


	// Update is called once per frame
	public virtual void Update () 
	{
		if(si_muove)
		{
			myTrans.position = new Vector3( myTrans.position.x - ( speedPerTile + force )*Time.deltaTime , myTrans.position.y , myTrans.position.z);
		}
		else if(scappa)
		{
			// With force 20 and speedPerTile 0 the object moves right at 20 units per second; at
			// tile speed 30 it still drifts left at 10.
			myTrans.position = new Vector3( myTrans.position.x - ( speedPerTile - force )*Time.deltaTime , myTrans.position.y , myTrans.position.z);
		}
		
		if(si_muove_y)
			myTrans.position = new Vector3( myTrans.position.x ,  myTrans.position.y + forceY * Time.deltaTime, myTrans.position.z);
		
		
		if(ruotaPerTerremoto)
		{
			Quaternion rot = myTrans.rotation;
			// Adds to the raw quaternion z component, not to an Euler angle.
			rot.z = myTrans.rotation.z + rotazione * Time.deltaTime; 
			myTrans.rotation = rot;
		}
		
		
		// Tracks the tile speed only after it has become nonzero, which first happens in
		// OnCollisionEnter.
		if(speedPerTile != 0)
			speedPerTile = GameStats.currentTileSpeed;
	}
	
	public virtual void OnCollisionEnter (Collision collision) 
	{
		Collider col = collision.collider;
		
		speedPerTile = GameStats.currentTileSpeed;
		
		if(col.CompareTag(GameTags.TILE01))
		{
			// Landing on or just above a tile, within 1 unit of its y, pushes the object to z 10.
			if(myTrans.position.y <= col.gameObject.transform.position.y + 1)
				myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, 10);
		}
		
	}
	
	public virtual void OnCollisioneWith (string theTag) 
	{
		// Each enemy is expected to override this; the base version only logs a warning.
		Debug.LogWarning(" WTF  >>>\t\tATTENZIONE non hai esteso il metodo per le collisioni   "+gameObject);
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		// The shadow is shown only while the object is inside a tile trigger.
		if(col.CompareTag(GameTags.TILE01))
		if(ombra)
				ombra.SetActive(true);
		
	}
	
	public virtual void OnTriggerExit (Collider col)
	{
		if(col.CompareTag(GameTags.TILE01))
		if(ombra)
				ombra.SetActive(false);
		
	}
	

	
}
