/*
 * Runs an enemy that arrives spinning and may pop open into a run. OnEnable resets its flags and
 * starts a spin tween toward a random angle. Landing on a tile stops the spin and starts the
 * cannon. TryOpenMe makes one random attempt per enable to open, and OpenMe plays the pop, rotates
 * upright, and calls NowRun once the rotation finishes.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[Serializable]
public class Element3DColliderCheckT2 : ElementColliderCheckBase
{
	public bool opened;
	public bool isHitByRock;
	public string aniPop = "pop";
	public bool tryed;
	private Holoville.HOTween.Tweener initTween;
	public override void Start ()
	{
		base.Start ();
		isHitByRock = false;
		opened = false;
		tryed = false;
		beginFall = true;
		sp_script = ((SparoCannoneEl2)(papa.GetComponent (typeof(SparoCannoneEl2))));
		myAnims [aniPop].speed = 2;
		myAnims [aniRun].speed = 1.55f;
	}
	public override void  OnEnable ()
	{
		base.OnEnable ();
		if (myAnims) {
            myAnims.Stop();
            myAnims.Play(aniDefault);
        }
		
		isHitByRock = false;
		opened = false;
		tryed = false;
		beginFall = true;
		float roll = UnityEngine.Random.value;
		// The roll picks the angle by quarter: up to 0.25 keeps 180, then 270, 360 and 90, so a
		// roll of 0.6 gives 360.
		float rotaz = 180;
        if (roll <= 0.25F)
        {
        }
        else if (roll <= 0.5F)
        {
            rotaz = 270;
        }
        else if (roll <= 0.75F)
        {
            rotaz = 360;
        }
        else
        {
            rotaz = 90;
        }
		if(initTween != null) initTween.Kill();
		// The rotation is relative, six yoyo loops of 0.2 seconds each, about 1.2 seconds in
		// total, and the old tween is killed first so only one spin runs.
		initTween = Holoville.HOTween.HOTween.To (myTrans, 0.2f, new Holoville.HOTween.TweenParms ().Prop ("localRotation", new UnityEngine.Vector3 (0, 0, rotaz), true).Loops (6, Holoville.HOTween.LoopType.YoyoInverse).Ease (Holoville.HOTween.EaseType.Linear));
	}
	public virtual void  TryOpenMe ()
	{
		// Only one attempt is made per enable: tryed is set even when the 70% roll fails or the
		// enemy is still falling, so a failed try never repeats.
		if (!tryed) {
			if (UnityEngine.Random.value > 0.3f) {
				if (!beginFall) {
				OpenMe ();
				}
			}
			
			tryed = true;
		}
		
	}
	public virtual void  OpenMe ()
	{
		if (opened == false) {
			tryed = true;
			if (!myAnims) {
				if(animation) myAnims = animation;
			}
			
			myAnims.CrossFade (aniPop, 0.1f, UnityEngine.PlayMode.StopAll);
			// Every tween on the transform is stopped before it rotates back to zero over 0.5
			// seconds, and opened becomes true only when NowRun runs at the end.
			Holoville.HOTween.HOTween.Kill (myTrans);
			if(initTween != null) initTween.Kill();
			Holoville.HOTween.HOTween.To (myTrans, 0.5f, new Holoville.HOTween.TweenParms ().Prop ("localRotation", new UnityEngine.Vector3 (0, 0, 0), false).OnComplete (NowRun));
			
			papa.audio.PlayDelayed (0.6f);
		}
	}
	public virtual void  NowRun ()
	{
		opened = true;
		if (myAnims && !freezed)
        myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
	}
	public override void  OnCollisione (string nome)
	{
		base.OnCollisione (nome);
		if (!papa)
        papa = gameObject.transform.parent;
		if (nome == GameTags.TILE01) {
			// Touching a tile ends the fall, which is what later allows TryOpenMe to open the
			// enemy.
			beginFall = false;
			if(initTween != null) initTween.Kill();
			if ((sp_script && !sp_script.si_muove)) {
				sp_script.si_muove = true;
			}
		}
		if (nome == GameTags.ENEMYROCCE) {
			KilledBySword ();
		}
	}
	public override void  IceHitMe ()
	{
		textureIce = "texture_elemental_256Ice";
		base.IceHitMe ();
	}
	public override void  KilledBySword ()
	{
		aniKilledSword = "closed";
		minRotazKilledSword = -0.5f;
		maxRotazKilledSword = -15;
		base.KilledBySword ();
	}
	/// <summary>
	/// The animation is fetched from the child if it is missing and then stopped after the base
	/// reaction.
	/// </summary>
	public override void  HeroIsDead ()
	{
		base.HeroIsDead ();
		if (!myAnims) {
			myAnims = child.animation;
		}
		if (myAnims) {
			myAnims.Stop ();
		}
	}
}
