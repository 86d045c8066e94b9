// Stand-in for DOTween (DG.Tweening): a Tweener advanced once per engine frame on scaled time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly float duration;
        readonly Action<float> apply; // gets the fraction of the duration done, 0..1
        readonly Func<bool> targetGone;
        float elapsed;
        bool running;

        internal Tweener(float duration, Action<float> apply, Func<bool> targetGone)
        {
            this.duration = duration;
            this.apply = apply;
            this.targetGone = targetGone;
            running = true;
            Engine.OnFrame += Step;
        }

        void Step()
        {
            if (targetGone()) { Kill(); return; }
            elapsed += Time.deltaTime;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(t);
            if (t >= 1f) Kill();
        }

        public void Kill()
        {
            if (!running) return;
            running = false;
            Engine.OnFrame -= Step;
        }
    }

    public static class ShortcutExtensions
    {
        // Linear from localScale.x as it is on the tween's first frame to `to`.
        public static Tweener DOScaleX(this Transform target, float to, float duration)
        {
            bool started = false;
            float from = 0f;
            return new Tweener(duration, t =>
            {
                if (!started) { from = target.localScale.x; started = true; }
                Vector3 s = target.localScale;
                s.x = from + (to - from) * t;
                target.localScale = s;
            }, () => target == null);
        }
    }
}
