/*
 * Specializes the shared enemy base for an elemental that idles with a stayJump animation and runs
 * once its cannon has force. OnEnable may swap the texture. OnCollisione gives the cannon its
 * first push when the enemy lands on a tile and kills the enemy when it is hit by rocks. The ice
 * and sword overrides set their parameters before calling the base, and the hero's death is
 * ignored.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[Serializable]
public class Element3DColliderCheck : ElementColliderCheckBase
{
	public string aniStayJump = "stayJump";
	public string aniExult = "exult";
	public string texture2;
	public override void Start ()
	{
		base.Start ();
		sp_script = ((SparoCannone)(papa.GetComponent (typeof(SparoCannone))));
		myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		myRend = ((UnityEngine.Renderer)(child.GetComponentInChildren (typeof(UnityEngine.Renderer))));
		myAnims [aniRun].speed = 1.5f;
		myAnims [aniStayJump].speed = 0.3f;
	}
	public override void  OnEnable ()
	{
		base.OnEnable ();
		if (myRend) {
			// Half of the enables load texture2 from Resources, and nothing here restores the
			// earlier texture afterwards.
			if (UnityEngine.Random.value > 0.5f)
				myRend.material.mainTexture = UnityEngine.Resources.Load (texture2) as UnityEngine.Texture;
		}
		if (myAnims) {
			myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public virtual void  OnTriggerStay (UnityEngine.Collider col)
	{
		// Run is shown only while the cannon pushes forward, that is, while force is above zero.
		if (col.CompareTag (GameTags.TILE01) && sp_script.force > 0) {
			myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public virtual void StartToRun ()
	{
		if (!freezed) {
			if (!myAnims)
            myAnims = child.animation;
			myAnims.CrossFade (aniRun, 0.3f, UnityEngine.PlayMode.StopAll);
			Holoville.HOTween.HOTween.To (papa, 0.1f, new Holoville.HOTween.TweenParms ().Prop ("localRotation", new UnityEngine.Vector3 (0, 0, 0)));
		}
        
	}
	public override void  OnCollisione (string nome)
	{  
		base.OnCollisione (nome);
		if (!papa)
        papa = gameObject.transform.parent;
		if (nome == GameTags.TILE01 && !freezed) {
			if (!myAnims)
            myAnims = child.animation;
			myAnims.CrossFade (aniRun, 0.2f, UnityEngine.PlayMode.StopAll);
			if (!(sp_script) && papa)
            sp_script = ((SparoCannone)(papa.GetComponent (typeof(SparoCannone))));
			// A force of zero means the cannon has not been launched yet, so only the first
			// landing gives a random force from minForzaX_start to maxForzaX_middle.
			if ((sp_script && sp_script.force == 0)) {
				sp_script.force = UnityEngine.Random.Range (GameStats.minForzaX_start, GameStats.maxForzaX_middle);
				sp_script.si_muove = true;
			}
		}
		if (nome == GameTags.ENEMYROCCE) {
			KilledBySword (); 
		}
	}
	public virtual void  OnTriggerExit (UnityEngine.Collider col)
	{
		if (col.CompareTag (GameTags.TILE01) && !myAnims.IsPlaying ("attackJump")) {
			myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public override void  GunHitMe ()
	{
		base.GunHitMe ();
		if (!freezed) {
			myAnims.CrossFade ("hitten", 0.2f, UnityEngine.PlayMode.StopAll);
		} else {
			myAnims.CrossFade (aniStayJump, 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	public override void  IceHitMe ()
	{
		// The texture name is set before the base call, so the base runs with it in place, and the
		// same holds for the sword fields below.
		textureIce = "fireelemental02_ice";
		base.IceHitMe ();
        
	}
	public override void  KilledBySword ()
	{
		aniKilledSword = "stunned";
		minRotazKilledSword = -0.5f;
		maxRotazKilledSword = -9;
		base.KilledBySword ();
	}
	public override void  MakeMeFall ()
	{
		base.MakeMeFall ();
        
		if (myAnims) {
			myAnims.CrossFade ("doubleJump", 0.2f, UnityEngine.PlayMode.StopAll);
		}
	}
	/// <summary>
	/// An empty override replaces the base reaction, so the hero's death leaves this enemy's
	/// animation and motion as they are.
	/// </summary>
	public override void  HeroIsDead ()
	{
	}
}
