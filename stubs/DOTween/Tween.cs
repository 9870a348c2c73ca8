// Stand-in for DOTween (DG.Tweening): the tween types, their settings, the eases, and the update loop
// that Host.TweenStep drives once a frame (scaled or unscaled time). Written from the callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// OutQuad is the default ease of a tween that sets none.
	public enum Ease { Linear, OutQuad, InBack, OutBack, OutQuart, OutBounce }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, delayLeft, position;
		internal int loops = 1;                 // -1: endless
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, autoKill = true;
		internal bool alive = true, playing = true, played = true, started, backwards, complete;
		internal TweenCallback onComplete, onUpdate;

		protected abstract void Capture();          // reads the start value when the tween first starts
		protected abstract void Apply(float t);     // sets the value at eased fraction t (may pass 0..1)

		internal Tween() { Tweens.Add(this); }

		// complete: jumps to the end and fires OnComplete first (only if the tween was ever played).
		public void Kill(bool complete = false)
		{
			if (!alive) return;
			if (complete && played && !this.complete) Complete();
			alive = false;
		}

		// A yield that waits until the tween is complete or killed.
		public CustomYieldInstruction WaitForCompletion() { return new WaitForTween(this); }

		float Total { get { return duration * Math.Max(loops, 1); } }

		internal void Step(float dt)
		{
			if (!playing) return;
			if (delayLeft > 0) {
				delayLeft -= dt;
				if (delayLeft > 0) return;
				dt = -delayLeft;
				delayLeft = 0;
			}
			if (!started) { started = true; Capture(); }
			position += backwards ? -dt : dt;
			if (backwards && position <= 0) { position = 0; playing = false; }
			bool done = !backwards && loops >= 0 && position >= Total;
			if (done) position = Total;
			Apply(EasedAt(position));
			if (onUpdate != null) onUpdate();
			if (done) Finish();                 // as in DOTween, a kill in OnUpdate still lets the final step's OnComplete run
		}

		internal void Complete()
		{
			if (!started) { started = true; Capture(); }
			delayLeft = 0;
			backwards = false;
			position = loops < 0 ? duration : Total;
			Apply(EasedAt(position));
			Finish();
		}

		void Finish()
		{
			complete = true;
			playing = false;
			if (onComplete != null) onComplete();
			if (autoKill && complete) alive = false;
		}

		// Back to the start (start value applied if already captured), then playing forward after the delay.
		internal void Restart()
		{
			position = 0;
			complete = false;
			backwards = false;
			delayLeft = delay;
			if (started) Apply(EasedAt(0));
			playing = played = true;
		}

		internal void Play(bool toEnd)
		{
			backwards = !toEnd;
			if (toEnd && complete) return;
			if (!toEnd) complete = false;
			playing = played = true;
		}

		float EasedAt(float pos)
		{
			if (duration <= 0) return 1;
			int loop = (int)(pos / duration);
			float f = pos / duration - loop;
			if (loops >= 0 && pos >= Total) { loop = Math.Max(loops, 1) - 1; f = 1; }
			if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
			return Eases.Evaluate(ease, f);
		}

		// ---- the running tweens, advanced once a frame ----
		static readonly List<Tween> all = new List<Tween>();

		static class Tweens
		{
			static Tweens()
			{
				Host.TweenStep += Update;
				Host.Resetting += () => all.Clear();
			}
			public static void Add(Tween t) { all.Add(t); }
		}

		static void Update()
		{
			foreach (Tween t in all.ToArray()) {
				if (!t.alive) continue;
				// Like DOTween's safe mode: a tween whose target was destroyed is dropped.
				if (t.target is UnityEngine.Object o && o == null) { t.alive = false; continue; }
				// A script error in a callback is logged and the other tweens go on, as in DOTween's safe mode.
				try { t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
				catch (Exception e) { t.alive = false; Debug.LogError(e.ToString()); }
			}
			all.RemoveAll(t => !t.alive);
		}

		internal static List<Tween> Live() { return all.FindAll(t => t.alive); }

		sealed class WaitForTween : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitForTween(Tween t) { this.t = t; }
			public override bool keepWaiting { get { return t.alive && !t.complete; } }
		}
	}

	public abstract class Tweener : Tween { }

	static class Eases
	{
		const float S = 1.70158f;

		public static float Evaluate(Ease e, float t)
		{
			switch (e) {
				case Ease.Linear: return t;
				case Ease.InBack: return t * t * ((S + 1) * t - S);
				case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
				case Ease.OutQuart: t -= 1; return 1 - t * t * t * t;
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return -t * (t - 2);   // OutQuad
			}
		}
	}

	// Settings: each returns the same tween, so calls chain.
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// A tween of one value of type T, read and written through a getter and a setter.
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly T endValue;
		readonly Func<T, T, float, T> lerp;
		T startValue;

		public TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		protected override void Capture() { startValue = getter(); }
		protected override void Apply(float t) { setter(lerp(startValue, endValue, t)); }
	}

	// Unclamped interpolation (eases like OutBack pass the end value).
	internal static class Lerps
	{
		public static float Float(float a, float b, float t) { return a + (b - a) * t; }
		public static int Int(int a, int b, float t) { return (int)Math.Round(a + (b - a) * (double)t); }
		public static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t)); }
		public static Color Col(Color a, Color b, float t) { return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t)); }
	}
}

namespace DG.Tweening.Plugins.Options
{
	// src/ only imports this namespace.
	internal static class Placeholder { }
}
