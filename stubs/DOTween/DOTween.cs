// Stands in for the DOTween tweening plug-in: the tweens the game starts, run by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Options
{
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and InOutQuint exist here, while DOTween has many more eases; a Tweener without
    /// SetEase runs Linear here, unlike DOTween, whose default ease is OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutQuint
    }

    // One running tween: its start is taken on its first frame; at the end it sets the exact end value.
    public class Tweener
    {
        static readonly List<Tweener> live = new List<Tweener>();
        static bool hooked;
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;
        Ease ease;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            if (!hooked)
            {
                hooked = true;
                Engine.Tweens += Step;
                Engine.Resetting += live.Clear;
            }
            live.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        static void Step()
        {
            foreach (var t in live.ToArray())
            {
                if (!live.Contains(t)) continue;
                if (t.target == null) live.Remove(t);
                else t.Advance(Time.deltaTime);
            }
        }

        void Advance(float dt)
        {
            if (apply == null) apply = start();
            elapsed += dt;
            float t = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
            apply(Eased(t));
            if (t < 1f) return;
            live.Remove(this);
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        float Eased(float t)
        {
            if (ease != Ease.InOutQuint || t >= 1f) return t;
            return t < 0.5f ? 16f * t * t * t * t * t : 1f - MathF.Pow(2f - 2f * t, 5f) / 2f;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t, bool snap = false)
        {
            if (t >= 1f) return b;
            float v = a + (b - a) * t;
            return snap ? MathF.Round(v) : v;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snap = false)
        {
            return new Vector3(Lerp(a.x, b.x, t, snap), Lerp(a.y, b.y, t, snap), Lerp(a.z, b.z, t, snap));
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t => target.position = Lerp(from, endValue, t);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return t => { var p = target.position; p.x = Lerp(from, endValue, t); target.position = p; };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return t => { var p = target.position; p.y = Lerp(from, endValue, t); target.position = p; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return t => { var p = target.localPosition; p.y = Lerp(from, endValue, t, snapping); target.localPosition = p; };
            });
        }

        // Adds its own change to whatever else moves the target, so several such tweens add up.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                var done = Vector3.zero;
                return t =>
                {
                    var now = Lerp(Vector3.zero, byValue, t, snapping);
                    target.position += now - done;
                    done = now;
                };
            });
        }

        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, endValue, jumpPower, numJumps, duration, snapping, false);
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, endValue, jumpPower, numJumps, duration, snapping, true);
        }

        // Moves straight to the end while hopping numJumps parabolas of height jumpPower on the way.
        static Tweener Jump(Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping, bool local)
        {
            int jumps = Math.Max(1, numJumps);
            return new Tweener(target, duration, () =>
            {
                var from = local ? target.localPosition : target.position;
                return t =>
                {
                    var p = Lerp(from, endValue, t);
                    if (t < 1f)
                    {
                        float s = t * jumps % 1f;
                        p.y += 4f * jumpPower * s * (1f - s);
                        if (snapping) p = new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z));
                    }
                    if (local) target.localPosition = p;
                    else target.position = p;
                };
            });
        }

        // Shakes in the x-y plane about vibrato times a second around the start (each new direction turned away from
        // the last by up to randomness degrees, shrinking if fadeOut) and comes back to the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)MathF.Round(vibrato * duration));
            var points = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float a = angle * Mathf.Deg2Rad, k = fadeOut ? 1f - (float)i / n : 1f;
                points[i] = new Vector3(MathF.Cos(a) * strength.x, MathF.Sin(a) * strength.y, 0f) * k;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition;
                return t =>
                {
                    if (t >= 1f)
                    {
                        target.localPosition = from;
                        return;
                    }
                    float f = t * n;
                    int i = Math.Min((int)f, n - 1);
                    target.localPosition = from + Lerp(points[i], points[i + 1], f - i, snapping);
                };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return t => target.color = Lerp(from, endValue, t);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return t => { var c = target.color; c.a = Lerp(from, endValue, t); target.color = c; };
            });
        }
    }

    // The component that plays tweens set up in the editor; none are set up here, so a restart changes nothing.
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DORestartById(string id)
        {
        }
    }
}
