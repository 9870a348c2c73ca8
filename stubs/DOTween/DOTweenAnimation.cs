// Stand-in for DOTween's DOTweenAnimation: a component that a scene configures with one tween
// (id, target, kind, end value, duration, delay, loops, ease, on-complete event) and that src/
// plays, restarts, plays backwards, pauses and kills (by id: every animation with that id on the
// same gameObject). The tween reads its start value when it first plays and stays after completing,
// so it can be restarted; a killed one is made anew when played again.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { Move, LocalMove, AnchorPos, Scale, Color, Fade }

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public Component target;                 // Transform/RectTransform, or a Graphic for Color/Fade; none: own
		public DOTweenAnimationType animationType;
		public Vector3 endValueV3;               // Move, LocalMove, Scale; AnchorPos uses x, y
		public float endValueFloat;              // Fade (alpha)
		public Color endValueColor;              // Color
		public float duration = 1f;
		public float delay;
		public int loops = 1;                    // -1: endless
		public LoopType loopType = LoopType.Restart;
		public Ease easeType = Ease.OutQuad;
		public bool isIndependentUpdate;         // unscaled time
		public bool autoPlay = true;
		public UnityEvent onComplete = new UnityEvent();

		Tweener tween;

		void Awake()
		{
			if (autoPlay) GetTween().Play(true);
		}

		public void DOPlay() { GetTween().Play(true); }

		public void DORestart() { GetTween().Restart(); }

		public void DOPlayBackwards() { GetTween().Play(false); }

		public void DOTogglePause()
		{
			Tweener t = GetTween();
			if (t.playing) t.playing = false;
			else t.Play(!t.backwards);
		}

		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in gameObject.GetComponents<DOTweenAnimation>())
				if (a.id == id) a.DOPlay();
		}

		public void DORestartById(string id)
		{
			foreach (DOTweenAnimation a in gameObject.GetComponents<DOTweenAnimation>())
				if (a.id == id) a.DORestart();
		}

		// The live tween, or a new one, paused at its start.
		Tweener GetTween()
		{
			// (a copy made by Instantiate shares the field: it gets a tween of its own)
			if (tween != null && tween.alive && ReferenceEquals(tween.target, gameObject)) return tween;
			Component c = target != null ? target
				: animationType == DOTweenAnimationType.Color || animationType == DOTweenAnimationType.Fade
					? (Component)GetComponent<Graphic>() : transform;
			switch (animationType) {
				case DOTweenAnimationType.Move: tween = ((Transform)c).DOMove(endValueV3, duration); break;
				case DOTweenAnimationType.LocalMove: tween = ((Transform)c).DOLocalMove(endValueV3, duration); break;
				case DOTweenAnimationType.Scale: tween = ((Transform)c).DOScale(endValueV3, duration); break;
				case DOTweenAnimationType.Color: tween = ((Graphic)c).DOColor(endValueColor, duration); break;
				case DOTweenAnimationType.Fade: tween = ((Graphic)c).DOFade(endValueFloat, duration); break;
				default:
					RectTransform r = (RectTransform)c;
					tween = new TweenerCore<Vector2>(r, () => r.anchoredPosition, v => r.anchoredPosition = v,
						new Vector2(endValueV3.x, endValueV3.y), duration, Lerps.V2);
					break;
			}
			// DOKill on any component of this gameObject reaches it.
			tween.target = gameObject;
			tween.SetEase(easeType).SetLoops(loops, loopType).SetDelay(delay).SetUpdate(isIndependentUpdate)
				.OnComplete(() => onComplete.Invoke());
			tween.autoKill = false;
			tween.playing = tween.played = false;
			return tween;
		}
	}
}
