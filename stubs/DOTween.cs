/*
 * Stand-in for DOTween (DG.Tweening): a small working tween engine. Tweens advance each frame on
 * the engine stand-in's simulated time, through a hidden object kept across scene loads; a tween
 * whose target is destroyed stops. Only the members the scripts call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening {
	public enum Ease {
		Unset,
		Linear,
		InBack,
		InCirc,
		InOutElastic,
		InOutExpo
	}

	public delegate void TweenCallback();

	public class Tween {
		internal object target;
		internal float duration;
		internal float delay;
		internal float elapsed;
		internal Ease ease;
		internal bool isFrom;
		internal bool backwards;
		internal bool started;
		internal bool finished;
		internal TweenCallback onComplete;
		internal Action begin;
		internal Action<float> apply;

		/// <summary>
		/// Moves the tween on by a frame; true once it has ended.
		/// </summary>
		internal bool Advance(float deltaTime) {
			elapsed += deltaTime;
			if (elapsed < delay) {
				return false;
			}
			float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
			Goto(backwards ? 1 - t : t);
			return t >= 1;
		}

		internal void Goto(float t) {
			if (!started) {
				started = true;
				begin();
			}
			apply(Eased(t));
		}

		float Eased(float t) {
			const float back = 1.70158f;
			switch (ease) {
			case Ease.InBack:
				return t * t * ((back + 1) * t - back);
			case Ease.InCirc:
				return 1 - (float)Math.Sqrt(1 - t * t);
			case Ease.InOutExpo:
				if (t <= 0 || t >= 1) {
					return t;
				}
				return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
			case Ease.InOutElastic:
				if (t <= 0 || t >= 1) {
					return t;
				}
				double wave = Math.Sin((20 * t - 11.125) * (2 * Math.PI) / 4.5);
				return t < 0.5f ? (float)(-Math.Pow(2, 20 * t - 10) * wave / 2) : (float)(Math.Pow(2, -20 * t + 10) * wave / 2 + 1);
			// Unset and Linear both land here and move in a straight line. In DOTween, a tween
			// left Unset takes the default ease, which is OutQuad unless it has been changed, so
			// only tweens that set an ease move the same way as they would in DOTween.
			default:
				return t;
			}
		}

		internal void Complete() {
			finished = true;
			if (onComplete != null) {
				onComplete();
			}
		}
	}

	public class Tweener : Tween {
	}

	public static class DOTween {
		/// <summary>
		/// Every running tween jumps to its end and calls back.
		/// </summary>
		public static void Complete() {
			List<Tween> running = TweenRunner.Tweens;
			Tween[] all = running.ToArray();
			running.Clear();
			foreach (Tween tween in all) {
				tween.Goto(tween.backwards ? 0 : 1);
				tween.Complete();
			}
		}

		public static bool IsTweening(object targetOrId) {
			return TweenRunner.Tweens.Exists(t => t.target == targetOrId);
		}

		/// <summary>
		/// The target's running tweens turn around towards where they began.
		/// </summary>
		public static void PlayBackwards(object targetOrId) {
			foreach (Tween tween in TweenRunner.Tweens) {
				if (tween.target == targetOrId && !tween.backwards) {
					tween.backwards = true;
					tween.elapsed = tween.delay + tween.duration - (tween.elapsed - tween.delay);
				}
			}
		}
	}

	/// <summary>
	/// The hidden object that moves every tween on, each frame.
	/// </summary>
	class TweenRunner : MonoBehaviour {
		static TweenRunner runner;
		readonly List<Tween> tweens = new List<Tween>();

		internal static List<Tween> Tweens {
			get {
				if (runner == null) {
					GameObject go = new GameObject("[DOTween]");
					DontDestroyOnLoad(go);
					runner = go.AddComponent<TweenRunner>();
				}
				return runner.tweens;
			}
		}

		internal static T Add<T>(T tween, object target, float duration, Action begin, Action<float> apply) where T : Tween {
			tween.target = target;
			tween.duration = duration;
			tween.begin = begin;
			tween.apply = apply;
			Tweens.Add(tween);
			return tween;
		}

		void Update() {
			foreach (Tween tween in tweens.ToArray()) {
				Object unityTarget = tween.target as Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null) {
					tweens.Remove(tween);
				} else if (tweens.Contains(tween) && tween.Advance(Time.deltaTime)) {
					tweens.Remove(tween);
					tween.Complete();
				}
			}
		}
	}

	/// <summary>
	/// The tweens of a transform or material. The scripts pass snapping false, so no value is
	/// snapped to whole numbers.
	/// </summary>
	public static class ShortcutExtensions {
		static Tweener To(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) {
			Vector3 from = Vector3.zero, to = Vector3.zero;
			Tweener tween = new Tweener();
			return TweenRunner.Add(tween, target, duration, () => {
				from = get();
				to = end(from);
				if (tween.isFrom) {
					Vector3 swap = from;
					from = to;
					to = swap;
				}
			}, t => set(Vector3.Lerp(from, to, t)));
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			return To(target, duration, () => target.position, v => target.position = v, from => endValue);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
			return To(target, duration, () => target.position, v => target.position = v, from => new Vector3(endValue, from.y, from.z));
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
			return To(target, duration, () => target.position, v => target.position = v, from => new Vector3(from.x, endValue, from.z));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
			return To(target, duration, () => target.localPosition, v => target.localPosition = v, from => new Vector3(endValue, from.y, from.z));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return To(target, duration, () => target.localScale, v => target.localScale = v, from => endValue);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, bool useShortest360Route) {
			return To(target, duration, () => target.rotation.eulerAngles, v => target.rotation = new Quaternion { eulerAngles = v }, from => endValue);
		}

		/// <summary>
		/// Shakes the value away from where it starts and back, dying out by the end.
		/// </summary>
		static Tweener Punch(Transform target, Vector3 punch, float duration, Func<Vector3> get, Action<Vector3> set) {
			Vector3 from = Vector3.zero;
			return TweenRunner.Add(new Tweener(), target, duration, () => from = get(), t => set(from + punch * ((1 - t) * (float)Math.Sin(t * 10 * Math.PI))));
		}

		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration) {
			return Punch(target, punch, duration, () => target.position, v => target.position = v);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration) {
			return Punch(target, punch, duration, () => target.localScale, v => target.localScale = v);
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration) {
			return Punch(target, punch, duration, () => target.rotation.eulerAngles, v => target.rotation = new Quaternion { eulerAngles = v });
		}

		public static Tweener DOFade(this Material target, float endValue, float duration) {
			float from = 0, to = 0;
			Tweener tween = new Tweener();
			return TweenRunner.Add(tween, target, duration, () => {
				from = tween.isFrom ? endValue : target.color.a;
				to = tween.isFrom ? target.color.a : endValue;
			}, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.Lerp(from, to, t)));
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		/// <summary>
		/// The tween starts from its end value and goes to where the target is now.
		/// </summary>
		public static T From<T>(this T t) where T : Tween {
			// Here the from and to values are swapped only when the tween first moves, which is
			// after any delay, so the target stays put while the delay runs. DOTween puts a From
			// tween at its start value at once.
			t.isFrom = true;
			return t;
		}
	}

	public static class TweenExtensions {
		public static bool IsActive(this Tween t) {
			return t != null && !t.finished && TweenRunner.Tweens.Contains(t);
		}
	}
}
