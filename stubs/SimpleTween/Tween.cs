// Replacement for SimpleTween's Tween: one running value change, advanced by SimpleTweener each frame.
using System;

namespace SimpleTween
{
    public class Tween
    {
        readonly Action<float> apply;
        readonly float duration;
        float elapsed;
        Func<float, float> ease = Easing.EaseLinear;
        Action onCompleted;

        internal Tween(Action<float> apply, float duration)
        {
            this.apply = apply;
            this.duration = duration;
        }

        public Tween Ease(Func<float, float> easing)
        {
            ease = easing;
            return this;
        }

        public Tween OnCompleted(Action callback)
        {
            onCompleted = callback;
            return this;
        }

        /// <summary>Returns true once the tween has reached its target and called back.</summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            float progress = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            apply(ease(progress));
            if (progress < 1f)
            {
                return false;
            }
            onCompleted?.Invoke();
            return true;
        }
    }
}
