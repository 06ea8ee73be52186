// Stand-in for the iTween library, written from the game's calls: named paths (iTweenPath),
// the iTweenEvent component, and the full-screen camera fade (add, swap, fade from and to) whose
// alpha goes over time on a kept fade object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named list of nodes; enabled paths can be looked up by name.</summary>
public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	static iTweenPath() { Engine.StaticResets.Add(paths.Clear); }

	void OnEnable() { paths[pathName.ToLower()] = this; }
	void OnDisable() { iTweenPath p; if (paths.TryGetValue(pathName.ToLower(), out p) && p == this) paths.Remove(pathName.ToLower()); }

	/// <summary>The nodes of the enabled path with this name (any case), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (requestedName != null && paths.TryGetValue(requestedName.ToLower(), out p) && p) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}

/// <summary>An inspector-set tween holder; the game only keeps a reference to it.</summary>
public class iTweenEvent : MonoBehaviour { }

public class iTween : MonoBehaviour
{
	/// <summary>The full-screen fade: a texture over everything whose alpha moves over time.</summary>
	public class CameraFade : MonoBehaviour
	{
		public Texture2D texture;
		public int depth;
		public float alpha;
		float from, to, duration, elapsed = -1f;
		string onComplete;
		GameObject onCompleteTarget;

		public void Fade(float fromAlpha, float toAlpha, float time, string complete, GameObject completeTarget)
		{
			from = fromAlpha; to = toAlpha; duration = time; elapsed = 0f;
			onComplete = complete; onCompleteTarget = completeTarget;
			alpha = from;
		}

		void Update()
		{
			if (elapsed < 0f) return;
			elapsed += Time.deltaTime;
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			alpha = Mathf.Lerp(from, to, t);
			if (t < 1f) return;
			elapsed = -1f;
			if (!string.IsNullOrEmpty(onComplete))
				(onCompleteTarget ? onCompleteTarget : gameObject).SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	static CameraFade cameraFade;

	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (cameraFade) return null;
		var go = new GameObject("iTween Camera Fade");
		go.transform.position = new Vector3(0.5f, 0.5f, depth);
		cameraFade = go.AddComponent<CameraFade>();
		cameraFade.texture = texture;
		cameraFade.depth = depth;
		return go;
	}

	public static GameObject CameraFadeAdd(Texture2D texture) { return CameraFadeAdd(texture, 999999); }

	public static void CameraFadeSwap(Texture2D texture) { if (cameraFade) cameraFade.texture = texture; }

	/// <summary>The fade starts at `amount` and clears over `time`.</summary>
	public static void CameraFadeFrom(float amount, float time) { CameraFadeFrom(Hash("amount", amount, "time", time)); }
	public static void CameraFadeFrom(Hashtable args) { Fade(args, true); }

	/// <summary>The fade goes from its current alpha to `amount` over `time`.</summary>
	public static void CameraFadeTo(float amount, float time) { CameraFadeTo(Hash("amount", amount, "time", time)); }
	public static void CameraFadeTo(Hashtable args) { Fade(args, false); }

	static void Fade(Hashtable args, bool from)
	{
		if (!cameraFade) { Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before atttempting to use camera fading."); return; }
		float amount = args.Contains("amount") ? System.Convert.ToSingle(args["amount"]) : 0f;
		float time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		cameraFade.Fade(from ? amount : cameraFade.alpha, from ? 0f : amount, time, args["oncomplete"] as string, args["oncompletetarget"] as GameObject);
	}

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}
}
