// Stand-in for DOTween (DG.Tweening): DOVirtual.DelayedCall, run over the frames by a hidden runner object.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This class has no public members, so a delayed call cannot be killed or paused as a DOTween
    /// Tween can; every call runs once its delay has passed.
    /// </summary>
    public class Tween
    {
        internal float delay;
        internal float elapsed;
        internal bool ignoreTimeScale;
        internal TweenCallback callback;
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var tween = new Tween { delay = delay, callback = callback, ignoreTimeScale = ignoreTimeScale };
            DOTweenComponent.Instance.Add(tween);
            return tween;
        }
    }
}

namespace DG.Tweening.Core
{
    // The hidden object that steps the running tweens each frame (kept across scene loads).
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenComponent>();
                }
                return instance;
            }
        }

        internal void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.elapsed < tween.delay)
                {
                    continue;
                }
                tweens.Remove(tween);
                try
                {
                    if (tween.callback != null)
                    {
                        tween.callback();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e.Message + ")");
                    Debug.LogException(e);
                }
            }
        }
    }
}
