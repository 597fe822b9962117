// Replacement for SimpleTween's SimpleTweener: tweens of int and Color, stepped once per engine
// frame by the stand-in clock (Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween
{
    public static class SimpleTweener
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static SimpleTweener()
        {
            EngineHost.FrameStepped += StepAll;
            EngineHost.Resetting += tweens.Clear;
        }

        public static Tween AddTween<T>(Func<T> getter, Action<T> setter, T target, float duration)
        {
            object start = getter();
            Tween tween = new Tween(t => setter((T)Lerp(start, target, t)), duration);
            tweens.Add(tween);
            return tween;
        }

        static object Lerp(object from, object to, float t)
        {
            if (from is int start)
            {
                return (int)Math.Round(start + ((int)to - start) * (double)t);
            }
            Color a = (Color)from;
            Color b = (Color)to;
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        static void StepAll()
        {
            // A snapshot, because completion callbacks may add new tweens.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
