// Stand-in for the HOTween tween library's value plug-ins (PlugVector3Path, and the numbers,
// vectors, colours and rotations a tween sets by name) and its ease equations, written from how
// the game calls them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	/// <summary>Moves a Vector3 property along the points (Linear or Catmull-Rom Curved) at even
	/// speed. The path starts from the current value; relative points are offsets from it.</summary>
	public class PlugVector3Path
	{
		internal readonly Vector3[] path;
		internal readonly PathType pathType;
		internal readonly EaseType? easeType;

		public PlugVector3Path(Vector3[] path, PathType pathType) { this.path = path ?? new Vector3[0]; this.pathType = pathType; }
		public PlugVector3Path(Vector3[] path, EaseType easeType, PathType pathType) : this(path, pathType) { this.easeType = easeType; }
	}
}

namespace Holoville.HOTween.Core
{
	/// <summary>One property (or field, public or not) of a tween's target, as a few floats.</summary>
	sealed class PropTween
	{
		enum Kind { Float, Int, Vector2, Vector3, Color, Rotation }

		readonly PropertyInfo property;
		readonly FieldInfo field;
		readonly Kind kind;
		readonly object value;
		readonly bool relative;
		float[] start, change;
		PathCurve path;

		PropTween(PropertyInfo property, FieldInfo field, Kind kind, object value, bool relative)
		{
			this.property = property;
			this.field = field;
			this.kind = kind;
			this.value = value;
			this.relative = relative;
		}

		internal EaseType? PathEase { get { return (value as PlugVector3Path)?.easeType; } }

