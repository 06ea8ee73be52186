/*
 * Sets the UIRoot manual height every frame: landscape keeps targetHeight, while portrait scales
 * it by height over width, so 720 on a 1080 by 1920 screen becomes 1280.
 */
using UnityEngine;

[RequireComponent (typeof(UIRoot))]
public class UIRootAdjustment : MonoBehaviour
{
	private UIRoot mRoot;
	public int targetHeight = 720;


	void Awake(){
		mRoot = GetComponent<UIRoot>();
	}

	void Update(){
		if (Screen.width > Screen.height){
			mRoot.manualHeight = targetHeight;
		} else {
			mRoot.manualHeight = Mathf.RoundToInt(targetHeight * ((float)Screen.height/(float)Screen.width));
		}
	}
}
