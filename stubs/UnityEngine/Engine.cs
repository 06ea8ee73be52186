// Stand-in for the Unity engine's player loop. Not part of Unity's API: the hooks the start
// program uses (scenes, frames, input, contacts) and the life cycle, messages, invokes,
// coroutines and deferred destroys the Unity objects rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances simulated time by exactly this amount, whereas Unity's frame time
		/// follows the real clock.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static List<Behaviour> deferredAwake;
		static string pendingScene;
		static AsyncOperation pendingOperation;

		/// <summary>Every error or exception logged since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Set once the game calls Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Set while the game is in the background (an address opened outside it); it runs no frames.</summary>
		public static bool InBackground { get; private set; }

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

		/// <summary>Forgets every object, timer and scene, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); scenes.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
			invokes.Clear(); coroutines.Clear(); Errors.Clear();
			deferredAwake = null; pendingScene = null; pendingOperation = null; QuitRequested = false; InBackground = false;
			Time.Reset(); Input.Reset(); Application.loadedLevelName = "";
			Screen.width = 1280; Screen.height = 720;
			AudioListener.volume = 1f; GUI.Reset(); TouchScreenKeyboard.open = null;
			foreach (Action reset in StaticResets) reset();
		}

		/// <summary>Libraries that keep static state register here to be cleared by Reset.</summary>
		public static readonly List<Action> StaticResets = new List<Action>();

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Places objects and components as a scene load does: those added inside `place` wake
		/// (Awake, OnEnable) only after it has set their fields.</summary>
		public static void Place(Action place)
		{
			deferredAwake = new List<Behaviour>();
			try { place(); }
			finally
			{
				List<Behaviour> toWake = deferredAwake;
				deferredAwake = null;
				foreach (Behaviour b in toWake)
					if (!b.destroyed && !b.awoken && b.owner.activeInHierarchy) Awaken(b);
			}
		}

		/// <summary>Loads a scene at once (the start program's first scene).</summary>
		public static void LoadScene(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			DoPendingLoad();
		}

		/// <summary>Runs one frame of 1/60 s of simulated time.</summary>
		public static void Step()
		{
			if (InBackground) return;
			Time.Advance(FrameTime);
			Input.NextFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times per frame on its own fixed timestep.
			ForEachActive("FixedUpdate");
			RunStarts();
			ForEachActive("Update");
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			ForEachActive("LateUpdate");
			UpdateVisibility();
			// OnGUI is called once per frame here, while Unity calls it once per GUI event, so at
			// least twice a frame (layout, then repaint).
			ForEachActive("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			EndOfFrame();
		}

		/// <summary>Runs frames for the given simulated seconds, stopping early if the game quits.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>Calls a Unity message (by name, on any access level) on every behaviour of an active
		/// object, enabled or not, as the physics engine delivers contacts.</summary>
		public static void Deliver(GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && CallMessage(b, message, arg, false) is IEnumerator routine) StartCoroutine(b, routine, message);
		}

		/// <summary>Sends a focus or pause change to every active behaviour, as the device does.</summary>
		internal static void Broadcast(string message, object arg)
		{
			foreach (var b in behaviours.ToList())
				if (b is MonoBehaviour m && !b.destroyed && b.owner.activeInHierarchy) CallMessage(m, message, arg, false);
		}

		/// <summary>The game leaves the foreground, as a device does when another app opens: it loses focus, then pauses.</summary>
		internal static void GoToBackground()
		{
			if (InBackground) return;
			Broadcast("OnApplicationFocus", false);
			Broadcast("OnApplicationPause", true);
			InBackground = true;
		}

		/// <summary>Start-program hook: the player comes back to the game, which resumes, then gets focus.</summary>
		public static void ReturnToGame()
		{
			if (!InBackground) return;
			InBackground = false;
			Broadcast("OnApplicationPause", false);
			Broadcast("OnApplicationFocus", true);
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != parts[0] || (rootOnly && go.transform.parentTransform != null)) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.owner.activeInHierarchy) return t.owner;
			}
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) { Debug.LogError("AddComponent: unknown component type"); return null; }
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (c is Behaviour b)
			{
				if (deferredAwake != null) deferredAwake.Add(b);
				else if (go.activeInHierarchy) Awaken(b);
			}
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is Behaviour b) behaviours.Add(b);
		}

		internal static void WakeCopy(GameObject root)
		{
			if (deferredAwake != null) deferredAwake.AddRange(root.GetComponentsInChildren<Behaviour>(true));
			else ActiveMaybeChanged(root, false);
		}

		static void Awaken(Behaviour b)
		{
			b.awoken = true;
			if (b is MonoBehaviour m) CallMessage(m, "Awake", null, false);
			if (b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy) NotifyEnable(b);
		}

		static void NotifyEnable(Behaviour b)
		{
			if (b.enabledNotified) return;
			b.enabledNotified = true;
			if (b is MonoBehaviour m) CallMessage(m, "OnEnable", null, false);
		}

		static void NotifyDisable(Behaviour b)
		{
			if (!b.enabledNotified) return;
			b.enabledNotified = false;
			if (b is MonoBehaviour m) CallMessage(m, "OnDisable", null, false);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (!b.awoken || b.destroyed) return;
			if (value && b.owner.activeInHierarchy) NotifyEnable(b);
			else if (!value) NotifyDisable(b);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActiveMaybeChanged(go, was);
		}

		internal static void ActiveMaybeChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				foreach (Behaviour b in t.owner.components.OfType<Behaviour>().ToList())
				{
					if (b.destroyed) continue;
					if (now)
					{
						if (!t.owner.activeInHierarchy) continue;
						if (!b.awoken) { if (deferredAwake == null) Awaken(b); }
						else if (b.enabledFlag) NotifyEnable(b);
					}
					else
					{
						NotifyDisable(b);
						coroutines.RemoveAll(c => c.owner == b);
					}
				}
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			if (delay > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
				foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				{
					foreach (Component c in t.owner.components.ToList()) DestroyComponent(c);
					t.owner.destroyed = true;
				}
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform destroys its whole GameObject in this stub, whereas Unity
				// refuses to destroy a Transform component and logs an error instead.
				if (c is Transform) DestroyNow(c.owner);
				else { DestroyComponent(c); c.owner.components.Remove(c); }
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				NotifyDisable(b);
				if (b.awoken && b is MonoBehaviour m) CallMessage(m, "OnDestroy", null, false);
				behaviours.Remove(b);
				coroutines.RemoveAll(co => co.owner == b);
				invokes.RemoveAll(i => i.target == b);
			}
			c.destroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (var entry in timedDestroy.Where(e => e.Key <= Time.time).ToList())
			{
				timedDestroy.Remove(entry);
				DestroyNow(entry.Value);
			}
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			DoPendingLoad();
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		static void DoPendingLoad()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			AsyncOperation op = pendingOperation;
			pendingScene = null;
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in AllObjects().Where(g => g.transform.parentTransform == null && !g.keepOnLoad))
				DestroyNow(go);
			timedDestroy.RemoveAll(e => e.Value.destroyed);
			Application.loadedLevelName = name;
			Place(builder);
			// The operation completes at the end of the frame that asked for it, with progress
			// jumping straight from 0 to 1, whereas a Unity asynchronous load can take several
			// frames and report intermediate progress.
			op.isDone = true;
			op.progress = 1f;
		}

		// ---- frame phases ----

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToList())
			{
				if (b.started || !b.awoken || b.destroyed || !b.isActiveAndEnabled) continue;
				b.started = true;
				if (!(b is MonoBehaviour m)) continue;
				if (!m.destroyed && CallMessage(m, "Start", null, false) is IEnumerator routine)
					StartCoroutine(m, routine, "Start");
			}
		}

		static void ForEachActive(string message)
		{
			foreach (Behaviour b in behaviours.ToList())
				if (b.started && !b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour m)
					CallMessage(m, message, null, false);
		}

		/// <summary>OnBecameVisible/OnBecameInvisible when a renderer enters or leaves every camera's view.</summary>
		static void UpdateVisibility()
		{
			Camera[] cameras = Camera.allCameras;
			foreach (GameObject go in AllObjects())
			{
				Renderer r = go.GetComponent<Renderer>();
				if (r == null) continue;
				bool visible = r.enabled && go.activeInHierarchy && cameras.Any(c => c.Sees(r.bounds));
				if (visible == r.visible) continue;
				r.visible = visible;
				Deliver(go, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}

		// ---- messages ----

		internal static void Send(IEnumerable<GameObject> targets, string method, object arg, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject go in targets.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (m.destroyed || FindMethod(m.GetType(), method) == null) continue;
					found = true;
					if (CallMessage(m, method, arg, false) is IEnumerator routine) StartCoroutine(m, routine, method);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
					.OrderByDescending(mi => mi.GetParameters().Length).FirstOrDefault();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls the named method with 0 or 1 argument; exceptions are logged, as the engine does.</summary>
		internal static object CallMessage(MonoBehaviour target, string name, object arg, bool logMissing)
		{
			MethodInfo mi = FindMethod(target.GetType(), name);
			if (mi == null)
			{
				if (logMissing) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
			try { return mi.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			if (type.IsEnum) return Enum.Parse(type, arg.ToString());
			if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			return arg;
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Exists(i => i.target == target && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.OrderBy(i => i.time).ToList())
			{
				if (e.time > Time.time || !invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.time += e.repeat; else invokes.Remove(e);
				if (!e.target.destroyed) CallMessage(e.target, e.method, null, false);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (owner.destroyed || !owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (which == null || Equals(c.methodName, which) || c.routine == which)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object wait = co.routine.Current;
			if (wait is IEnumerator nested) wait = StartCoroutine(co.owner, nested, null);
			co.waitFor = wait;
			co.yieldFrame = Time.frameCount;
			co.resumeTime = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				object w = co.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (co.yieldFrame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.resumeTime;
				else if (w is Coroutine inner) ready = inner.done;
				else if (w is AsyncOperation op) ready = op.isDone;
				else if (w is WWW www) ready = www.isDone;
				else ready = true;
				if (ready) Advance(co);
			}
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
