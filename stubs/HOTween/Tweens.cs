// Stand-in for the HOTween tween library's tweens (Tweener, Sequence) and their parameter
// builders (TweenParms, SequenceParms), written from how the game calls them.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	/// <summary>What Tweener and Sequence share: a timeline of an optional delay and loops, the
	/// play state, and the callbacks. Every move on the timeline goes through GoToFull.</summary>
	public abstract class ABSTweenComponent
	{
		internal const float Eps = 1e-4f;

		public string id = "";
		public bool autoKillOnComplete = true;
		public bool enabled = true;
		/// <summary>Speed of this tween's time: 0.75 runs it slower, 1.5 faster.</summary>
		public float timeScale = 1f;

		/// <summary>
		/// In this stub the update type only picks real or scaled time, and every tween is stepped
		/// in the updater's Update. HOTween runs LateUpdate and FixedUpdate tweens in those Unity
		/// loops instead.
		/// </summary>
		internal UpdateType updateType;
		internal int loops = 1;
		internal LoopType loopType;
		internal float delay;
		internal TweenDelegate.TweenCallback onStart, onUpdate, onStepComplete, onComplete, onRewinded;
		internal Sequence parent;
		internal bool killed, paused, reversed;
		internal float elapsed;
		bool complete, startFired;

		public bool isPaused { get { return paused; } }
		public bool isComplete { get { return complete; } }

		public void Play() { if (!killed) paused = false; }
		public void Pause() { if (!killed) paused = true; }
		/// <summary>Flips the direction; does not unpause.</summary>
		public void Reverse() { reversed = !reversed; }
		public void PlayBackwards() { reversed = true; Play(); }
		/// <summary>Rewinds (without callbacks) and plays forward.</summary>
		public void Restart()
		{
			if (killed) return;
			reversed = false;
			paused = false;
			GoToFull(-1f, true);
		}
		public void Complete() { if (!killed && loops >= 0) GoToFull(FullDuration, false); }
		public bool GoTo(float time) { if (!killed) GoToFull(time, false); return complete; }
		public void Kill()
		{
			if (killed) return;
			killed = true;
			HOTween.Remove(this);
		}
		public void ApplyCallback(CallbackType type, TweenDelegate.TweenCallback callback)
		{
			switch (type)
			{
				case CallbackType.OnStart: onStart = callback; break;
				case CallbackType.OnUpdate: onUpdate = callback; break;
				case CallbackType.OnStepComplete: onStepComplete = callback; break;
				case CallbackType.OnComplete: onComplete = callback; break;
				case CallbackType.OnRewinded: onRewinded = callback; break;
			}
		}
		public bool IsTweening(object target) { return !killed && enabled && !paused && !complete && Has(target); }

		internal abstract float LoopDuration { get; }
		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + LoopDuration * loops; } }
		/// <summary>Room this takes inside a sequence (an endless tween counts one loop).</summary>
		internal float NestedDuration { get { return loops < 0 ? delay + LoopDuration : FullDuration; } }
		internal virtual bool TargetDestroyed { get { return false; } }
		internal abstract void Render(float prev, float t, bool forward, bool silent);
		internal abstract bool Has(object target);
		internal abstract int KillTarget(object target);
		internal virtual void CollectById(string wanted, bool nested, List<ABSTweenComponent> found)
		{
			if (id == wanted) found.Add(this);
		}

		internal void Update(float dt)
		{
			float d = dt * timeScale;
			GoToFull(reversed ? elapsed - d : elapsed + d, false);
		}

		/// <summary>Moves to a time on the full timeline (delay and loops included); a negative time
		/// means "before the start". Renders, then fires the callbacks unless silent.</summary>
		internal void GoToFull(float raw, bool silent)
		{
			if (killed) return;
			if (raw > 0f && raw <= Eps && raw < elapsed) raw = 0f; // float drift on the way back
			float full = FullDuration;
			float t = raw < 0f ? 0f : raw >= full - Eps ? full : raw;
			bool end = raw >= 0f && t >= full;
			float prev = elapsed;
			bool wasComplete = complete;
			if (t == prev && end == wasComplete) return;
			bool forward = t > prev || (t == prev && end);
			elapsed = t;
			complete = end;
			if (forward && !startFired && (t > delay || end))
			{
				startFired = true;
				if (!silent) HOTween.Fire(onStart);
			}
			Render(prev, t, forward, silent);
			if (!silent && !killed)
			{
				if (startFired) HOTween.Fire(onUpdate);
				if (forward)
					for (int i = Math.Min(StepsDone(t, end) - StepsDone(prev, wasComplete), 100); i > 0; i--)
						HOTween.Fire(onStepComplete);
				if (end && !wasComplete) HOTween.Fire(onComplete);
				if (t == 0f && prev > 0f) HOTween.Fire(onRewinded);
			}
			if (killed || elapsed != t || complete != end) return; // a callback moved or killed it
			if (t == 0f && !end) startFired = false;
			if (end && !wasComplete && autoKillOnComplete && parent == null) Kill();
		}

		int StepsDone(float t, bool end)
		{
			if (end && loops > 0) return loops;
			float d = LoopDuration;
			if (d <= 0f) return 0;
			int n = (int)Math.Floor((t - delay + Eps) / d);
			return n < 0 ? 0 : loops > 0 && n > loops ? loops : n;
		}

		/// <summary>Splits a time after the delay into a loop index and the time inside that loop;
		/// a loop boundary shows the end of the finished loop.</summary>
		internal void Split(float local, out int loop, out float tau)
		{
			float d = LoopDuration;
			if (d <= 0f) { loop = loops > 0 ? loops - 1 : 0; tau = 0f; return; }
			loop = (int)Math.Floor(local / d);
			tau = local - loop * d;
			if (loop > 0 && tau <= Eps) { loop--; tau = d; }
			if (loops > 0 && loop >= loops) { loop = loops - 1; tau = d; }
			tau = Mathf.Clamp(tau, 0f, d);
		}
	}

	public abstract class ABSTweenComponentParms<T> where T : ABSTweenComponentParms<T>
	{
		internal string id = "";
		internal int loops = 1;
		internal LoopType loopType;
		internal UpdateType updateType;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onStart, onUpdate, onStepComplete, onComplete;

		public T Id(string id) { this.id = id; return (T)this; }
		/// <summary>-1 loops forever.</summary>
		public T Loops(int loops) { this.loops = loops; return (T)this; }
		public T Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return (T)this; }
		public T UpdateType(UpdateType updateType) { this.updateType = updateType; return (T)this; }
		public T AutoKill(bool active) { autoKill = active; return (T)this; }
		public T OnStart(TweenDelegate.TweenCallback function) { onStart = function; return (T)this; }
		public T OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return (T)this; }
		public T OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return (T)this; }
		public T OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return (T)this; }

		internal void ApplyTo(ABSTweenComponent c)
		{
			c.id = id;
			c.loops = loops == 0 ? 1 : loops;
			c.loopType = loopType;
			c.updateType = updateType;
			c.autoKillOnComplete = autoKill;
			c.onStart = onStart;
			c.onUpdate = onUpdate;
			c.onStepComplete = onStepComplete;
			c.onComplete = onComplete;
		}
	}
}

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms<TweenParms>
	{
		internal struct PropData { public string name; public object value; public bool relative; }
		internal readonly List<PropData> props = new List<PropData>();
		internal EaseType? easeType;
		internal float delay;

		/// <summary>The value may be a number, Vector2/3, Color, a Vector3 of euler angles for a
		/// Quaternion, or a PlugVector3Path; relative values add to the start value.</summary>
		public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(new PropData { name = propName, value = endValue, relative = isRelative });
			return this;
		}
		public TweenParms Ease(EaseType easeType) { this.easeType = easeType; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
	}

	public class SequenceParms : ABSTweenComponentParms<SequenceParms> { }

	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration;
		readonly bool isFrom;
		readonly List<PropTween> props = new List<PropTween>();
		readonly EaseType easeType;
		readonly float amplitude, period;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom, EaseType? forcedEase, float amplitude, float period)
		{
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			this.amplitude = amplitude;
			this.period = period;
			parms.ApplyTo(this);
			delay = parms.delay;
			easeType = parms.easeType ?? HOTween.defEaseType;
			if (target == null) { Debug.LogError("HOTween: the tween target is null"); killed = true; return; }
			foreach (TweenParms.PropData p in parms.props)
			{
				PropTween prop = PropTween.Create(target, p.name, p.value, p.relative);
				if (prop == null) continue;
				props.Add(prop);
				if (prop.PathEase.HasValue) easeType = prop.PathEase.Value;
			}
			if (forcedEase.HasValue) easeType = forcedEase.Value;
			if (isFrom) { Startup(); Apply(0f); }
		}

		internal override float LoopDuration { get { return duration; } }
		internal override bool TargetDestroyed { get { return target is UnityEngine.Object o && !o; } }
		internal override bool Has(object t) { return ReferenceEquals(target, t); }
		internal override int KillTarget(object t)
		{
			if (killed || !Has(t)) return 0;
			Kill();
			return 1;
		}

		void Startup()
		{
			started = true;
			foreach (PropTween p in props) p.Startup(target, isFrom);
		}

		internal override void Render(float prev, float t, bool forward, bool silent)
		{
			if (TargetDestroyed) return;
			float local = t - delay;
			if (local < 0f || (local == 0f && !isComplete))
			{
				if (started) Apply(0f);
				return;
			}
			if (!started) Startup();
			int loop;
			float tau;
			Split(local, out loop, out tau);
			Apply(Factor(loop, tau));
		}

		float Factor(int loop, float tau)
		{
			if (duration <= 0f) return 1f;
			float p = tau / duration;
			bool odd = (loop & 1) == 1;
			switch (loopType)
			{
				case LoopType.Yoyo: return Easing.Eval(easeType, odd ? 1f - p : p, duration, amplitude, period);
				case LoopType.YoyoInverse: return odd ? 1f - Easing.Eval(easeType, p, duration, amplitude, period) : Easing.Eval(easeType, p, duration, amplitude, period);
				case LoopType.Incremental: return loop + Easing.Eval(easeType, p, duration, amplitude, period);
				default: return Easing.Eval(easeType, p, duration, amplitude, period);
			}
		}

		void Apply(float factor)
		{
			try
			{
				foreach (PropTween p in props) p.Apply(target, factor);
			}
			catch (Exception e)
			{
				Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				Kill();
			}
		}
	}

	/// <summary>A timeline of tweens and callbacks. Created paused: Play() starts it. Inserted
	/// tweens are driven by the sequence only.</summary>
	public class Sequence : ABSTweenComponent
	{
		sealed class Item { public float time; public ABSTweenComponent tween; public TweenDelegate.TweenCallback callback; }

		readonly List<Item> items = new List<Item>(); // sorted by time, insertion order kept
		float length, pos;

		public Sequence() : this(null) { }
		public Sequence(SequenceParms parms)
		{
			if (parms != null) parms.ApplyTo(this);
			paused = true;
			HOTween.Add(this);
		}

		public float Insert(float time, ABSTweenComponent tween)
		{
			HOTween.Remove(tween);
			tween.parent = this;
			AddItem(new Item { time = time, tween = tween });
			length = Math.Max(length, time + tween.NestedDuration);
			return length;
		}
		public float Append(ABSTweenComponent tween) { return Insert(length, tween); }
		/// <summary>The callback fires once each time the sequence plays forward past that time.</summary>
		public float InsertCallback(float time, TweenDelegate.TweenCallback callback)
		{
			AddItem(new Item { time = time, callback = callback });
			length = Math.Max(length, time);
			return length;
		}
		public float AppendCallback(TweenDelegate.TweenCallback callback) { return InsertCallback(length, callback); }

		void AddItem(Item item)
		{
			int i = items.Count;
			while (i > 0 && items[i - 1].time > item.time) i--;
			items.Insert(i, item);
		}

		internal override float LoopDuration { get { return length; } }
		internal override bool Has(object target) { return items.Exists(i => i.tween != null && !i.tween.killed && i.tween.Has(target)); }
		internal override int KillTarget(object target)
		{
			int n = 0;
			foreach (Item i in items.ToArray())
				if (i.tween != null && !i.tween.killed) n += i.tween.KillTarget(target);
			return n;
		}
		internal override void CollectById(string wanted, bool nested, List<ABSTweenComponent> found)
		{
			base.CollectById(wanted, nested, found);
			if (nested)
				foreach (Item i in items)
					if (i.tween != null && !i.tween.killed) i.tween.CollectById(wanted, true, found);
		}

		bool IsYoyo { get { return loopType == LoopType.Yoyo || loopType == LoopType.YoyoInverse; } }
		float Pos(int loop, float tau) { return IsYoyo && (loop & 1) == 1 ? length - tau : tau; }

		internal override void Render(float prev, float t, bool forward, bool silent)
		{
			int newLoop;
			float newTau;
			Split(t, out newLoop, out newTau);
			if (forward)
			{
				int loop;
				float tau;
				Split(prev, out loop, out tau);
				if (newLoop - loop > 3) loop = newLoop - 2;
				for (; loop < newLoop && !killed; loop++)
				{
					SetPos(Pos(loop, length), silent, true);
					if (!IsYoyo) SetPos(0f, true, false);
				}
			}
			if (!killed) SetPos(Pos(newLoop, newTau), silent, forward);
		}

		/// <summary>Moves the timeline: forward in time order, backward in reverse order, so that
		/// tweens on the same property leave the right one last. Callbacks fire only while the
		/// sequence plays forward in time and the timeline moves forward (not on yoyo returns).</summary>
		void SetPos(float newPos, bool silent, bool timeForward)
		{
			float old = pos;
			pos = newPos;
			bool forward = newPos > old || (newPos == old && timeForward);
			bool fire = timeForward && forward && !silent;
			Item[] snapshot = items.ToArray();
			for (int k = 0; k < snapshot.Length && !killed; k++)
			{
				Item it = snapshot[forward ? k : snapshot.Length - 1 - k];
				if (it.callback != null)
				{
					if (fire && it.time <= newPos + Eps && (it.time > old + Eps || (it.time == 0f && old == 0f)))
						HOTween.Fire(it.callback);
				}
				else if (!it.tween.killed && !it.tween.TargetDestroyed)
					it.tween.GoToFull(newPos - it.time, silent);
			}
		}
	}
}
