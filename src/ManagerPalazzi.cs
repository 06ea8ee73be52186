/*
 * Moves a building group along a curved HOTween path once per level, then plays a collapse and
 * snaps back to its start for the next run. Start places the object at the first path point,
 * records that spot and loads a table of sprite rectangles. ChangeGfx picks a rectangle from the
 * current level and pushes it into the child PixelPerfect. StartPalazziTween must follow Start:
 * below level 13 it starts the path, whose completion runs OnEndPath to start the collapse, and
 * the collapse's end runs OnEndShake to restore position and rotation. From level 13 a one-time
 * finale path is used instead, with no collapse.
 */
#pragma warning disable 168, 219
using System;
using UnityEngine;
[Serializable]
public class ManagerPalazzi : MonoBehaviour
{
	public virtual void Start ()
	{
		this.myTransform = this.transform;
		// The first point of PathPalazzi is the start spot that OnEndShake returns to.
		this.myTransform.position = iTweenPath.GetPath ("PathPalazzi") [0];
		this.myStartPos = this.myTransform.position;
		this.myGameObj = this.gameObject;
		this.myGfxTransf = this.myGfx.transform;
		// One column per graphic: sprite x, sprite y and width, read at the same index by
		// ChangeGfx.
		this.next_x = new int[]{ 0, 220, 530, 700, 0, 390, 580 };
		this.next_y = new int[]{ 694, 694, 694, 694, 364, 364, 364 };
		this.next_w = new int[]{ 220, 310, 170, 260, 384, 192, 384 };
		this.script_pp = this.GetComponentInChildren (typeof(PixelPerfect)) as PixelPerfect;
		if (GameStats.currentGameMode == GameStats.MODE_STORY && GameStats.currentLevel > 1)
			this.ChangeGfx ();
	}
	
	public virtual void StartPalazziTween ()
	{
		this.ChangeGfx ();
		// The path runs for the level time minus the collapse time. For example, a 60 s level
		// gives 52 s, and level 13 doubles that and adds the 8 s back, giving 112 s.
		this.myTweenTime = GameStats.level_duration - this.crolloTime;
		if (GameStats.currentLevel == 13)
			this.myTweenTime = this.myTweenTime * 2 + this.crolloTime;
		if (GameStats.currentLevel < 13) {
			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms ().Prop ("position", new Holoville.HOTween.Plugins.PlugVector3Path (iTweenPath.GetPath ("PathPalazzi"), Holoville.HOTween.PathType.Curved)).OnComplete (this.OnEndPath);
			parms.Ease (Holoville.HOTween.EaseType.Linear);
			parms.Id ("tweenPalazzo");
			Holoville.HOTween.HOTween.To (this.myTransform, this.myTweenTime, parms);
		} else {
			// suPathFinale keeps the finale path from being started twice, and nothing here resets
			// it.
			if (!this.suPathFinale) {
				Debug.Log ("__PATH FINALE PALAZZI");
				this.suPathFinale = true;
				Vector3[] newPath = iTweenPath.GetPath ("PathPalazziFinale");
				Vector3 rett1 = newPath [1];
				rett1.y = GameStats.yPosRifTorri + 7.49f;
				newPath [1] = rett1;
				Vector3 rett2 = newPath [2];
				rett2.y = GameStats.yPosRifTorri + 7.49f;
				rett2.x = GameStats.bordoSin + 8.72143f;
				newPath [2] = rett2;
				Holoville.HOTween.TweenParms parmsFinale = new Holoville.HOTween.TweenParms ().Prop ("position", new Holoville.HOTween.Plugins.PlugVector3Path (newPath, Holoville.HOTween.PathType.Curved));
				parmsFinale.Ease (Holoville.HOTween.EaseType.Linear);
				parmsFinale.Id ("tweenPalazzoFinale");
				Holoville.HOTween.HOTween.To (this.myTransform, this.myTweenTime, parmsFinale);
			}
		}
		Holoville.HOTween.HOTween.showPathGizmos = true;
	}
	
	public virtual void OnEndPath ()
	{
		this.myTransform = this.transform;
		// The sink lasts crolloTime - 1 (7 s by default) and its end calls OnEndShake. The tilt
		// below is relative, -40 degrees over 6 s, so it finishes first.
		Holoville.HOTween.HOTween.To (this.myTransform.position, this.crolloTime - 1, new Holoville.HOTween.TweenParms ().Prop ("y", -1f).Ease (Holoville.HOTween.EaseType.EaseOutSine).OnComplete (OnEndShake));
		Holoville.HOTween.HOTween.To (this.myTransform, this.crolloTime - 2, new Holoville.HOTween.TweenParms ().Prop ("localRotation", new Vector3 (0, 0, -40), true).Ease (Holoville.HOTween.EaseType.EaseOutSine));
	}
	
	public virtual void OnEndShake ()
	{
		// Killing tweens on the transform first stops any leftover path or tilt from moving it
		// after the reset.
		Holoville.HOTween.HOTween.Kill (this.myTransform);
		this.myTransform.position = this.myStartPos;
		this.myGfxTransf.localPosition = Vector3.zero;
		this.myTransform.rotation = Quaternion.identity;
	}
	
	public virtual void ChangeGfx ()
	{
		if (GameStats.currentLevel < 15) {
			// The cast truncates toward zero: levels 1 to 3 give 0, level 4 gives 1 and level 12
			// gives 5, while level 13 is forced to 6, the last column.
			this.conta = (int)(GameStats.currentLevel * 0.5f - 1);
			if (GameStats.currentLevel == 13)
				this.conta = 6;
			if (this.script_pp) {
				this.script_pp.startSpritePos.x = this.next_x [this.conta];
				this.script_pp.startSpritePos.y = this.next_y [this.conta];
				this.script_pp.SpriteSize.x = this.next_w [this.conta];
				this.script_pp.Reset ();
			}
		}
	}
	
	public virtual void StopMeToKill ()
	{
		// Killing the tweens on the transform also drops the path's OnComplete, so the collapse
		// never starts.
		Holoville.HOTween.HOTween.Kill (this.myTransform);
	}
	
	
	private PixelPerfect script_pp;
	private int conta;
	private int[] next_x;
	private int[] next_y;
	private int[] next_w;
	private GameObject myGameObj;
	private Transform myTransform;
	private float myTweenTime;
	private float crolloTime;
	public GameObject myGfx;
	private Transform myGfxTransf;
	private Vector3 myStartPos;
	private bool suPathFinale;
	public ManagerPalazzi ()
	{
		this.next_x = new int[7];
		this.next_y = new int[7];
		this.next_w = new int[7];
		this.myTweenTime = 10;
		this.crolloTime = 8;
	}

	public virtual void Main ()
	{
	}

}
