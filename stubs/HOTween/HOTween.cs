// Stand-in for the HOTween tween library (Holoville.HOTween), written from how the game calls it:
// the enums, the callback delegate, the static entry points (To/From/Shake, Kill, Pause, Play,
// GetTweensById) and the hidden updater behaviour that drives every tween once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInQuint, EaseOutQuint, EaseInOutQuint,
		EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc,
		EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack,
		EaseInBounce, EaseOutBounce, EaseInOutBounce
	}

	public enum LoopType { Restart, Yoyo, Incremental, YoyoInverse }

	/// <summary>TimeScaleIndependentUpdate runs on real time; the others on scaled time, once a frame.</summary>
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

	public enum CallbackType { OnStart, OnUpdate, OnStepComplete, OnComplete, OnRewinded }

	public enum PathType { Linear, Curved }

	public static class HOTween
	{
		public static EaseType defEaseType = EaseType.EaseOutQuad;
		/// <summary>Only changes drawing in the editor; nothing to draw here.</summary>
		public static bool showPathGizmos;

		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static Updater updater;

		static HOTween() { Engine.StaticResets.Add(Reset); }

		static void Reset()
		{
			tweens.Clear();
			updater = null;
			defEaseType = EaseType.EaseOutQuad;
			showPathGizmos = false;
		}

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, propName, endValue, false);
		}
		public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue, isRelative));
		}
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Add(new Tweener(target, duration, parms, false, null, 0f, 0f));
		}

		/// <summary>Sets the properties to the given values at once and tweens them back to their current ones.</summary>
		public static Tweener From(object target, float duration, string propName, object fromValue)
		{
			return From(target, duration, new TweenParms().Prop(propName, fromValue));
		}
		public static Tweener From(object target, float duration, TweenParms parms)
		{
			return Add(new Tweener(target, duration, parms, true, null, 0f, 0f));
		}

		/// <summary>A From tween with an elastic ease-out: the property jumps by the given value and
		/// oscillates back to where it was (amplitude and period as in Penner's elastic equation).</summary>
		public static Tweener Shake(object target, float duration, string propName, object fromValue, bool isRelative, float amplitude, float period)
		{
			return Shake(target, duration, new TweenParms().Prop(propName, fromValue, isRelative), amplitude, period);
		}
		public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period)
		{
			return Add(new Tweener(target, duration, parms, true, EaseType.EaseOutElastic, amplitude, period));
		}

		/// <summary>Kills every tween, AutoKill(false) ones included.</summary>
		public static int Kill()
		{
			int n = tweens.Count;
			foreach (ABSTweenComponent t in tweens.ToArray()) t.Kill();
			return n;
		}
		public static int Kill(string id)
		{
			int n = 0;
			foreach (ABSTweenComponent t in tweens.ToArray())
				if (t.id == id) { t.Kill(); n++; }
			return n;
		}
		/// <summary>Kills the tweens of that target, including those inside sequences (the sequence goes on).</summary>
		public static int Kill(object target)
		{
			int n = 0;
			foreach (ABSTweenComponent t in tweens.ToArray()) n += t.KillTarget(target);
			return n;
		}

		public static int Pause()
		{
			foreach (ABSTweenComponent t in tweens) t.Pause();
			return tweens.Count;
		}
		public static int Play()
		{
			foreach (ABSTweenComponent t in tweens) t.Play();
			return tweens.Count;
		}

		public static bool IsTweening(object target)
		{
			return tweens.Exists(t => t.IsTweening(target));
		}

		public static List<ABSTweenComponent> GetTweensById(string id, bool returnNestedTweens)
		{
			var found = new List<ABSTweenComponent>();
			foreach (ABSTweenComponent t in tweens) t.CollectById(id, returnNestedTweens, found);
			return found;
		}

		internal static T Add<T>(T tween) where T : ABSTweenComponent
		{
			if (tween.killed) return tween;
			tweens.Add(tween);
			if (updater == null)
			{
				var go = new GameObject("HOTween") { hideFlags = HideFlags.HideAndDontSave };
				updater = go.AddComponent<Updater>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			return tween;
		}

		internal static void Remove(ABSTweenComponent tween) { tweens.Remove(tween); }

		internal static void Fire(TweenDelegate.TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		/// <summary>One frame: callbacks may start or kill tweens meanwhile, so this walks a copy.</summary>
		static void Step()
		{
			foreach (ABSTweenComponent t in tweens.ToArray())
			{
				if (t.killed || !t.enabled || t.paused) continue;
				if (t.TargetDestroyed) { t.Kill(); continue; }
				float dt = t.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
				try { t.Update(dt); }
				catch (Exception e)
				{
					Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
					t.Kill();
				}
			}
		}

		sealed class Updater : MonoBehaviour
		{
			void Update() { Step(); }
		}
	}
}
