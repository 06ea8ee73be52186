/*
 * Tears down a running level. Start fetches the script from each linked scene object once,
 * fetching the optional links only when they are set, and removes the temporary enemies container.
 * KillAllObjs later walks the same links. It restores time, clears the running flag, fades the
 * camera to black and kills tweens. Then, for each object still present, it calls that object's
 * stop method before destroying it, and finally destroys its own children. KillAllAndGoHome
 * empties the Spawner pools and drops the static Spawner instance before the teardown, then loads
 * the menu scene.
 */
using UnityEngine;
using Holoville.HOTween;
using Boo.Lang;
using UnityScript.Lang;
using System;

[System.Serializable]
public class ScenaDestroyer : MonoBehaviour
{
	public GameObject levelGobj;
	/// <summary>
	/// Each script field is filled in Start from the GameObject field above it, and KillAllObjs
	/// calls these scripts, so Start must have run first.
	/// </summary>
	LevelScript levelScript;
	public GameObject introMuro;
	IntroGameScript introMuroScript;
	public GameObject colosso;
	ColossoScript colossoScript;
	public GameObject mano;
	GestoreManona manoScript;
	public GameObject hero;
	PlayerScriptAdv heroScript;
	public GameObject heroTrigger;
	public GameObject bgs;
	public GameObject sole;
	AnimazioneSole soleScript;
	public GameObject palazzi;
	ManagerPalazzi palazziScript;
	public GameObject myCamObj;
	Camera myCamera;
	public GameObject freccia;
	FrecciaMove scriptFreccia;
	public GameObject tilesBox;
	TilesManagerFast tilesMan;
	public GameObject pioggia;
	ParticleEmitter particellePioggia;
	public GameObject uiHud;
	HudManager hudMan;
	public GameObject segnaDito;
	Transform segnaDitoTr;
	public GameObject giganteGiallo;
	ScontroGiganteScript giganteGialloScript;
	public GameObject giganteDonna;
	public GameObject manoTerremoto;
	ManoTerremoto manoTerremotoScript;
	public GameObject esplosioni;
	GestoreEsplosioni gestoreEsplosioni;
	GameObject myGameObj;
	public GameObject bonus;
	BonusGemmaScript scriptBonus;
	public GameObject bomba;
	GestoreBomba bombaScript;
	public GameObject cubetti;
	GestoreCubi gestoreCubi;
	public GameObject mosseCubetti;
	GestoreMosseScript mosseScript;
	public GameObject sfxGobj;
	public GameObject smokeVario;
	public GameObject deadZone;
	public GameObject boxTempEnemies;
	public GameObject objGiantUnder;

	public void Start ()
	{
		this.myGameObj = gameObject;
		this.myCamera = myCamObj.camera;
		// These lookups have no presence test, and neither do those for manoTerremoto, bonus and
		// introMuro, so these links must be assigned in every scene that uses this component.
		this.levelScript = (LevelScript)levelGobj.GetComponent (typeof(LevelScript));
		this.gestoreCubi = (GestoreCubi)cubetti.GetComponent (typeof(GestoreCubi));
		this.hudMan = (HudManager)uiHud.GetComponent (typeof(HudManager));
		this.tilesMan = (TilesManagerFast)tilesBox.GetComponent (typeof(TilesManagerFast));
		this.scriptFreccia = (FrecciaMove)freccia.GetComponent (typeof(FrecciaMove));
		if(pioggia)
			this.particellePioggia = (ParticleEmitter)pioggia.GetComponent (typeof(ParticleEmitter));

		// Optional links: a script is fetched only when its object is set, and KillAllObjs tests
		// the same object before calling that script.
		if(colosso) this.colossoScript = (ColossoScript)colosso.GetComponent(typeof(ColossoScript));
		if(mano) this.manoScript = (GestoreManona)mano.GetComponent (typeof(GestoreManona));
		if(hero) this.heroScript = (PlayerScriptAdv)hero.GetComponent (typeof(PlayerScriptAdv));
		if(sole) this.soleScript = (AnimazioneSole)sole.GetComponent (typeof(AnimazioneSole));
		if(palazzi) this.palazziScript = (ManagerPalazzi)palazzi.GetComponent (typeof(ManagerPalazzi));
		if(bomba) this.bombaScript = (GestoreBomba)bomba.GetComponent (typeof(GestoreBomba));
		if(mosseCubetti) this.mosseScript = (GestoreMosseScript)mosseCubetti.GetComponent (typeof(GestoreMosseScript));
		if(giganteGiallo) this.giganteGialloScript = (ScontroGiganteScript)giganteGiallo.GetComponent (typeof(ScontroGiganteScript));
		if(esplosioni) this.gestoreEsplosioni = (GestoreEsplosioni)esplosioni.GetComponent (typeof(GestoreEsplosioni));
		this.manoTerremotoScript = (ManoTerremoto)manoTerremoto.GetComponent(typeof(ManoTerremoto));
		this.scriptBonus = (BonusGemmaScript)bonus.GetComponent(typeof(BonusGemmaScript));
		this.introMuroScript = (IntroGameScript)introMuro.GetComponent(typeof(IntroGameScript));
		Destroy (boxTempEnemies);
	}

