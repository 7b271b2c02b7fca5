// Stand-in for DOTween (DG.Tweening), the tweening library of the game's panels, camera, fog and
// materials: only what the game calls, eased linearly. A tween takes its start value when it starts
// (after its delay). The engine calls DOTween.Step each frame and DOTween.KillAll on a scene load.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InElastic, OutQuart, InOutBounce, OutSine, InBack, InCirc, OutCirc }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal bool unscaled, started, done;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action begin, onStart, onComplete;

        // Advances by dt; returns the time left over once finished, or -1 while still running.
        internal float Run(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 1e-4f) return -1;
                dt = Mathf.Max(0, -delay);
                started = true;
                if (begin != null) begin();
                if (onStart != null) onStart();
            }
            float left = Advance(dt);
            if (left < 0) return -1;
            done = true;
            if (onComplete != null) onComplete();
            return left;
        }

        internal abstract float Advance(float dt);
    }

    public class Tweener : Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        int loop;

        internal override float Advance(float dt)
        {
            elapsed += dt;
            while (elapsed >= duration - 1e-4f)
            {
                loop++;
                if (loops >= 0 && loop >= loops || duration <= 0)
                {
                    Set(1, loop - 1);
                    return Mathf.Max(0, elapsed - duration);
                }
                elapsed -= duration;
            }
            Set(elapsed / duration, loop);
            return -1;
        }

        // p of the way through loop n; a yoyo runs its odd loops backwards.
        void Set(float p, int n)
        {
            if (apply != null) apply(loopType == LoopType.Yoyo && n % 2 == 1 ? 1 - p : p);
        }

        internal void End()
        {
            if (!started && begin != null) begin();
            Set(1, loops - 1);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float d)
        {
            items.Add(new Tweener { duration = d });
            return this;
        }

        internal override float Advance(float dt)
        {
            while (items.Count > 0)
            {
                dt = items[0].Run(dt);
                if (dt < 0) return -1;
                items.RemoveAt(0);
            }
            return dt;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(Func<Color> g, Action<Color> s, Color e, float d)
        {
            return Make(s, g, s, e, d, Color.Lerp);
        }

        // Stand-in only: the engine advances every tween by one frame.
        public static void Step(float scaledDt, float unscaledDt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.done && active.Contains(t)) t.Run(t.unscaled ? unscaledDt : scaledDt);
            }
            active.RemoveAll(t => t.done);
        }

        public static void KillAll()
        {
            foreach (Tween t in active) t.done = true;
            active.Clear();
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween t in active)
            {
                if (target == null || t.target != target || t.done) continue;
                // Completing here jumps to the end value but fires no OnComplete, unlike DOTween,
                // whose Kill(true) completes the tween with its callbacks.
                if (complete) ((Tweener)t).End();
                t.done = true;
            }
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float d, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            return Add(new Tweener { target = target, duration = d, begin = () => from = get(), apply = p => set(p >= 1 ? end : lerp(from, end, p)) });
        }

        static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static Tweener F(object o, Func<float> get, Action<float> set, float end, float d)
        {
            return Make(o, get, set, end, d, Mathf.Lerp);
        }

        internal static Tweener V(object o, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
        {
            return Make(o, get, set, end, d, Vector3.Lerp);
        }

        internal static Color A(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is dropped, unlike DOTween, which applies it and defaults to OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease e) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = d; return t; }
        public static T SetUpdate<T>(this T t, bool unscaled) where T : Tween { t.unscaled = unscaled; return t; }
        public static T SetLoops<T>(this T t, int n, LoopType l) where T : Tween { t.loops = n; t.loopType = l; return t; }
        public static T OnStart<T>(this T t, Action a) where T : Tween { t.onStart = a; return t; }
        public static T OnComplete<T>(this T t, Action a) where T : Tween { t.onComplete = a; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 e, float d) => DOTween.V(t, () => t.position, v => t.position = v, e, d);
        public static Tweener DOScale(this Transform t, Vector3 e, float d) => DOTween.V(t, () => t.localScale, v => t.localScale = v, e, d);
        public static Tweener DOScale(this Transform t, float e, float d) => t.DOScale(new Vector3(e, e, e), d);
        public static Tweener DOScaleX(this Transform t, float e, float d) => DOTween.F(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), e, d);
        public static Tweener DOLocalMoveX(this Transform t, float e, float d) => DOTween.F(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), e, d);
        public static Tweener DOLocalMoveY(this Transform t, float e, float d) => DOTween.F(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), e, d);
        public static Tweener DOFieldOfView(this Camera c, float e, float d) => DOTween.F(c, () => c.fieldOfView, f => c.fieldOfView = f, e, d);
        public static Tweener DOFade(this Material m, float e, float d) => DOTween.F(m, () => m.color.a, a => m.color = DOTween.A(m.color, a), e, d);
        public static void DOKill(this Material m, bool complete = false) { DOTween.Kill(m, complete); }
        public static void DOKill(this Transform t, bool complete = false) { DOTween.Kill(t, complete); }

        // Turns each axis the short way round, as DOTween's default rotate mode does.
        public static Tweener DORotate(this Transform t, Vector3 e, float d)
        {
            return DOTween.Make(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), e, d, (a, b, p) => a + new Vector3(Turn(b.x - a.x), Turn(b.y - a.y), Turn(b.z - a.z)) * p);
        }

        static float Turn(float a)
        {
            a %= 360;
            return a > 180 ? a - 360 : a < -180 ? a + 360 : a;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPosX(this RectTransform t, float e, float d) => DOTween.F(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), e, d);
        public static Tweener DOAnchorPosY(this RectTransform t, float e, float d) => DOTween.F(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), e, d);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 e, float d) => DOTween.V(t, () => t.sizeDelta, v => t.sizeDelta = v, e, d);
        public static Tweener DOFade(this Text t, float e, float d) => DOTween.F(t, () => t.color.a, a => t.color = DOTween.A(t.color, a), e, d);
        public static Tweener DOFade(this CanvasGroup g, float e, float d) => DOTween.F(g, () => g.alpha, a => g.alpha = a, e, d);
    }
}
