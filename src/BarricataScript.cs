/*
 * Runs a breakable barricade whose child pieces travel with it until a sword hit scatters them.
 * OnEnable holds the pieces still with their colliders off. StartTimerForEnemies and
 * OnEndWaitForEnemies raise and lower the shared GameStats.barricateInAction counter around a
 * delay of GameStats.timeBarricataStradaLibera seconds. HittenBySword lets the pieces fall under
 * physics and destroys the object four seconds later.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[Serializable]
public class BarricataScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject myGobj;
	public UnityEngine.Transform myTrans;
	public UnityEngine.GameObject sfxObj;
	public UnityEngine.AudioSource sfx;
	public UnityEngine.BoxCollider myCollider;
	public UnityEngine.Rigidbody myRigidBody;
	public int myYPosInTiles;
	/// <summary>
	/// Start needs a scene object named SfxBarricata, since GameObject.Find returns null when there
	/// is none and reading its audio would then throw.
	/// </summary>
	public virtual void Start ()
	{
		myTrans = transform;
		myGobj = gameObject;
		sfxObj = UnityEngine.GameObject.Find ("SfxBarricata");
		sfx = sfxObj.audio;
		sfx.pitch = 1.5f;
		myCollider = ((UnityEngine.BoxCollider)(collider));
		myRigidBody = rigidbody;
	}
	public virtual void  OnEnable ()
	{
		myTrans = transform;
		myGobj = gameObject;
		myCollider = ((UnityEngine.BoxCollider)(collider));
		myRigidBody = rigidbody;
		// OnEnable repeats this each time, so an object that is enabled again starts whole, with
		// its pieces riding on the parent.
		myCollider.enabled = true;
		{
			IEnumerator childEnumerator = myTrans.GetEnumerator ();
			UnityEngine.Transform t;
			while (childEnumerator.MoveNext ()) {
				t = ((UnityEngine.Transform)childEnumerator.Current);
				t.rigidbody.isKinematic = true;
				t.rigidbody.useGravity = false;
				t.collider.enabled = false;
			}
		}
	}
	public virtual void StartTimerForEnemies ()
	{
		// A barricade is counted once: a call while its release is pending only reschedules it, so
		// one release always takes it off again.
		if (!IsInvoking ("OnEndWaitForEnemies"))
			GameStats.barricateInAction++;
		CancelInvoke ("OnEndWaitForEnemies");
		Invoke ("OnEndWaitForEnemies", GameStats.timeBarricataStradaLibera);
	}
	public virtual void OnEndWaitForEnemies ()
	{
		GameStats.barricateInAction--;
		// The count is clamped at zero, so a release with nothing counted cannot push the shared
		// total below zero.
		if (GameStats.barricateInAction < 0) {
			GameStats.barricateInAction = 0;
		}
	}
	public virtual void HittenBySword ()
	{
		// The barricade is detached before its pieces are released, so they stop following a
		// moving parent, and its own collider and body are removed so only the pieces collide.
		myTrans.parent = null;
		UnityEngine.Object.Destroy (myCollider);
		UnityEngine.Object.Destroy (myRigidBody);
		sfx.Play ();
		{
			IEnumerator childEnumerator = myTrans.GetEnumerator ();
			UnityEngine.Transform t;
			while (childEnumerator.MoveNext ()) {
				t = ((UnityEngine.Transform)childEnumerator.Current);
				t.rigidbody.isKinematic = false;
				t.rigidbody.useGravity = true;
				t.collider.enabled = true;
			}
		}
		// Cancelling first keeps one pending destruction, due four seconds after the latest hit.
		CancelInvoke ("Killme");
		Invoke ("Killme", 4);
	}
	public virtual void OnTriggerEnter (UnityEngine.Collider col)
	{
	}
	public virtual void  Killme ()
	{
		UnityEngine.Object.Destroy (myGobj);
	}
}
