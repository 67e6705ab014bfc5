// Stand-in for DOTween (DG.Tweening): linear tweens stepped each frame by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Linear is the only value here, where DOTween's Ease offers many curves.
    /// </summary>
    public enum Ease { Linear }

    public class Tweener
    {
        public TweenCallback onComplete;
        TweenCallback onUpdate;
        bool unscaled;
        float duration;
        float elapsed;
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly Func<Action<float>> begin;   // reads the start value, returns apply(0..1)
        Action<float> apply;
        internal bool finished;

        internal Tweener(float duration, UnityEngine.Object target, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.target = target;
            hasTarget = target is object;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// The ease is ignored, so every tween runs linearly; DOTween applies the chosen ease and
        /// uses OutQuad when none is set.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }

        // true: run on unscaled time, so the tween moves while timeScale is 0.
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

        public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }

        internal void Step()
        {
            // A shortcut tween dies with its target, as DOTween's safe mode does.
            if (hasTarget && target == null) { finished = true; return; }
            if (apply == null) apply = begin();
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            finished = t >= 1;
            apply(t);
            if (onUpdate != null) onUpdate();
            if (finished && onComplete != null) onComplete();
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, null, () => { float s = getter(); return k => setter(Mathf.Lerp(s, endValue, k)); });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return new Tweener(duration, image, () => { Color s = image.color; return k => image.color = Color.Lerp(s, endValue, k); });
        }

        public static Tweener DOColor(this Material material, Color endValue, float duration)
        {
            return new Tweener(duration, material, () => { Color s = material.color; return k => material.color = Color.Lerp(s, endValue, k); });
        }

        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(duration, transform, () => { Vector3 s = transform.position; return k => transform.position = Vector3.Lerp(s, endValue, k); });
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(duration, transform, () => { Vector3 s = transform.localScale; return k => transform.localScale = Vector3.Lerp(s, endValue, k); });
        }
    }

    // Hidden object that survives scene loads; made again when the host has destroyed it.
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        void Update()
        {
            // Tweens started inside a callback take their first step next frame.
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.finished) tween.Step();
            }
            tweens.RemoveAll(t => t.finished);
        }
    }
}
