// Stand-in for DOTween: Text.DOText reveals the text over the seconds on the player loop, and
// OnComplete runs at its end; DOKill drops a target's running tweens.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback onComplete;
        internal object target;
        internal float duration;
        internal float elapsed;
        internal System.Action<float> apply;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Types endValue into the text, a share of its characters a frame, over duration seconds.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            var tween = new Tweener { duration = duration, target = target };
            tween.apply = progress =>
            {
                if (target)
                    target.text = endValue.Substring(0, (int)System.Math.Round(endValue.Length * progress));
            };
            DOTween.Add(tween);
            return tween;
        }

        /// <summary>Drops the target's running tweens without completing them.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static TweenRunner runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            running.Add(tween);
        }

        internal static void Tick()
        {
            foreach (Tween t in running.ToArray())
            {
                t.elapsed += Time.deltaTime;
                bool done = t.elapsed >= t.duration;
                t.apply(done ? 1f : t.elapsed / t.duration);
                if (done)
                {
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal static int Kill(object target) => running.RemoveAll(t => t.target == target);

        public static int KillAll()
        {
            int n = running.Count;
            running.Clear();
            return n;
        }

        class TweenRunner : MonoBehaviour
        {
            void Update() => Tick();
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A control point of a path tween.</summary>
    public struct ControlPoint
    {
        public Vector3 a;
        public Vector3 b;
    }
}
