// Stand-in for DG.Tweening.Sequence (DOTween by Demigiant): tweens played one after the other on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private readonly List<Tween> _tweens = new List<Tween>();
		private readonly List<float> _starts = new List<float>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		// Puts a tween at the end of the timeline; its own delay becomes a gap before it.
		internal void AppendTween(Tween tween)
		{
			if (tween == null || !tween.active || tween.isSequenced) return;
			TweenManager.Remove(tween);
			tween.isSequenced = true;
			tween.isPlaying = true;
			float start = duration + tween.delay;
			tween.delay = 0f;
			tween.elapsedDelay = 0f;
			tween.delayComplete = true;
			_tweens.Add(tween);
			_starts.Add(start);
			duration = start + tween.duration;
		}

		internal override void Startup()
		{
		}

		internal override void ApplyAt(float time)
		{
			for (int i = 0; i < _tweens.Count; i++)
			{
				Tween tween = _tweens[i];
				if (!tween.active) continue;
				UnityEngine.Object unityTarget = tween.target as UnityEngine.Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
				{
					// Its target was destroyed: the nested tween is dropped, the rest of the sequence plays on.
					tween.active = false;
					continue;
				}
				float local = time - _starts[i];
				if (local < 0f)
				{
					// Not reached yet; once started, a tween going back is put back to its start.
					if (tween.startupDone && tween.position > 0f) tween.Goto(0f);
					continue;
				}
				if (local > tween.duration) local = tween.duration;
				if (tween.isComplete && local >= tween.duration) continue;
				tween.Goto(local);
				if (!active) return;
			}
		}

		internal override void OnKilled()
		{
			for (int i = 0; i < _tweens.Count; i++)
			{
				_tweens[i].active = false;
				_tweens[i].isPlaying = false;
			}
		}
	}
}
