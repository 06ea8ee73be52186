/*
 * Runs an enemy that falls, idles on a tile, and turns to run when told to. Start appends the fall
 * animation name to the parent's name and plays that animation. OnCollisione chooses a random idle
 * animation on landing while the cannon force is still zero. TryTurnMe turns the enemy with some
 * probability, once per enable and only after it lands, while TurnMeNow turns it at once with no
 * conditions.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[Serializable]
public class Element3DColliderCheckT4 : ElementColliderCheckBase
{
	public bool tryToGo;
	public string aniExult;
	public string aniBreath;
	public string aniUrla;
	public string attack1;
	public string attack2;
	public string charge;
	public float runTimeScale = 1.5f;
	public override void Start ()
	{
		base.Start ();
		sp_script = ((SparoCannoneEl4)(papa.GetComponent (typeof(SparoCannoneEl4))));
		string fallAni = null;
		fallAni = aniFall;
        papa = gameObject.transform.parent;
        // Each Start lengthens the parent's name, so a parent named Enemy with aniFall set to fall
        // becomes Enemy_fall.
        papa.name = papa.name + "_" + fallAni;
        if (!myAnims)
            myAnims = child.animation;

        myAnims.CrossFade(fallAni, 0.1f, UnityEngine.PlayMode.StopAll);
		myAnims [aniRun].speed = runTimeScale;
	}
	public override void  OnEnable ()
	{
		base.OnEnable ();
		if (!myAnims)
			myAnims = child.animation;
		
		if (myAnims) {
			myAnims.Stop ();
		}
		
		myAnims.CrossFade (aniFall, 0.1f, UnityEngine.PlayMode.StopAll);
		if (!papa)
			papa = myGameObj.transform.parent;
		
		sp_script = ((SparoCannoneEl4)(papa.GetComponent (typeof(SparoCannoneEl4))));
		tryToGo = false;
	}
	public virtual void  TryTurnMe (float probDiCorrere)
	{
		// probDiCorrere is the chance of staying put, since the turn needs Random.value above it,
		// so 0.7 gives a 30% chance. tryToGo is set afterwards whatever the outcome, which allows
		// only one try.
		if (!tryToGo) {
			if (!beginFall) {
				if (UnityEngine.Random.value > probDiCorrere) {				
					Holoville.HOTween.HOTween.To (childTrans, 0.45f, new Holoville.HOTween.TweenParms ().Prop ("rotation", new UnityEngine.Vector3 (15, 270, 0)));
					// A frozen enemy still turns and plays run, but its cannon gets no force.
					if (!freezed) {
						if (!sp_script) {
							if (!papa)
								papa = myGameObj.transform.parent;
				
							sp_script = ((SparoCannoneEl4)(papa.GetComponent (typeof(SparoCannoneEl4))));
						}
						// The float range gives a force from 10 to 15, and any nonzero force makes
						// OnCollisione choose run over an idle animation on a later landing.
						sp_script.force = UnityEngine.Random.Range (10f, 15);
					}
				
					if (!myAnims)
						myAnims = child.animation;
				
					myAnims.Stop ();
					myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
				}
			}
		}
		tryToGo = true;
	}
	/// <summary>
	/// TurnMeNow skips the fall and chance checks and fills childTrans when it is missing.
	/// </summary>
	public virtual void  TurnMeNow ()
	{
		tryToGo = true;
		if (!childTrans)
			childTrans = child.transform;
		
		Holoville.HOTween.HOTween.To (childTrans, 0.45f, new Holoville.HOTween.TweenParms ().Prop ("rotation", new UnityEngine.Vector3 (15, 270, 0)));
		if (!freezed) {
			if (!sp_script) {
				papa = gameObject.transform.parent;
				sp_script = ((SparoCannoneEl4)(papa.GetComponent (typeof(SparoCannoneEl4))));
			}
			sp_script.force = UnityEngine.Random.Range (10f, 15);
		}
		
		if (!myAnims)
			myAnims = child.animation;
		
		myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
	}
	public override void  OnCollisione (string nome)
	{
		base.OnCollisione (nome);
		if (!papa)
			papa = gameObject.transform.parent;
		
		if (nome == GameTags.TILE01) {
			beginFall = false;
			if (!myAnims)
				myAnims = child.animation;
			
			if (sp_script.force == 0) {
				string idleAni = null;
				// The digit maps to an idle: 0 to 2 exult, 3 and 4 breathe, 5 and 6 shout, and 7
				// upward attack1. Integers compared with 4.5 and 6.5 work like compares with 4 and
				// 6.
				int numAniamzioneDaFare = (int)(UnityEngine.Random.value * 10);
				if (numAniamzioneDaFare < 3) {
					idleAni = aniExult;
				} else if (numAniamzioneDaFare <= 4.5f) {
					idleAni = aniBreath;
				} else if (numAniamzioneDaFare <= 6.5f) {
					idleAni = aniUrla;
				} else {
					idleAni = attack1;
				}
				myAnims.CrossFade (idleAni, 0.2f, UnityEngine.PlayMode.StopAll);
			} else {
				myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
			}
			
			if ((sp_script))
				sp_script.si_muove = true;
		}
		if (nome == GameTags.ENEMYROCCE) {
			KilledBySword ();
		}
	}
	public override void  GunHitMe ()
	{
		base.GunHitMe ();
	}
	public override void  IceHitMe ()
	{
		textureIce = "texture_elemental_256Ice";
		base.IceHitMe ();
	}
	public override void  KilledBySword ()
	{
		maxRotazKilledSword = -6;
		base.KilledBySword ();
	}
	public override void  MakeMeFall ()
	{
		base.MakeMeFall ();
	}
	public override void  HeroIsDead ()
	{
		base.HeroIsDead ();
		
		if ((sp_script))
			sp_script.si_muove = false;
		
		if (!myAnims)
			myAnims = child.animation;
		
		if ((myAnims)) {
			myAnims.CrossFade (aniExult, 0.2f, UnityEngine.PlayMode.StopAll);
			// The exult playback speed is drawn from 0.8 to 1.3, so enemies celebrating together
			// move out of step.
			myAnims [aniExult].speed = UnityEngine.Random.Range (0.8f, 1.3f);
		}
	}
}
