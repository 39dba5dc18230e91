// Stand-in for DOTween (not served by NuGet): a small working tween library, advanced by the engine
// stand-in's frame loop, with the tweens, sequences and shortcuts the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	/// <summary>
	/// This stub has only four eases, where DOTween has many more. Evaluate treats Linear, and any
	/// value it doesn't handle, as linear.
	/// </summary>
	public enum Ease { Linear, OutBounce, OutQuad, OutSine }

	public enum RotateMode { Fast, FastBeyond360 }

	public delegate void TweenCallback();

	public class Tween
	{
		internal object target;
		internal object id;
		internal float duration;
		internal float elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool killed;
		private bool mStarted;
		private Action mBegin;
		private Action<float> mApply;

		internal Tween() { }

		internal Tween(object target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			mBegin = begin;
			mApply = apply;
		}

		/// <summary>Moves the tween on by dt seconds; returns the time left over past its end, or -1
		/// while it runs.</summary>
		internal virtual float Advance(float dt)
		{
			if (!mStarted)
			{
				mStarted = true;
				if (mBegin != null) mBegin();
			}
			elapsed += dt;
			float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
			if (mApply != null) mApply(Evaluate(ease, t));
			if (elapsed < duration) return -1;
			killed = true;
			if (onComplete != null) onComplete();
			return elapsed - duration;
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
	}

	public class Sequence : Tween
	{
		private List<Tween> mItems = new List<Tween>();

		public Sequence Append(Tween t)
		{
			DOTween.sTweens.Remove(t);
			mItems.Add(t);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			mItems.Add(new Tween(null, interval, null, null));
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			mItems.Add(new Tween(null, 0, null, null) { onComplete = callback });
			return this;
		}

		internal override float Advance(float dt)
		{
			while (mItems.Count > 0 && !killed)
			{
				float left = mItems[0].Advance(dt);
				if (left < 0) return -1;
				mItems.RemoveAt(0);
				dt = left;
			}
			if (killed) return -1;
			killed = true;
			if (onComplete != null) onComplete();
			return dt;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> sTweens = new List<Tween>();

		static DOTween()
		{
			Engine.onTweenUpdate += Update;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			sTweens.Add(t);
			return t;
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		/// <summary>Kills every tween with this id or target.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (Tween t in sTweens.ToArray())
			{
				if (!Equals(t.id, targetOrId) && !Equals(t.target, targetOrId)) continue;
				if (complete && !t.killed) t.Advance(Math.Max(0, t.duration - t.elapsed));
				t.killed = true;
				sTweens.Remove(t);
				count++;
			}
			return count;
		}

		private static void Update(float dt)
		{
			foreach (Tween t in sTweens.ToArray())
			{
				// As DOTween's safe mode does, a tween whose target is destroyed, or whose callback
				// fails, is killed.
				if (t.target is Object && !(Object)t.target) t.killed = true;
				try
				{
					if (!t.killed) t.Advance(dt);
				}
				catch (Exception e)
				{
					Debug.Log("DOTween: a tween was killed after an error: " + e.Message);
					t.killed = true;
				}
				if (t.killed) sTweens.Remove(t);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return DOTween.Add(new Tweener(target, duration, () => from = target.localPosition,
				e => target.localPosition = Vector3.Lerp(from, endValue, e)));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			float from = 0;
			return DOTween.Add(new Tweener(target, duration, () => from = target.localPosition.x, e =>
			{
				Vector3 p = target.localPosition;
				p.x = from + (endValue - from) * e;
				target.localPosition = p;
			}));
		}

		/// <summary>Turns through the Euler angles in between, so 360 is a whole turn.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// The mode argument is ignored, and the Euler angles are always lerped. In DOTween
			// that happens only for FastBeyond360, while Fast takes the shortest way round.
			Vector3 from = Vector3.zero;
			return DOTween.Add(new Tweener(target, duration, () => from = target.localRotation.eulerAngles,
				e => target.localRotation = Quaternion.Euler(Vector3.Lerp(from, endValue, e))));
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			Vector2 from = new Vector2();
			return DOTween.Add(new Tweener(target, duration, () => from = target.anchoredPosition,
				e => target.anchoredPosition = new Vector2(from.x + (endValue.x - from.x) * e, from.y + (endValue.y - from.y) * e)));
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}

	/// <summary>A tween set up in the editor on its object; here it only keeps whether it plays.</summary>
	public class DOTweenAnimation : Behaviour
	{
		public bool isPlaying = true;

		public void DOPlay() { isPlaying = true; }

		public void DOPause() { isPlaying = false; }

		public void DORestart() { isPlaying = true; }
	}
}
