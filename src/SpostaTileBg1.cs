/*
 * Places a background tile at a fixed screen point when created and slides it left whenever
 * UpdateMe is called, since it has no Update of its own.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class SpostaTileBg1 : MonoBehaviour
{
	public virtual void Awake ()
	{
		this.myTransform = this.transform;
		Vector3 pos = Vector3.zero;
		Vector3 scrPos = Vector3.zero;
		scrPos.x = 1024;
		scrPos.y = 512;
		// Screen coordinates start at the bottom, so Screen.height - 512 measures 512 pixels from
		// the top, and 43 is the distance in front of the camera.
		pos = Camera.main.ScreenToWorldPoint (new Vector3 (scrPos.x, Screen.height - scrPos.y, 43));
		float newX = pos.x;
		Vector3 posWithX = this.myTransform.position;
		float newY;
		Vector3 posWithY;
		posWithX.x = newX;
		this.myTransform.position = posWithX;
		newY = pos.y;
		posWithY = this.myTransform.position;
		posWithY.y = newY;
		this.myTransform.position = posWithY;
	}
	
	public virtual void UpdateMe ()
	{
		// Moves moveSpeed units per second (100 by default) along the object's own x axis.
		this.myTransform.Translate (-Time.deltaTime * this.moveSpeed, 0, 0);
	}
	
	public virtual void Start ()
	{
		this.OnEndIn ();
	}
	
	public virtual void OnEndIn ()
	{
		this.fineIntro = true;
	}

	private Transform myTransform;
	private bool fineIntro;
	public float moveSpeed = 100;
	public virtual void Main ()
	{
	}

}