	#region KillAllObjs

	public void KillAllObjs ()
	{
		if (hero) {
			Vector3 partVec = hero.transform.position;
			partVec.z = 0;
			hero.transform.position = partVec;
		}
		// Time.timeScale is global and outlives the scene, so it is put back to 1 in case the game
		// was paused or slowed.
		Time.timeScale = 1;
		GameStats.gameIsRunning = false;

		FadeCameraGame fadefoto = (FadeCameraGame)myCamObj.GetComponent (typeof(FadeCameraGame));
		fadefoto.FadeToNero ();
		// Called with no target, HOTween stops every running tween, so no tween keeps driving the
		// objects destroyed below.
		HOTween.Kill ();


		if(pioggia) {
			particellePioggia.emit = false;
			Destroy (pioggia);
		}

		// Each block tests the GameObject with Unity's overloaded bool, so a link that is unset or
		// already destroyed is skipped. The stop method runs while its object is still alive,
		// before Destroy.
		if (mosseCubetti) {
			mosseScript.StopMeToKill ();
			Destroy (mosseCubetti);
		}
		if (levelGobj) {
			levelScript.StopMeToKill ();
			Destroy (levelGobj);
		}

		if (giganteGiallo) {
			giganteGialloScript.StopMeToKill ();
			Destroy (giganteGiallo);
		}
		if (giganteDonna) {
			Destroy (giganteDonna);
		}
		if (manoTerremoto) {
			manoTerremotoScript.StopMeToKill ();
			Destroy (manoTerremoto);
		}
		if (colosso) {
			colossoScript.StopMeToKill ();
			Destroy (colosso);
		}
		if (mano) {
			manoScript.StopMeToKill ();
			Destroy (mano);
		}
		if (esplosioni) {
			gestoreEsplosioni.StopToKillMe ();
			Destroy (esplosioni);
		}
		if (hero) {
			Vector3 partVec = hero.transform.position;
			partVec.z = 0;
			hero.transform.position = partVec;
			heroScript.StopMeToKill ();
			Destroy (hero);
		}
		if (heroTrigger)
			Destroy (heroTrigger);
		if (introMuro) {
			introMuroScript.DestroyMe();
			Destroy(introMuro);
		}
		if (palazzi) {
			palazziScript.StopMeToKill ();
			Destroy (palazzi);
		}
		if (sole) {
			soleScript.StopMeToKill ();
			Destroy (sole);
		}
		if (bonus) {
			scriptBonus.StopMyTween ();
			Destroy (bonus);
		}
		if (tilesBox) {
			tilesMan.StopMeToKill ();
			Destroy (tilesBox);
		}
		if(objGiantUnder)
		{
			HOTween.Kill(objGiantUnder);
			Destroy(objGiantUnder);
		}
		// Destroy is deferred to the end of the frame, so objects destroyed earlier in this method
		// still test as present here. gestoreCubi, for example, still passes its test after
		// cubetti has been destroyed.
		if (segnaDito)
			Destroy (segnaDito);
		if (cubetti)
			Destroy (cubetti);
		if (gestoreCubi)
			Destroy (gestoreCubi);
		if (bomba)
			Destroy (bomba);
		if(sfxGobj)
			Destroy(sfxGobj);
		if(bgs)
			Destroy(bgs);
		if(smokeVario)
			Destroy(smokeVario);
		if(deadZone)
			Destroy(deadZone);
		// Because of that deferral, destroying the children while iterating over the transform
		// does not disturb the loop.
		foreach (Transform child in transform) 
		{
			Destroy (child.gameObject);
		}
	}
	#endregion

	/// <summary>
	/// The static spawner is cleared after its pools are emptied, so Spawner.Spawn and
	/// Spawner.Destroy fall back to plain Instantiate and Destroy during the teardown, and the next
	/// scene's Spawner registers itself in Awake.
	/// </summary>
	public void KillAllAndGoHome() {
		Spawner.KillMyList();
		Spawner.spawner=null;
		Debug.Log("KillAllAndGoHome");
		KillAllObjs();
		Application.LoadLevel("2MenuNGui");
	}
}
