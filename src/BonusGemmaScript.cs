/*
 * Runs a bonus gem that flies along named curved paths with HOTween, adds its value to a shared
 * total when taken, and reappears after a random wait. Start loads timing and values from
 * GameStats and sets the current gem value. EntraGemma starts the first flight after startDelay.
 * Taking the gem (OnTaken) or finishing a path (OnEndPathTween) both start NextBonus, which
 * chooses between the small and large gem, waits, and starts a new flight whose completion loops
 * back. The large gem follows valPerGemmaGrossa takes, or is kept permanently when gemmeSoloGrandi
 * is set.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

[System.Serializable]
public class BonusGemmaScript : MonoBehaviour {
	
	Vector3 startPos = new Vector3(52,8,21);
	GameObject myGameObj;
	Transform myTransform;
	iTweenPath path_it;
	Renderer myTrailRender;
	PixelPerfect myPPScript;
	GameObject hudGameObj;

	public TrailRenderer myTrail;
	
	public float startDelay = 20;
	public float minAttesaNext = 10;
	public float maxAttesaNext = 20;
	int contaPreso;
	bool grossa;

	// Use this for initialization
	public void Start () {
		myGameObj = gameObject;
		myTrailRender = renderer;
		myTransform = transform;
		// Cached here because setGrossa, which may run a few lines later, changes this script's
		// sprite position.
		myPPScript = myGameObj.GetComponentInChildren(typeof(PixelPerfect)) as PixelPerfect;
		
		startDelay = GameStats.gemStartDelay;
		minAttesaNext = GameStats.gemMinAttesaNext;
		maxAttesaNext = GameStats.gemMaxAttesaNext;
		
		if(GameStats.gemmeX2) {
			// Doubles the shared GameStats values in place, so every Start call doubles them
			// again.
			GameStats.gemmaPiccola *= 2;
			GameStats.gemmaGrossa *= 2;
		}
		
		GameStats.gemmaVal = GameStats.gemmaPiccola;
		if(GameStats.currentGameMode==GameStats.MODE_EXTREME) GameStats.gemmaVal *= 3;
		if(GameStats.gemmeSoloGrandi) {
			// Setting the counter to the threshold keeps it there; in this mode NextBonus only
			// resets it and never switches back to the small gem.
			contaPreso = GameStats.valPerGemmaGrossa;
			setGrossa();
		}
	}

	public void EntraGemma () {
		TweenParms tpms =  new TweenParms().Prop("position",new PlugVector3Path(iTweenPath.GetPath("Bonus_path01"),EaseType.Linear,PathType.Curved))
						   .Delay(startDelay).OnComplete(OnEndPathTween);
		HOTween.To(myTransform,6,tpms);
	}

	
	public void OnTaken () {
		contaPreso++;
		// The gem's value goes to the total value of the gems taken; HudManager counts the gem itself.
		ScoreContainer.totValGemsTaken += GameStats.gemmaVal;
		
		// Stops the running path tween first, so it cannot move the gem away from startPos again.
		if(myGameObj) HOTween.Kill(myTransform);
		renderer.enabled = false;
		transform.position = startPos;
		transform.rotation = Quaternion.identity;
		
		StartCoroutine(NextBonus());
	}
	
	public void OnEndPathTween () {
		StartCoroutine(NextBonus());
	}
	
	public IEnumerator NextBonus() {
		
		if(!GameStats.gemmeSoloGrandi) {
			// Only takes raise the counter, not missed passes. With valPerGemmaGrossa 5, the
			// appearance after the fifth take is large and the count restarts at 0.
			if(contaPreso >= GameStats.valPerGemmaGrossa) {
				contaPreso = 0;
				setGrossa();
			} else if(grossa) {
				GameStats.gemmaVal = GameStats.gemmaPiccola;
				if(GameStats.currentGameMode==GameStats.MODE_EXTREME) GameStats.gemmaVal *= 3;
				myPPScript.startSpritePos.y = 208;
				myPPScript.startSpritePos.x = 192;
				myPPScript.Reset();
				myTrail.startWidth = 1f;
			}
		} else contaPreso = GameStats.valPerGemmaGrossa;
		
		// The float result is truncated, so a roll of 14.7 between 10 and 20 waits 14 seconds.
		int waitSeconds = (int)Random.Range(minAttesaNext,maxAttesaNext);
		yield return new WaitForSeconds(waitSeconds);
		renderer.enabled = true;
		transform.rotation = Quaternion.identity;

		// The int range is 0 to 6: path01 and path02 each get 2 of 7 rolls, and path03 gets 3.
		int pathRoll = Random.Range(0,7);
		string pathName = null;
		if(pathRoll<2) pathName = "Bonus_path01";
		else if(pathRoll<4) pathName = "Bonus_path02";
		else pathName = "Bonus_path03";
		
		TweenParms tpms =  new TweenParms().Prop("position",new PlugVector3Path(iTweenPath.GetPath(pathName),EaseType.Linear,PathType.Curved))
						   .OnComplete(OnEndPathTween);
		HOTween.To(myTransform,6,tpms);
	}
	
	public void setGrossa() {
		grossa = true;
		GameStats.gemmaVal = GameStats.gemmaGrossa;
		if(GameStats.currentGameMode==GameStats.MODE_EXTREME) GameStats.gemmaVal *= 3;
		myPPScript.startSpritePos.y = 160;
		myPPScript.startSpritePos.x = 144;
		myPPScript.Reset();
		myTrail.startWidth = 1.4f;
	}
	public void StopMyTween() {
		if(myGameObj) HOTween.Kill(myTransform);
	}
	
	public void Main () {
	}
}
