// Stand-in for DOTween (not DOTween): colour tweens on sprites, stepped once a frame by the
// engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public class Tween {
		internal static List<Tween> all = new List<Tween>();
		internal SpriteRenderer target;
		internal Color from, to;
		internal float duration, elapsed;
		private Action complete;

		public Tween OnComplete(Action action) {
			complete = action;
			return this;
		}

		internal static void Step() {
			foreach (Tween t in all.ToArray()) {
				t.elapsed += Time.deltaTime;
				float done = t.duration <= 0 ? 1 : Math.Min(t.elapsed / t.duration, 1);
				t.target.color = Color.Lerp(t.from, t.to, done);
				if (done < 1) continue;
				all.Remove(t);
				t.complete?.Invoke();
			}
		}
	}

	public static class ShortcutExtensions {
		/// <summary>A duration of 0 sets the colour at once.</summary>
		public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) {
			var t = new Tween { target = target, from = target.color, to = endValue, duration = duration };
			if (duration <= 0) target.color = endValue;
			Tween.all.Add(t);
			return t;
		}
	}
}
