/*
 * Fades all child UIWidgets from transparent to opaque over duration seconds, then removes this
 * component.
 */
using UnityEngine;

public class FadePanel : MonoBehaviour {

	public float duration = 1f;

	float mStart;
	UIWidget[] mWidgets;

	void Start () { 
		mStart = Time.realtimeSinceStartup;
		mWidgets = GetComponentsInChildren<UIWidget>();

		foreach (UIWidget w in mWidgets)
		{
			Color c = w.color;
			c.a = 0f;
			w.color = c;
		}
	}

	void Update ()
	{
		// Real time ignores Time.timeScale; e.g. duration 1 and 0.5 s elapsed gives alpha 0.5, and
		// a duration of zero or less jumps straight to 1.
		float f = duration > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - mStart) / duration) : 1f;

		foreach (UIWidget w in mWidgets)
		{
			Color c = w.color;
			c.a = f;
			w.color = c;
		}
		if ( f == 1f) {
			// Only this component is destroyed; the widgets stay fully opaque.
			Destroy(this);
		}
	}
}
