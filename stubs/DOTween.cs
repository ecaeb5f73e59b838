/*
 * Replacement of DOTween (DG.Tweening) on the stand-in engine's clock: a tween takes its start
 * value when it is made, moves the value to its end over its duration in the engine's frames,
 * calls OnUpdate on each frame and OnComplete once at the end. A script on an object of its own
 * drives the tweens from the engine's loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum RotateMode { Fast }

	public class Tween
	{
		readonly float start = Time.time, duration;
		readonly Action<float> apply;
		Action onUpdate, onComplete;
		internal bool done;

		internal Tween(float duration, Action<float> apply)
		{
			this.duration = duration;
			this.apply = apply;
			TweenRunner.Add(this);
		}

		public Tween OnUpdate(Action action) { onUpdate = action; return this; }
		public Tween OnComplete(Action action) { onComplete = action; return this; }

		public IEnumerator WaitForCompletion()
		{
			while (!done)
				yield return null;
		}

		internal void Step()
		{
			done = Engine.Due(start + duration);
			apply(done ? 1 : (Time.time - start) / duration);
			onUpdate?.Invoke();
			if (done)
				onComplete?.Invoke();
		}
	}

	class TweenRunner : MonoBehaviour
	{
		static TweenRunner current;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (!current)
				current = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			current.tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
				tween.Step();
			tweens.RemoveAll(t => t.done);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 from = target.localEulerAngles;
			return new Tween(duration, k => target.localEulerAngles = Turn(from, endValue, k));
		}

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 from = target.eulerAngles;
			return new Tween(duration, k => target.rotation = Quaternion.Euler(Turn(from, endValue, k)));
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping)
		{
			float from = target.localPosition.y;
			return new Tween(duration, k => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * k, target.localPosition.z));
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
		{
			Vector3 from = target.position;
			return new Tween(duration, k => target.position = from + (endValue - from) * k);
		}

		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = target.localScale;
			return new Tween(duration, k => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * k);
		}

		public static Tween DOFillAmount(this Image target, float endValue, float duration)
		{
			float from = target.fillAmount;
			return new Tween(duration, k => target.fillAmount = from + (endValue - from) * k);
		}

		// Each angle goes the short way round to its target.
		static Vector3 Turn(Vector3 from, Vector3 to, float k) =>
			new Vector3(from.x + Delta(from.x, to.x) * k, from.y + Delta(from.y, to.y) * k, from.z + Delta(from.z, to.z) * k);

		static float Delta(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
	}
}