		internal static PropTween Create(object target, string name, object value, bool relative)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, flags);
				FieldInfo f = p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 ? null : t.GetField(name, flags);
				if (f == null && (p == null || !p.CanWrite)) continue;
				Type type = f != null ? f.FieldType : p.PropertyType;
				Kind kind;
				if (!KindOf(type, out kind) || (value is PlugVector3Path && kind != Kind.Vector3))
				{
					Debug.LogWarning("HOTween: can't tween " + name + " of type " + type.Name + " on " + target.GetType().Name);
					return null;
				}
				return new PropTween(f == null ? p : null, f, kind, value, relative);
			}
			Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property or field " + name);
			return null;
		}

		/// <summary>
		/// Only float, int, Vector2, Vector3, Color and Quaternion members can be tweened in this
		/// stub; any other type is logged and skipped. HOTween also has plug-ins for further types,
		/// such as Vector4, Rect and string.
		/// </summary>
		static bool KindOf(Type t, out Kind kind)
		{
			kind = t == typeof(float) ? Kind.Float : t == typeof(int) ? Kind.Int : t == typeof(Vector2) ? Kind.Vector2
				: t == typeof(Vector3) ? Kind.Vector3 : t == typeof(Color) ? Kind.Color : Kind.Rotation;
			return kind != Kind.Rotation || t == typeof(Quaternion);
		}

		object Get(object target) { return property != null ? property.GetValue(target, null) : field.GetValue(target); }
		void Set(object target, object v) { if (property != null) property.SetValue(target, v, null); else field.SetValue(target, v); }

		/// <summary>Reads the current value: a From tween goes from the given value to it, a To tween to the given value.</summary>
		internal void Startup(object target, bool isFrom)
		{
			float[] current = ToFloats(Get(target));
			if (value is PlugVector3Path plug)
			{
				path = new PathCurve(plug, new Vector3(current[0], current[1], current[2]), relative);
				return;
			}
			float[] given = ToFloats(value);
			start = new float[current.Length];
			change = new float[current.Length];
			for (int i = 0; i < current.Length; i++)
			{
				float other = relative ? current[i] + given[i] : given[i];
				start[i] = isFrom ? other : current[i];
				change[i] = isFrom ? current[i] - other : other - current[i];
				if (kind == Kind.Rotation && !relative) change[i] = Wrap180(change[i]);
			}
		}

		static float Wrap180(float a)
		{
			a %= 360f;
			return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
		}

		internal void Apply(object target, float factor)
		{
			if (path != null) { Set(target, path.Point(factor)); return; }
			var r = new float[start.Length];
			for (int i = 0; i < r.Length; i++) r[i] = start[i] + change[i] * factor;
			Set(target, FromFloats(r));
		}

		float[] ToFloats(object v)
		{
			switch (kind)
			{
				case Kind.Vector2: { Vector2 a = v is Vector3 v3 ? (Vector2)v3 : (Vector2)v; return new[] { a.x, a.y }; }
				case Kind.Vector3: { Vector3 a = v is Vector2 v2 ? (Vector3)v2 : (Vector3)v; return new[] { a.x, a.y, a.z }; }
				case Kind.Color: { var c = (Color)v; return new[] { c.r, c.g, c.b, c.a }; }
				case Kind.Rotation: { Vector3 e = v is Quaternion q ? q.eulerAngles : (Vector3)v; return new[] { e.x, e.y, e.z }; }
				default: return new[] { Convert.ToSingle(v) };
			}
		}

		object FromFloats(float[] r)
		{
			switch (kind)
			{
				case Kind.Int: return (int)Math.Round(r[0]);
				case Kind.Vector2: return new Vector2(r[0], r[1]);
				case Kind.Vector3: return new Vector3(r[0], r[1], r[2]);
				case Kind.Color: return new Color(r[0], r[1], r[2], r[3]);
				case Kind.Rotation: return Quaternion.Euler(r[0], r[1], r[2]);
				default: return r[0];
			}
		}
	}

	/// <summary>A path through points, walked at even speed (lengths sampled 16 times a segment).</summary>
	sealed class PathCurve
	{
		const int Sub = 16;
		readonly Vector3[] pts;
		readonly bool curved;
		readonly float[] lengths;

		internal PathCurve(PlugVector3Path plug, Vector3 start, bool relative)
		{
			var list = new List<Vector3>();
			foreach (Vector3 p in plug.path) list.Add(relative ? start + p : p);
			if (list.Count == 0 || list[0] != start) list.Insert(0, start);
			pts = list.ToArray();
			curved = plug.pathType == PathType.Curved;
			lengths = new float[(pts.Length - 1) * Sub + 1];
			Vector3 last = pts[0];
			for (int i = 1; i < lengths.Length; i++)
			{
				Vector3 p = Raw((float)i / Sub);
				lengths[i] = lengths[i - 1] + Vector3.Distance(last, p);
				last = p;
			}
		}

		Vector3 Raw(float s)
		{
			int n = pts.Length;
			if (n == 1) return pts[0];
			int seg = Math.Min((int)s, n - 2);
			float u = s - seg;
			Vector3 p1 = pts[seg], p2 = pts[seg + 1];
			if (!curved) return p1 + (p2 - p1) * u;
			Vector3 p0 = pts[Math.Max(seg - 1, 0)], p3 = pts[Math.Min(seg + 2, n - 1)];
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
		}

		internal Vector3 Point(float f)
		{
			f = Mathf.Clamp01(f);
			float total = lengths[lengths.Length - 1];
			if (total <= 0f) return pts[0];
			float target = f * total;
			int i = Array.BinarySearch(lengths, target);
			if (i < 0) i = ~i - 1;
			i = Mathf.Clamp(i, 0, lengths.Length - 2);
			float seg = lengths[i + 1] - lengths[i];
			return Raw((i + (seg > 0f ? (target - lengths[i]) / seg : 0f)) / Sub);
		}
	}

	/// <summary>Robert Penner's ease equations on t in 0..1, giving 0..1 (Back and Elastic overshoot).
	/// Elastic takes an amplitude and a period in seconds (0: the usual defaults).</summary>
	static class Easing
	{
		const float PI = (float)Math.PI, HalfPI = PI / 2f, TwoPI = PI * 2f, S = 1.70158f;

		internal static float Eval(EaseType e, float t, float duration, float amplitude, float period)
		{
			float p = period > 0f && duration > 0f ? period / duration : 0f;
			switch (e)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInSine: return 1f - Mathf.Cos(t * HalfPI);
				case EaseType.EaseOutSine: return Mathf.Sin(t * HalfPI);
				case EaseType.EaseInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return -t * (t - 2f);
				case EaseType.EaseInOutQuad: return InOut(t, 2f, false);
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return 1f + Pow(t - 1f, 3);
				case EaseType.EaseInOutCubic: return InOut(t, 3f, true);
				case EaseType.EaseInQuart: return Pow(t, 4);
				case EaseType.EaseOutQuart: return 1f - Pow(t - 1f, 4);
				case EaseType.EaseInOutQuart: return InOut(t, 4f, false);
				case EaseType.EaseInQuint: return Pow(t, 5);
				case EaseType.EaseOutQuint: return 1f + Pow(t - 1f, 5);
				case EaseType.EaseInOutQuint: return InOut(t, 5f, true);
				case EaseType.EaseInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
				case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case EaseType.EaseInOutExpo:
					if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
					t *= 2f;
					return t < 1f ? 0.5f * Mathf.Pow(2f, 10f * (t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (t - 1f)));
				case EaseType.EaseInCirc: return -(Mathf.Sqrt(1f - t * t) - 1f);
				case EaseType.EaseOutCirc: t -= 1f; return Mathf.Sqrt(1f - t * t);
				case EaseType.EaseInOutCirc:
					t *= 2f;
					if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
					t -= 2f;
					return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
				case EaseType.EaseInElastic: return Elastic(t, amplitude, p > 0f ? p : 0.3f, -1);
				case EaseType.EaseOutElastic: return Elastic(t, amplitude, p > 0f ? p : 0.3f, 1);
				case EaseType.EaseInOutElastic: return Elastic(t, amplitude, p > 0f ? p : 0.45f, 0);
				case EaseType.EaseInBack: return t * t * ((S + 1f) * t - S);
				case EaseType.EaseOutBack: t -= 1f; return t * t * ((S + 1f) * t + S) + 1f;
				case EaseType.EaseInOutBack:
				{
					const float s = S * 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				}
				case EaseType.EaseInBounce: return 1f - BounceOut(1f - t);
				case EaseType.EaseOutBounce: return BounceOut(t);
				case EaseType.EaseInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) * 0.5f : BounceOut(2f * t - 1f) * 0.5f + 0.5f;
				default: return t;
			}
		}

		static float Pow(float t, int n) { float r = 1f; for (int i = 0; i < n; i++) r *= t; return r; }

		/// <summary>Quad/Cubic/Quart/Quint in-out: half the power curve each way.</summary>
		static float InOut(float t, float power, bool odd)
		{
			t *= 2f;
			if (t < 1f) return 0.5f * Mathf.Pow(t, power);
			t -= 2f;
			return odd ? 0.5f * (Mathf.Pow(t, power) + 2f) : -0.5f * (Mathf.Pow(-t, power) - 2f);
		}

		/// <summary>dir -1: in, 1: out, 0: in-out.</summary>
		static float Elastic(float t, float a, float p, int dir)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			float s;
			if (a < 1f) { a = 1f; s = p / 4f; }
			else s = p / TwoPI * Mathf.Asin(1f / a);
			if (dir > 0) return a * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * TwoPI / p) + 1f;
			if (dir < 0) { t -= 1f; return -(a * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - s) * TwoPI / p)); }
			t = t * 2f - 1f;
			if (t < 0f) return -0.5f * (a * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - s) * TwoPI / p));
			return a * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * TwoPI / p) * 0.5f + 1f;
		}

		static float BounceOut(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
