// Stands in for DOTween (DG.Tweening): sequences and the Transform, Image and SpriteRenderer
// tweens the game calls, advanced by scaled Time.deltaTime from an object that survives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum LoopType { Yoyo }
	public enum Ease { InOutSine, InOutQuad, OutCubic }

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
	}

	public class Tween
	{
		internal static List<Tween> all = new List<Tween>();
		internal float at, delay, dur, time;
		internal int loops = 1;
		internal bool relative, started, done;
		Ease? ease;
		TweenCallback end;
		UnityEngine.Object target;
		Action begin;
		Action<float> set;

		internal Tween(UnityEngine.Object target, float dur, Action begin, Action<float> set)
		{
			this.target = target; this.dur = dur; this.begin = begin; this.set = set;
			all.Add(this);
			DOTweenComponent.Ensure();
		}

		public Tween SetRelative() { relative = true; return this; }
		public Tween SetLoops(int count, LoopType type) { loops = count == 0 ? 1 : count; return this; }
		public Tween SetDelay(float d) { delay = d; return this; }
		public Tween SetEase(Ease e) { ease = e; return this; }
		public Tween OnComplete(TweenCallback c) { end = c; return this; }

		internal float Span { get { return dur * loops; } }
		internal virtual bool Dead() { return target == null; }

		internal void Tick(float dt)
		{
			if (Dead()) { all.Remove(this); return; }
			time += dt;
			Goto(time - delay);
			if (done) all.Remove(this);
		}

		// t: time since the end of the delay. Reads the start values on the first call.
		internal void Goto(float t)
		{
			if (t < 0 && !started) return;
			if (!started) { started = true; if (begin != null) begin(); }
			if (t < 0) t = 0;
			bool fin = dur <= 0 || loops > 0 && t >= Span;
			int k = fin ? loops - 1 : (int)(t / dur);
			float f = fin ? 1 : t / dur - k;
			bool back = k % 2 == 1;
			Apply(back ? 1 - f : f, back, k);
			if (fin && !done) { done = true; if (end != null) end(); }
		}

		/// <summary>
		/// With no SetEase the progress stays linear here, while DOTween's default ease is OutQuad.
		/// </summary>
		internal virtual void Apply(float f, bool back, int k)
		{
			set(ease == Ease.InOutSine ? (1 - (float)Math.Cos(Math.PI * f)) / 2
				: ease == Ease.InOutQuad ? (f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f))
				: ease == Ease.OutCubic ? 1 - (1 - f) * (1 - f) * (1 - f) : f);
		}
	}

	public class Sequence : Tween
	{
		List<Tween> list = new List<Tween>();
		float last, prev;
		bool full;

		internal Sequence() : base(null, 0, null, null) { }

		public Sequence Append(Tween t) { return Add(t, dur); }
		public Sequence Join(Tween t) { return Add(t, last); }

		Sequence Add(Tween t, float at)
		{
			all.Remove(t);
			last = t.at = at;
			dur = Math.Max(dur, at + t.delay + t.Span);
			list.Add(t);
			return this;
		}

		internal override bool Dead() { return list.Exists(t => t.Dead()); }

		/// <summary>
		/// SetEase on a sequence is ignored here, because this override never reads the ease, while
		/// DOTween eases a sequence's whole timeline.
		/// </summary>
		internal override void Apply(float f, bool back, int k)
		{
			// A frame that skips the whole first play still starts the tweens in order.
			if (k > 0 && !full) Run(dur, false);
			Run(f * dur, back);
		}

		void Run(float pos, bool back)
		{
			if (pos >= dur) full = true;
			// Only the tweens whose stretch the play head crossed since the last step move, so a
			// finished tween doesn't set its end again while a later one on the same target runs.
			float from = Math.Min(prev, pos), to = Math.Max(prev, pos);
			prev = pos;
			for (int i = 0; i < list.Count; i++) {
				Tween t = list[back ? list.Count - 1 - i : i];
				if (t.at <= to && t.at + t.delay + t.Span >= from) t.Goto(pos - t.at - t.delay);
			}
		}
	}

	public static class ShortcutExtensions
	{
		static Tween V(Transform o, Vector3 to, float d, Func<Vector3> get, Action<Vector3> put)
		{
			Vector3 a = Vector3.zero, b = to;
			Tween t = null;
			return t = new Tween(o, d, () => { a = get(); b = t.relative ? a + to : to; }, p => put(a + (b - a) * p));
		}

		static Tween F(UnityEngine.Object o, float to, float d, Func<float> get, Action<float> put, bool snap = false)
		{
			float a = 0, b = to;
			Tween t = null;
			return t = new Tween(o, d, () => { a = get(); b = t.relative ? a + to : to; },
				p => { float v = a + (b - a) * p; put(snap ? (float)Math.Round(v) : v); });
		}

		static Tween Axis(Transform o, bool y, bool local, float to, float d, bool snap)
		{
			return F(o, to, d, () => { Vector3 v = local ? o.localPosition : o.position; return y ? v.y : v.x; },
				x => {
					Vector3 v = local ? o.localPosition : o.position;
					if (y) v.y = x; else v.x = x;
					if (local) o.localPosition = v; else o.position = v;
				}, snap);
		}

		public static Tween DOMove(this Transform o, Vector3 to, float d) { return V(o, to, d, () => o.position, v => o.position = v); }
		public static Tween DOMoveX(this Transform o, float to, float d, bool snap = false) { return Axis(o, false, false, to, d, snap); }
		public static Tween DOMoveY(this Transform o, float to, float d, bool snap = false) { return Axis(o, true, false, to, d, snap); }
		public static Tween DOLocalMoveX(this Transform o, float to, float d, bool snap = false) { return Axis(o, false, true, to, d, snap); }
		public static Tween DOLocalMoveY(this Transform o, float to, float d, bool snap = false) { return Axis(o, true, true, to, d, snap); }
		public static Tween DOScale(this Transform o, Vector3 to, float d) { return V(o, to, d, () => o.localScale, v => o.localScale = v); }
		public static Tween DOScale(this Transform o, float to, float d) { return o.DOScale(new Vector3(to, to, to), d); }

		/// <summary>
		/// SetRelative has no effect on this rotation here, unlike DOTween, where a relative
		/// rotation is added to the start angles.
		/// </summary>
		public static Tween DORotate(this Transform o, Vector3 to, float d)
		{
			Quaternion a = Quaternion.identity, b = Quaternion.Euler(to);
			return new Tween(o, d, () => a = o.rotation, p => o.rotation = Quaternion.Slerp(a, b, p));
		}

		public static Tween DOFade(this Image o, float to, float d)
		{
			return F(o, to, d, () => o.color.a, x => { Color c = o.color; c.a = x; o.color = c; });
		}

		public static Tween DOFade(this SpriteRenderer o, float to, float d)
		{
			return F(o, to, d, () => o.color.a, x => { Color c = o.color; c.a = x; o.color = c; });
		}
	}

	// Advances every live tween once a frame; kept across scene loads, made again if destroyed.
	class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;

		internal static void Ensure()
		{
			if (instance != null) return;
			GameObject go = new GameObject("[DOTween]");
			instance = go.AddComponent<DOTweenComponent>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in Tween.all.ToArray())
				if (Tween.all.Contains(t)) t.Tick(dt);
		}
	}
}
