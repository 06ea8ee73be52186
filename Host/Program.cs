// The start: plays Unity's part. It loads 1GameIntro, then reads one command a line from standard
// input and runs frames, passes input and contacts, until its input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.RegisterAll();
			Engine.LoadScene("1GameIntro");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				if (!Commands.Run(line, Console.Out)) break;
			return 0;
		}
	}

	/// <summary>The start program's commands, one a line; tests use the same ones.</summary>
	public static class Commands
	{
		/// <summary>Runs one command; false once the player quits.</summary>
		public static bool Run(string line, TextWriter output)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try { return Run(words, rest, output); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				output.WriteLine("error: " + e.Message);
				return true;
			}
		}

		static bool Run(string[] words, string rest, TextWriter output)
		{
			// The player's input brings the game back after an outside page (Application.OpenURL) took it away.
			if (new[] { "tap", "swipe", "key", "send", "click", "type" }.Contains(words[0])) Engine.ReturnToGame();
			switch (words[0])
			{
				case "wait": Engine.Run(Number(words[1])); break;
				case "send": Send(words); break;
				case "tap": Input.Tap(Number(words[1]), Number(words[2]), words.Length > 3 ? Number(words[3]) : 0f); break;
				case "swipe": Input.Swipe(words.Skip(1).Select(ScreenPoint).ToList(), SwipeStep); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
				case "hit": Hit(Find(words[1]), FindOther(words[2])); break;
				case "add": Add(Find(words[1]), words[2]); break;
				case "click": GUI.Click(rest); break;
				case "type": TouchScreenKeyboard.Type(rest); break;
				case "show": Show(words.Length > 1 ? Find(words[1]) : null, output); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
			return !Engine.QuitRequested;
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>The pixels a swiping finger covers in one frame.</summary>
		const float SwipeStep = 24f;

		/// <summary>A point of a swipe: pixels as X,Y, or the screen place of the object at a path through the main camera.</summary>
		static Vector2 ScreenPoint(string point)
		{
			string[] xy = point.Split(',');
			if (xy.Length == 2) return new Vector2(Number(xy[0]), Number(xy[1]));
			return Camera.main.WorldToScreenPoint(Find(point).transform.position);
		}

		/// <summary>The messages NGUI's camera sends to the object under a press.</summary>
		static readonly string[] presses = { "OnClick", "OnPress", "OnDoubleClick" };

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) throw new ArgumentException("no active object at " + path);
			return go;
		}

		static GameObject FindOther(string pathOrTag)
		{
			return GameObject.Find(pathOrTag) ?? GameObject.FindGameObjectsWithTag(pathOrTag).FirstOrDefault()
				?? throw new ArgumentException("no active object or tag " + pathOrTag);
		}

		/// <summary>Places a script as in a scene: its unset engine and screen fields get placeholder children before it wakes.</summary>
		static void Add(GameObject go, string type)
		{
			Engine.Place(() => { Component c = go.AddComponent(type); if (c != null) Scenes.Fill(c); });
		}

		static void Send(string[] words)
		{
			object arg = null;
			if (words.Length > 3)
			{
				string text = string.Join(" ", words.Skip(3));
				int i; float f;
				if (text.StartsWith("@")) arg = Find(text.Substring(1));
				else if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) arg = i;
				else if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) arg = f;
				else if (text == "true" || text == "false") arg = text == "true";
				else arg = text;
			}
			GameObject target = Find(words[1]);
			// a press reaches only an object whose collider is on, as NGUI's camera finds it
			if (presses.Contains(words[2]) && !(target.collider && target.collider.enabled))
				throw new ArgumentException(words[1] + " can't be pressed: its collider is off");
			target.SendMessage(words[2], arg, SendMessageOptions.RequireReceiver);
		}

		/// <summary>The contact the physics engine would report between two objects.</summary>
		public static void Hit(GameObject a, GameObject b)
		{
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			if (ca == null || cb == null) throw new ArgumentException("both objects need a collider");
			if (ca.isTrigger || cb.isTrigger)
			{
				// The trigger's own object hears first: the other side's answer may switch it off.
				if (cb.isTrigger && !ca.isTrigger) { Engine.Deliver(b, "OnTriggerEnter", ca); Engine.Deliver(a, "OnTriggerEnter", cb); }
				else { Engine.Deliver(a, "OnTriggerEnter", cb); Engine.Deliver(b, "OnTriggerEnter", ca); }
				return;
			}
			Engine.Deliver(a, "OnCollisionEnter", new Collision(cb));
			Engine.Deliver(b, "OnCollisionEnter", new Collision(ca));
			if (ca is CharacterController cca) Engine.Deliver(a, "OnControllerColliderHit", new ControllerColliderHit(cca, cb));
			if (cb is CharacterController ccb) Engine.Deliver(b, "OnControllerColliderHit", new ControllerColliderHit(ccb, ca));
		}

		static void Show(GameObject only, TextWriter output)
		{
			output.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
			if (only != null) { Describe(only.transform, 0, output); return; }
			foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
				Describe(root.transform, 0, output);
			foreach (string label in GUI.Drawn) output.WriteLine("gui " + label);
		}

		static void Describe(Transform t, int depth, TextWriter output)
		{
			if (!t.gameObject.activeInHierarchy || (t.gameObject.hideFlags & HideFlags.HideInHierarchy) != 0) return;
			Vector3 p = t.position;
			string line = new string(' ', depth * 2) + t.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
			foreach (Component c in t.GetComponents<Component>())
			{
				if (c is UILabel l) line += string.Format(CultureInfo.InvariantCulture, " label \"{0}\" a={1:0.##}", l.text.Replace("\n", "\\n"), l.alpha);
				else if (c is UISprite s) line += string.Format(CultureInfo.InvariantCulture, " sprite {0} a={1:0.##}", s.spriteName, s.alpha);
				else if (c is UIPanel pn) line += string.Format(CultureInfo.InvariantCulture, " panel a={0:0.##}", pn.alpha);
				else if (c is GUIText g) line += " text \"" + g.text + "\"";
				if (c is UIWidget w && !w.enabled) line += " off";
				else if (c is UIWidget tinted && (tinted.color.r < 1f || tinted.color.g < 1f || tinted.color.b < 1f))
					line += string.Format(CultureInfo.InvariantCulture, " tint {0:0.##},{1:0.##},{2:0.##}", tinted.color.r, tinted.color.g, tinted.color.b);
			}
			output.WriteLine(line);
			foreach (Transform child in t) Describe(child, depth + 1, output);
		}
	}
}
