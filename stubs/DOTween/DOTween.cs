// Stand-in for DOTween (DG.Tweening): DOTween.To, DOVirtual.DelayedCall and the shortcut extensions
// (Transform, RectTransform, UI Graphic, DOKill) that src/ calls.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new TweenerCore<int>(null, getter, setter, endValue, duration, Lerps.Int);
		}
	}

	public static class DOVirtual
	{
		// Calls back after delay seconds (unscaled time unless ignoreTimeScale is false).
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return new TweenerCore<float>(null, () => 0f, v => { }, 0f, delay, Lerps.Float)
				.SetEase(Ease.Linear).SetUpdate(ignoreTimeScale).OnComplete(callback);
		}
	}

	public static class ShortcutExtensions
	{
		// Kills the tweens whose target is this component, its transform or its gameObject
		// (complete: they jump to their end and fire OnComplete first).
		public static void DOKill(this Component target, bool complete = false)
		{
			// DOTween's own DOKill matches only tweens whose target or id is the component itself,
			// not its transform or gameObject, so this stub kills more tweens than the library
			// would.
			Transform tr = target.transform;
			GameObject go = target.gameObject;
			foreach (Tween t in Tween.Live())
				if (ReferenceEquals(t.target, target) || ReferenceEquals(t.target, tr) || ReferenceEquals(t.target, go))
					t.Kill(complete);
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(t, () => t.position, v => t.position = v, endValue, duration, Lerps.V3);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Lerps.V3);
		}

		public static Tweener DOMoveX(this Transform t, float endValue, float duration)
		{
			return new TweenerCore<float>(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue, duration, Lerps.Float);
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			return new TweenerCore<float>(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, Lerps.Float);
		}

		public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
		{
			return new TweenerCore<float>(t, () => t.position.z, v => { Vector3 p = t.position; p.z = v; t.position = p; }, endValue, duration, Lerps.Float);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerps.V3);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
		{
			return new TweenerCore<float>(t, () => t.anchoredPosition.y, v => { Vector2 p = t.anchoredPosition; p.y = v; t.anchoredPosition = p; }, endValue, duration, Lerps.Float);
		}

		// Image and Text.
		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
		{
			return new TweenerCore<Color>(g, () => g.color, v => g.color = v, endValue, duration, Lerps.Col);
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return new TweenerCore<float>(g, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, endValue, duration, Lerps.Float);
		}
	}
}
