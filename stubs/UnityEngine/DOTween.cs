// Stand-in for DOTween: tweens run on the engine's simulated clock from one hidden object
// ("[DOTween]") whose Update advances every live tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only four eases exist in this stub, while DOTween itself defines many more, such as
    /// InOutSine or OutBack.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutQuart, OutExpo }

    /// <summary>
    /// Only Fast exists here, while DOTween also has modes such as FastBeyond360 and LocalAxisAdd
    /// that turn by the given angles instead.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float duration;
        internal float delayLeft;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        private float elapsed;
        private bool started;
        internal bool killed;

        /// <summary>Takes the start value; runs when the delay is over.</summary>
        internal abstract void Begin();

        /// <summary>Sets the value at eased progress k (0 at the start, 1 at the end).</summary>
        internal abstract void Apply(float k);

        private float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        internal bool Live => !killed && !(target is not null && target == null);

        /// <summary>Advances the tween; false once it is over (completed, killed or its target destroyed).</summary>
        internal bool Step(float dt)
        {
            if (!Live)
            {
                killed = true;
                return false;
            }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return true;
                dt = -delayLeft;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            Apply(Eased(t));
            if (t < 1) return true;
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        /// <summary>Stops the tween; with complete, first sets its end value and calls OnComplete.</summary>
        internal void Stop(bool complete)
        {
            if (killed) return;
            killed = true;
            if (!complete) return;
            if (!started) Begin();
            Apply(Eased(1));
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T end;
        private T start;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.target = target;
            DOTweenRunner.Add(this);
        }

        internal override void Begin() => start = getter();
        internal override void Apply(float k) => setter(lerp(start, end, k));
    }

    /// <summary>The hidden object whose Update runs the tweens.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The driver waits for running tweens after a command.</summary>
        static DOTweenRunner() => UnityStandIn.Player.Busy.Add(() => instance != null && tweens.Exists(t => t.Live));

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    internal static class Lerp
    {
        public static float Float(float a, float b, float k) => a + (b - a) * k;
        public static Vector2 V2(Vector2 a, Vector2 b, float k) => new Vector2(Float(a.x, b.x, k), Float(a.y, b.y, k));
        public static Vector3 V3(Vector3 a, Vector3 b, float k) => new Vector3(Float(a.x, b.x, k), Float(a.y, b.y, k), Float(a.z, b.z, k));
        public static Color Col(Color a, Color b, float k) => Color.LerpUnclamped(a, b, k);
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2>(getter, setter, endValue, duration, Lerp.V2, null);
    }

    /// <summary>
    /// DelayedCall ignores its ignoreTimeScale argument here and always waits on the simulated
    /// Time.deltaTime clock, while DOTween uses that argument to pick between scaled and unscaled
    /// time.
    /// </summary>
    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new TweenerCore<float>(() => 0, v => { }, 0, delay, Lerp.Float, null) { ease = Ease.Linear, onComplete = callback };

        /// <summary>Runs a value from one number to another, handing each step to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new TweenerCore<float>(() => from, v => onVirtualUpdate(v), to, duration, Lerp.Float, null);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delayLeft = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Stop(complete);
    }

    /// <summary>Transform tweens. Snapping is accepted and not applied.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp.V3, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new TweenerCore<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp.V3, target);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new TweenerCore<float>(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z),
                endValue, duration, Lerp.Float, target);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new TweenerCore<float>(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z),
                endValue, duration, Lerp.Float, target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new TweenerCore<Vector3>(() => target.position, v => target.position = v, endValue, duration, Lerp.V3, target);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new TweenerCore<float>(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z),
                endValue, duration, Lerp.Float, target);

        /// <summary>Turns to the end angles the shorter way round on each axis (Fast).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, k) => Lerp.V3(a, a + new Vector3(Short(b.x - a.x), Short(b.y - a.y), Short(b.z - a.z)), k), target);
        }

        private static float Short(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }
    }

    /// <summary>UI tweens.</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new TweenerCore<float>(() => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float, target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new TweenerCore<float>(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
                endValue, duration, Lerp.Float, target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, Lerp.Col, target);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            new TweenerCore<float>(() => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration, Lerp.Float, target);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            new TweenerCore<Vector2>(() => target.anchoredPosition, p => target.anchoredPosition = p, endValue, duration, Lerp.V2, target);
    }
}
