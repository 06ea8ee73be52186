// Stand-in for the NGUI screen toolkit, written from the game's calls: widgets hold their state
// (alpha, colour, text, sprite, size); buttons, toggles and sliders notify their targets when the
// start program sends them a click or a value, setting `current` while they notify.
using System.Collections.Generic;
using UnityEngine;

public enum UIWidgetPivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public virtual void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";

	/// <summary>Sprites have no art here: pixel-perfect size is the sprite's own, kept as set.</summary>
	public override void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public bool autoResizeBoxCollider;
	public Color effectColor = Color.black;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get { return scalingStyle == Scaling.PixelPerfect ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; }
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;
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
	public Color disabledColor = Color.grey;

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
	public string hoverSprite = "";
	public string pressedSprite = "";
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
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }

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

	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int numberOfSteps;
	[SerializeField] protected float mValue = 1f;

	/// <summary>Setting a new value notifies onChange with `current` set, as dragging the bar does.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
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

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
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
	public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
	public static void Destroy(Object obj)
	{
		if (!obj) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
