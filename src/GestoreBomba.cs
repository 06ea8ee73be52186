/*
 * Runs a falling bomb. Start places it above the top of the screen, cadi drops it, and UpdateMe
 * keeps pushing it down while it falls and resets it once it leaves the allowed x range. Hitting a
 * tile makes the bomb a kinematic child of that tile, with a screen flash, a camera shake and an
 * optional vibration. Hitting the player spawns blood and destroys the bomb. The BORDOSIN trigger
 * sends it back through resetMe.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class GestoreBomba : MonoBehaviour {
	
	private Transform 		myTransform;
	private Rigidbody 		myRbody;
	public ParticleEmitter  myEmiter;
	public TrailRenderer 	myTrail;

	public GameObject 		cam;
	FadeCameraGame 			scriptCamera;
	
	Vector3	startPosition;
	float startZ;
	
	public ParticleEmitter 	esplosioneSangue;
	public int 				pixelDalCentro = 200;
	
	public AudioSource startSfx;
	bool letsFall;
	bool fuoriSchermo;
	
	public AudioSource urtoSfx;						// audio costrutto bomba

	GameObject tile;								// tile corrente al momento della collisione
	
	/// <summary>
	/// Set on the first tile hit so that later tile triggers are ignored until resetMe clears it.
	/// </summary>
	bool figlio;									// devo fingere di essere figlio della tile?? mi rallenterò con il movimento

	ControllerSingleton inputCtrl;

	public virtual void Start ()
	{	
		figlio = false;
		inputCtrl = ControllerSingleton.Instance;

		myTransform = transform;
		myRbody = rigidbody;
		
		scriptCamera = cam.GetComponent(typeof(FadeCameraGame)) as FadeCameraGame;
		
		Vector3 position =  Vector3.zero;
		// Example: on a 1280×720 screen with `pixelDalCentro` 200, the screen point is (840, 890),
		// which is 170 px above the top edge and 200 px right of the centre.
		position.y = Screen.height + 170;
		position.x = Screen.width * 0.5f + pixelDalCentro;
		startPosition = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));

		startZ = myTransform.position.z;
		// The bomb waits 50 units in front of its scene z; cadi brings it back to startZ.
		startPosition.z = startZ - 50;
		myTransform.position = startPosition;
		
	}

	public virtual void OnTriggerEnter (Collider col)
	{
		
		if(col.CompareTag(GameTags.PLAYER))
		{
			
			Vector3 esPlayer = myTransform.position;
			esPlayer.z = 1;
			ScoreContainer.totDeadByBomb ++;
			Instantiate(esplosioneSangue,esPlayer,Quaternion.identity);
			Destroy(gameObject);
			
		}
		
		if(col.CompareTag(GameTags.TILE01) && !figlio)
		{

			figlio = true;

			// Flashes only for a bomb that is actually falling under gravity and has not crossed
			// the left border.
			if(myRbody.useGravity && !fuoriSchermo) scriptCamera.FadeDaBianco();
			urtoSfx.Play();
			// Kinematic and parented to the tile, the bomb moves with the tile instead of being
			// driven by physics.
			myRbody.isKinematic = true;
			myRbody.useGravity = false;
			myTransform.parent = col.transform;
			myEmiter.emit = true;
			myTrail.enabled = false;
			
			Holoville.HOTween.HOTween.Shake(cam.transform,1.5f,"position", new Vector3(-2,-2,0), true, 0.8f, 0.12f);
			
			letsFall = false;
			
			// INPUT
			if(inputCtrl && inputCtrl.vibrazione) Handheld.Vibrate ();

			// METTO LA BOMBA PIU IN ALTO PER NON FARLA SCALPARE AL TILE
			Vector3 pos = myTransform.localPosition;
			pos.y = myTransform.localPosition.y + 1;
			myTransform.localPosition = pos;

		}

		// resetMe runs at the end of this branch and sets position, parent and gravity again, so
		// the bomb ends up at startPosition.
		if(col.CompareTag(GameTags.BORDOSIN))
		{
			// STO FUORI SCHERMO, DEVO FERMARLO E CADERE DIRETTAMENTE
			tile = null;
			fuoriSchermo = true;
			
			Vector3 pos = myTransform.position;
			pos.x = myTransform.position.x - 16;
			myTransform.position = pos;
			
			myTransform.parent = null;
			myRbody.useGravity = true;
			myRbody.isKinematic = false;

			resetMe();

		}

	}
	
	/// <summary>
	/// Only the first push comes from here; UpdateMe adds the same 400 downward force on each call
	/// while `letsFall` stays true.
	/// </summary>
	public virtual void cadi ()
	{
		
		if(myTransform)
		{
			Vector3 pos = myTransform.position;
			pos.z = startZ;
			myTransform.position = pos;
			letsFall = true;
			startSfx.Play();
			
			myTrail.enabled = true;
			myRbody.useGravity = true;
			myRbody.AddForce(Vector3.down * 400);
		}

	}
	
	/// <summary>
	/// This is not a Unity message, so another object must call it. The reset fires when x goes
	/// beyond startPosition.x + 10 or below -1.
	/// </summary>
	public virtual void UpdateMe ()
	{
		
		if(letsFall)
		{
			myRbody.AddForce(Vector3.down * 400);
		}
		
		if(myTransform.position.x > startPosition.x + 10 || myTransform.position.x < -1)
		{
			resetMe();
		}
		
	}
	
	/// <summary>
	/// Returns the bomb to its waiting state with gravity off, so it stays put until the next cadi.
	/// </summary>
	public virtual void resetMe ()
	{
		
		figlio = false;
		
		letsFall = false;
		fuoriSchermo = false;

		myTrail.enabled = false;
		myTransform.parent = null;
		myTransform.position = startPosition;
		myTransform.rotation = Quaternion.identity;
		myRbody.useGravity = false;
		myRbody.isKinematic = false;
		myEmiter.emit = false;
		myTrail.enabled = true;

	}
	
}
