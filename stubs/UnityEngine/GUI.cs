// Stand-in for the Unity engine's immediate-mode GUI and WWW: GUI.Button answers true on the
// frame the start program clicks its label; labels are kept for `show`; WWW does a real GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly HashSet<string> clicked = new HashSet<string>(), pending = new HashSet<string>();
		/// <summary>The labels drawn during the last frame.</summary>
		public static readonly List<string> Drawn = new List<string>();
		static readonly List<string> drawing = new List<string>();

		/// <summary>Start-program hook: presses the button with this label on the next frame.</summary>
		public static void Click(string label) { pending.Add(label); }

		internal static void Reset() { clicked.Clear(); pending.Clear(); Drawn.Clear(); drawing.Clear(); }

		internal static void BeginFrame()
		{
			clicked.Clear();
			foreach (string l in pending) clicked.Add(l);
			pending.Clear();
		}
		internal static void EndFrame()
		{
			Drawn.Clear(); Drawn.AddRange(drawing); drawing.Clear();
			BeginFrame();
		}

		public static bool Button(Rect position, string text)
		{
			drawing.Add("[" + text + "]");
			return clicked.Remove(text);
		}
		public static void Label(Rect position, string text) { drawing.Add(text); }
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(new Rect(), text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }
	}

	/// <summary>
	/// A GET of an http(s) or file:// address, done in the background; isDone when it ends. The
	/// setting GAME_WWW_ROOT (an http or file:// address on this machine), when set, takes the place of
	/// every http(s) address's scheme and host, so no run reaches the addresses the game names.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public string url { get; private set; }
		public WWW(string url)
		{
			this.url = url;
			string root = Environment.GetEnvironmentVariable("GAME_WWW_ROOT");
			if (!string.IsNullOrEmpty(root) && url.StartsWith("http")) url = root.TrimEnd('/') + new Uri(url).PathAndQuery;
			// A local file is read at once; a download runs in the background.
			request = url.StartsWith("file://") ? ReadFile(new Uri(url).LocalPath) : client.GetStringAsync(url);
		}
		static Task<string> ReadFile(string path)
		{
			try { return Task.FromResult(File.ReadAllText(path)); }
			catch (Exception e) { return Task.FromException<string>(e); }
		}
		public bool isDone { get { return request.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
		public string error { get { return request.IsFaulted ? request.Exception.GetBaseException().Message : null; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}
