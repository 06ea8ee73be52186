/*
 * Tweens the slider value to 0 over one second, linearly and back and forth without end, until a
 * press kills the tween and logs the value.
 */
using UnityEngine;
using Holoville.HOTween;

public class TestMossaScrollbar : MonoBehaviour {


	public UISlider slider;

	void Start () {

		HOTween.To(slider, 1f, new TweenParms().Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).Prop("value", 0));

	}

	
	public void OnSliderChange(){
		
		Debug.Log("___"+UIProgressBar.current.value);
	}

	public void OnSliderPress(){

		Debug.Log("__PRESS");
		HOTween.Kill(slider);
		Debug.Log(slider.value);

	}
}
