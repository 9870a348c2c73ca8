// Stand-in for DOTween's DOTweenAnimation: a component that a scene configures with one scale tween (id,
// end scale, duration, scaled or unscaled time, on-complete event) and that src/ plays, restarts, plays
// backwards, pauses and kills (by id: every animation with that id on the same gameObject). The tween
// reads its start value when it first plays and stays after completing, so it can be restarted; a
// killed one is made anew when played again.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public Vector3 endValueV3;
		public float duration = 1f;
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

		public void DOPlayById(string id) { ById(id, a => a.DOPlay()); }

		public void DORestartById(string id) { ById(id, a => a.DORestart()); }

		void ById(string id, Action<DOTweenAnimation> act)
		{
			foreach (DOTweenAnimation a in gameObject.GetComponents<DOTweenAnimation>())
				if (a.id == id) act(a);
		}

		// The live tween, or a new one, paused at its start.
		Tweener GetTween()
		{
			// (a copy made by Instantiate shares the field: it gets a tween of its own)
			if (tween != null && tween.alive && ReferenceEquals(tween.target, gameObject)) return tween;
			tween = transform.DOScale(endValueV3, duration);
			// DOKill on any component of this gameObject reaches it.
			tween.target = gameObject;
			tween.SetUpdate(isIndependentUpdate).OnComplete(() => onComplete.Invoke());
			tween.autoKill = false;
			tween.playing = tween.played = false;
			return tween;
		}
	}
}
