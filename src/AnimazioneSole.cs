/*
 * Sets the starting colours of several background objects and fades them together towards white
 * and back in an endless loop. The sun then moves along a named path for one level's length. Start
 * must run before TweenMe, because TweenMe uses the cached transform and the sequence that Start
 * builds. TweenMe starts both animations, and StopMeToKill later removes the colour tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

[System.Serializable]
public class AnimazioneSole : MonoBehaviour {
	
	public Vector3 screenPosition = Vector3.zero;	
	public Vector3 pixelsFromEdge = Vector3.zero;	
	public float timeTweenDebug=3;
	public bool debugTween;
	
	public Transform myTransform;
	public Vector3 centro;
	public Vector3 bordoDestro;
	public GameObject montagna;
	public Color color;
	public GameObject gradientBg;
	public Color colorGradientBg;
	public GameObject bg1;
	public GameObject bg2;
	public Color colorBgDietro;
	public float conta = 0.001f;
	
	public iTweenEvent myTween;
	public GameObject lava1 , montagna1;
	
	public Sequence mySequence;
	
	public void Start () {
		
		myTransform = transform;
		
		montagna.renderer.material.color = color;
		gradientBg.renderer.material.color = colorGradientBg;
		bg1.renderer.material.color = bg2.renderer.material.color = colorBgDietro;	
		montagna1.renderer.material.color = colorBgDietro;
		
		// All four colour tweens share these parameters: each fades its material towards white
		// with sine easing.
		TweenParms myP = new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseInOutSine);
		
		// With -1 loops and yoyo, the colours swing between their set values and white without
		// end.
		mySequence = new Sequence ( new SequenceParms ( ).Loops (-1,LoopType.Yoyo));
		
		float durata = GameStats.level_duration * 0.5f;
	
		mySequence.Insert (0, HOTween.To (montagna.renderer.material, durata, myP));	
		mySequence.Insert (0, HOTween.To (gradientBg.renderer.material, durata, myP));
		mySequence.Insert (0, HOTween.To (bg1.renderer.material, durata, myP));
		mySequence.Insert (0, HOTween.To (bg2.renderer.material, durata, myP));
		
		// With level_duration 60, durata is 30, so the sequence starts at 15 seconds, halfway
		// through one fade.
		mySequence.GoTo(durata*0.5f);
	
		HOTween.showPathGizmos = true;
	}
	
	public void TweenMe () {
		
		TweenParms myP = new TweenParms().Prop("position", new PlugVector3Path(iTweenPath.GetPath("SolePath"), PathType.Linear),true).Ease(EaseType.Linear).Loops(-1).Id("SoleTween");		
		float myTime = GameStats.level_duration;
		if(debugTween) myTime = timeTweenDebug;
				
		Tweener myT = HOTween.To( myTransform, myTime, myP );		
		// The sun starts halfway along its path instead of at its start.
		myT.GoTo(myTime * 0.5f);
		
		mySequence.Play ();
		
	}
	
	/// <summary>
	/// This removes only the material colour tweens; the sun's path tween keeps running.
	/// </summary>
	public void StopMeToKill ( ) {
		
		
		if(montagna) HOTween.Kill (montagna.renderer.material);
		if(gradientBg) HOTween.Kill (gradientBg.renderer.material);
		if(bg1) HOTween.Kill (bg1.renderer.material);
		if(bg2) HOTween.Kill (bg2.renderer.material);
		
	}
	
}
