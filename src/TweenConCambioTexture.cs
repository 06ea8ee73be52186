/*
 * Sends an arrow-like object across the screen in repeated passes. ReStartTweenBk kills both named
 * tweens and hides the trail. It then waits 10 s the first time and a random GameStats interval
 * after that. Next it moves the object to y 300 and, 0.3 s later, to x 48. It can pick a random
 * sprite cell, a random height or the hero's height, then alerts the HUD and calls StartNewTween.
 * StartNewTween moves the object in a straight line to x -3 over flyingTime and plays the sound
 * when the move starts. Start must run first to cache the components.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class TweenConCambioTexture : MonoBehaviour {

	PixelPerfect script_pp;
	TrailRenderer myTrailRenderer;
	Transform myTransform;
	GameObject myGameObj;
	AudioSource mySfx;
	
	public float flyingTime = 1.5f;
	/// <summary>
	/// Random.Range with int arguments excludes its maximum, so 0 and 7 give sprite columns 0 to 6.
	/// </summary>
	public int minRangeX;
	public int maxRangeX = 7;
	public int minRangeY = 1;
	public int maxRangeY = 2;
	public string alert = "il max sul Range è INT-non lo considera!";
	public int spite_txt_w = 256;
	public int spite_txt_h = 512;
	int nx;
	int conta;

	public bool wantTxtChange = true;
	public bool wantYChange = true;
	public bool wantPlayerTarget = false;
	
	public GameObject gfx;
	public GameObject uiHud;
	HudManager hudMan;
	public GameObject hero;

	public void Start () {
		myTransform = transform;
		myGameObj = gameObject;
		myTrailRenderer = myGameObj.GetComponentInChildren(typeof(TrailRenderer)) as TrailRenderer;
		script_pp = GetComponentInChildren(typeof(PixelPerfect)) as PixelPerfect;
		mySfx = audio;
		if(uiHud) hudMan = uiHud.GetComponentInChildren(typeof(HudManager)) as HudManager;
	}
	
	public void ReStartTween() {
	}
	
	public IEnumerator ReStartTweenBk() {
		HOTween.Kill("TweenFreccina");
		HOTween.Kill("TweenStellinaRotante");
		myTrailRenderer.enabled = false;
		if(GameStats.throwArrow) {
			if(conta==0) yield return new WaitForSeconds(10);
			else yield return new WaitForSeconds(Random.Range(GameStats.minTimeToArrow,GameStats.maxTimeToArrow));
			conta++;
			// The flag is checked again because it may have changed during the wait.
			if(myTransform && hero && GameStats.throwArrow) {
				Vector3 pos = myTransform.position;
				pos.y = 300f;
				myTransform.position = pos;
				myTransform.rotation = Quaternion.identity;
				yield return new WaitForSeconds(0.3f);
				pos = myTransform.position;
				pos.x = 48;
				myTransform.position = pos;
				
				if(wantTxtChange) {
					// With the defaults, the column is 0 to 6 times 256, and the y range 1 to 2
					// always gives row 1, or 512.
					nx = Random.Range(minRangeX,maxRangeX) * spite_txt_w;
					script_pp.startSpritePos.x = nx;
					script_pp.startSpritePos.y = Random.Range(minRangeY,maxRangeY) * spite_txt_h;
					script_pp.Reset();
				}
				
				if(wantYChange) {
					pos = myTransform.position;
					// The int range gives whole heights from 6 to 18.
					pos.y = Random.Range(6,19);
					myTransform.position = pos;
				} else if(wantPlayerTarget) {
					pos = myTransform.position;
					pos.y = hero.transform.position.y;
					myTransform.position = pos;
				} 
				
				if(uiHud && conta!=0) hudMan.SegnalaFreccia(myTransform.position);
				StartNewTween();
			}
		}
    }
	
	public void StartNewTween() {
		myTrailRenderer.enabled = true;
		// dl is 2 or 3 seconds, and both tweens use it so they start together.
		int dl = Random.Range(2,4);
		if(myGameObj) {
			// Only x is animated; y and z stay where they are. The Id lets ReStartTweenBk kill
			// this tween by name.
			TweenParms tpms =  new TweenParms().Prop("position",new Vector3(-3,myTransform.position.y,myTransform.position.z)).OnStart(PlaySfx).OnComplete(OnTweenEnd).Ease(EaseType.Linear).Delay(dl).Id("TweenFreccina");
			HOTween.To(myTransform,flyingTime,tpms);
			// With the default width, nx 256 is sprite column 1. That sprite spins forever, half a
			// turn every 0.3 s, until it is killed by its Id.
			if(nx==256) HOTween.To(myTransform,0.3f,new TweenParms().Prop("rotation",new Vector3(0,0,180)).Ease(EaseType.Linear).Loops(-1).Id("TweenStellinaRotante").Delay(dl));
		}
	}
	
	public void OnTweenEnd () {
		ReStartTween();
	}
	
	public void StopMyTween() {
	}
	
	public void PlaySfx() {
		mySfx.Play();
	}
	
	public void Main () {
	}
}
