// Stand-in for the Unity engine's runtime services (Time, Input, Application, Screen,
// PlayerPrefs, Debug, Physics, Resources, Handheld and friends): plain state the start program
// sets and the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, LeftAlt = 308, Menu = 319 }

	public static class Input
	{
		static readonly List<List<Action>> upcoming = new List<List<Action>>();
		static readonly List<Touch> frameTouches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
		// The engine's default input settings: each virtual button and axis is read from its keys.
		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
		{
			{ "Jump", KeyCode.Space }, { "Fire1", KeyCode.LeftControl }, { "Fire2", KeyCode.LeftAlt }, { "Fire3", KeyCode.LeftShift }
		};
		static readonly Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]>
		{
			{ "Horizontal", new[] { KeyCode.LeftArrow, KeyCode.RightArrow } }, { "Vertical", new[] { KeyCode.DownArrow, KeyCode.UpArrow } }
		};
		static bool mouseDown;

		/// <summary>
		/// Never set in this stub, so it stays zero, unlike Unity, which reports the device's
		/// accelerometer.
		/// </summary>
		public static Vector3 acceleration { get; private set; }
		public static int touchCount { get { return frameTouches.Count; } }
		public static Touch[] touches { get { return frameTouches.ToArray(); } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		/// <summary>
		/// A name missing from the table answers false in this stub, unlike Unity, which throws an
		/// ArgumentException for an undefined button; GetButtonDown, GetButtonUp and GetAxis do the
		/// same.
		/// </summary>
		public static bool GetButton(string name) { KeyCode k; return buttons.TryGetValue(name, out k) && GetKey(k); }
		public static bool GetButtonDown(string name) { KeyCode k; return buttons.TryGetValue(name, out k) && GetKeyDown(k); }
		public static bool GetButtonUp(string name) { KeyCode k; return buttons.TryGetValue(name, out k) && GetKeyUp(k); }
		public static float GetAxis(string name)
		{
			KeyCode[] k;
			// Answers -1, 0 or 1 at once from the held keys, unlike Unity's GetAxis, which smooths
			// keyboard input over several frames.
			return axes.TryGetValue(name, out k) ? (GetKey(k[1]) ? 1f : 0f) - (GetKey(k[0]) ? 1f : 0f) : 0f;
		}
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		/// <summary>
		/// Only button 0 can be down, and only on a tap's first frame; other buttons always answer
		/// false, unlike Unity, which reads the real mouse.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		internal static void Reset()
		{
			upcoming.Clear(); frameTouches.Clear(); keysDown.Clear(); keysUp.Clear(); keysHeld.Clear();
			mouseDown = false;
		}

		static void At(int frame, Action a)
		{
			while (upcoming.Count <= frame) upcoming.Add(new List<Action>());
			upcoming[frame].Add(a);
		}

		internal static void NextFrame()
		{
			frameTouches.Clear(); keysDown.Clear(); keysUp.Clear();
			mouseDown = false;
			if (upcoming.Count == 0) return;
			List<Action> now = upcoming[0];
			upcoming.RemoveAt(0);
			foreach (Action a in now) a();
		}

		/// <summary>Start-program hook: a touch (and the matching mouse click) at pixel x,y, from the
		/// bottom-left; it begins next frame, stays still for `hold` seconds and ends the frame after.</summary>
		public static void Tap(float x, float y, float hold = 0f)
		{
			var pos = new Vector2(x, y);
			int end = Mathf.Max(1, Mathf.RoundToInt(hold / Engine.FrameTime));
			At(0, () => { frameTouches.Add(new Touch { position = pos, phase = TouchPhase.Began }); mouseDown = true; });
			for (int f = 1; f < end; f++)
				At(f, () => frameTouches.Add(new Touch { position = pos, phase = TouchPhase.Stationary }));
			At(end, () => frameTouches.Add(new Touch { position = pos, phase = TouchPhase.Ended }));
		}

		/// <summary>Start-program hook: a touch that goes down at the first point next frame, moves through
		/// the others one step a frame (at most `step` pixels a step) and lifts at the last.</summary>
		public static void Swipe(IList<Vector2> points, float step)
		{
			int frame = 0;
			Vector2 first = points[0], last = points[points.Count - 1];
			At(frame++, () => { frameTouches.Add(new Touch { position = first, phase = TouchPhase.Began }); mouseDown = true; });
			for (int i = 1; i < points.Count; i++)
			{
				Vector2 from = points[i - 1], to = points[i];
				int steps = Mathf.Max(1, (int)Math.Ceiling(Vector2.Distance(from, to) / step));
				for (int s = 1; s <= steps; s++)
				{
					Vector2 p = Vector2.Lerp(from, to, (float)s / steps);
					At(frame++, () => frameTouches.Add(new Touch { position = p, phase = TouchPhase.Moved }));
				}
			}
			At(frame, () => frameTouches.Add(new Touch { position = last, phase = TouchPhase.Ended }));
		}

		/// <summary>Start-program hook: a key pressed next frame and released the one after.</summary>
		public static void PressKey(KeyCode key)
		{
			At(0, () => { keysDown.Add(key); keysHeld.Add(key); });
			At(1, () => { keysUp.Add(key); keysHeld.Remove(key); });
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Fixed to Android on any host, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always false, unlike Unity, which answers true inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		/// <summary>The address opens outside the game, which goes to the background until the player comes back.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); Engine.GoToBackground(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless assigned, unlike Unity, which reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	/// <summary>Int, float and string values by key, written to the file named by the setting GAME_PREFS_FILE.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path;

		public static string FilePath
		{
			get { return path ?? Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "game-playerprefs.txt"); }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		/// <summary>
		/// Every write saves the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public static class Debug
	{
		public static System.IO.TextWriter Out = Console.Out;
		public static void Log(object message) { Out.WriteLine(message); }
		public static void LogWarning(object message) { Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.Errors.Add(Convert.ToString(message)); Out.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Engine.Errors.Add(e.ToString()); Out.WriteLine("Exception: " + e); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public static class SystemInfo
	{
		public static int graphicsPixelFillrate { get { return -1; } }
		public static bool supportsVibration { get { return true; } }
	}

	/// <summary>Bodies are not simulated and contacts come from the start program; a ray is tested against
	/// the world boxes of the active, enabled colliders, triggers included: the nearest box it enters
	/// within the distance is hit, and a box that holds the ray's origin is not.</summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, float distance) { RaycastHit hit; return Cast(ray, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Cast(new Ray(origin, direction), out hit, distance); }

		static bool Cast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = distance };
			foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float enter;
					Bounds b = c.bounds;
					if (c.enabled && !b.Contains(ray.origin) && Enter(b, ray, out enter) && enter <= hit.distance)
						hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter, distance = enter };
				}
			return hit.collider != null;
		}

		/// <summary>Where a ray from outside the box enters it, along each axis's pair of faces.</summary>
		static bool Enter(Bounds b, Ray ray, out float enter)
		{
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (d == 0f) { if (o < lo || o > hi) near = float.MaxValue; continue; }
				near = Mathf.Max(near, Mathf.Min((lo - o) / d, (hi - o) / d));
				far = Mathf.Min(far, Mathf.Max((lo - o) / d, (hi - o) / d));
			}
			enter = near;
			return near <= far;
		}
	}

	/// <summary>No art ships with the scripts: a load gives a blank asset of that name.</summary>
	public static class Resources
	{
		/// <summary>
		/// Never null in this stub: a path with no asset still gives a blank texture, unlike Unity,
		/// which returns null.
		/// </summary>
		public static Object Load(string path) { return new Texture2D(1, 1) { name = path }; }
		public static Object Load(string path, Type type)
		{
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("PlayFullScreenMovie " + path);
			// Plays nothing and answers true at once, unlike Unity, which shows the movie on the
			// device.
			return true;
		}
		/// <summary>
		/// Only logs, unlike Unity, which vibrates the device.
		/// </summary>
		public static void Vibrate() { Debug.Log("Vibrate"); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		/// <summary>
		/// Fixed at 3, unlike Unity, which returns the current quality level.
		/// </summary>
		public static int GetQualityLevel() { return 3; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The device's on-screen keyboard: the player types a line into the open one with the start's `type`.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;
		public string text;
		public bool done { get; private set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
		{
			Debug.Log("TouchScreenKeyboard.Open " + type);
			return open = new TouchScreenKeyboard { text = text };
		}

		/// <summary>Start-program hook: the player types a line into the open keyboard and closes it.</summary>
		public static void Type(string line)
		{
			if (open == null) throw new ArgumentException("no keyboard is open");
			open.text = line;
			open.done = true;
			open = null;
		}
	}
}
