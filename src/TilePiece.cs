/*
 * Holds a tile's graphic, spike object and neighbour links, showing the graphic at Start and
 * toggling the spikes on request.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class TilePiece : MonoBehaviour
{
	public virtual void Awake ()
	{
	}
	

	public virtual void Start ()
	{
		this.myGfxTransform = this.tile_gfx.transform;
		this.tile_gfx.SetActive (true);
		// Spikes begin hidden unless spikesVisibile was already set true, for example by ShowSpike
		// before Start.
		if (this.spikes && this.spikesVisibile == false)
			this.spikes.SetActive (false);
	}
	
	public virtual void setColliderSize (Vector3 valore)
	{
		if (this.gameObject.collider) {
			// The cast throws InvalidCastException if the collider is not a BoxCollider.
			var colliderMio = (BoxCollider)this.gameObject.collider;
			Destroy (colliderMio);
		}
	}
	
	public virtual void ShowSpike (bool showSpike)
	{
		if (this.spikes) {
			// SetActive runs only on a change, but the new state is stored either way. A rock
			// hitting the spikes calls this with false.
			if (this.spikesVisibile != showSpike) {
				this.spikes.SetActive (showSpike);
				this.tile_gfx.SetActive (true);
			}
			this.spikesVisibile = showSpike;
		}
	}
	

	public GameObject tile_gfx;
	public GameObject next_tile;
	public GameObject prev_tile;
	public GameObject spikes;
	private Transform myGfxTransform;
	private Renderer myRenderer;
	private Transform contenitore;
	private bool creaNuovaTile;
	private PixelPerfect script_pp;
	private float duration;
	private bool spikesVisibile;
	public TilePiece ()
	{
		this.creaNuovaTile = true;
		this.duration = 0.1f;
	}

	public virtual void Main ()
	{
	}

}
