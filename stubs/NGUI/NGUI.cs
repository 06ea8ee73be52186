// Stand-in for the NGUI screen toolkit, written from the game's calls: widgets hold their state
// (alpha, colour, text, sprite, size); buttons, toggles and sliders notify their targets when the
// start program sends them a click or a value, setting `current` while they notify.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>No art ships here: a widget's pixel-perfect size is the size it has.</summary>
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UILabel : UIWidget
{
	public string text = "";
	public bool autoResizeBoxCollider;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}

/// <summary>A target and method, called when a button, toggle or slider notifies.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			if (d.target) d.target.SendMessage(d.methodName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { Collider c = collider; return enabled && (c == null || c.enabled); }
		set { Collider c = collider; if (c != null) c.enabled = value; else enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string disabledSprite = "";

	public bool isEnabled
	{
		get { Collider c = collider; return c == null || c.enabled; }
		set
		{
			Collider c = collider;
			if (c != null) c.enabled = value;
			if (target != null) target.spriteName = value ? normalSprite : disabledSprite;
		}
	}

	void OnEnable() { if (target != null && isEnabled) target.spriteName = normalSprite; }
}

/// <summary>Sends its function name (with the button as argument) to its target when clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		if (includeChildren) to.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;
	bool started;

	/// <summary>Before Start only the starting state is set; after it, a change notifies. A toggle
	/// in a group is turned off only by turning another one on.</summary>
	public bool value
	{
		get { return started ? state : startsActive; }
		set { if (!started) startsActive = value; else if (group == 0 || value) Set(value); }
	}

	/// <summary>As NGUI does, Start sets the starting state as a change, so onChange hears it once.</summary>
	void Start()
	{
		if (started) return;
		state = !startsActive;
		started = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	/// <summary>Changes the state; turning on first turns off the others of its group. A change
	/// notifies onChange with `current` set, unless it happens while another toggle notifies.</summary>
	public void Set(bool newState)
	{
		if (!started) { state = startsActive = newState; Show(); return; }
		if (state == newState) return;
		if (group != 0 && newState)
			foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				if (other != this && other.group == group) other.Set(false);
		state = newState;
		Show();
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}

	void Show() { if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f; }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	/// <summary>Setting a new value notifies onChange with `current` set, as dragging the bar does.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar { }

/// <summary>The game names only its delegate type.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
	public static void SetActive(GameObject go, bool state, bool compatibilityMode) { SetActive(go, state); }
	public static void SetActiveSelf(GameObject go, bool state) { if (go) go.SetActive(state); }
	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}
	public static void Destroy(Object obj)
	{
		if (!obj) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
