// Stands in for DOTween's Tween (DG.Tweening): one value interpolated over the frames by DOTween's
// hidden driver; start values are read when it first runs, as DOTween does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Restart and Yoyo exist here; DOTween also has Incremental, which adds each loop's
    /// change onto the last.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, OutQuad, InOutSine, InOutCubic, OutCubic, OutExpo }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();

        public TweenCallback onComplete;
        internal object target;
        internal bool playing = true, autoKill = true;
        float duration, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        Func<Action<float>> startup;
        Action<float> apply;

        internal Tween(object tmpTarget, float tmpDuration, Func<Action<float>> tmpStartup)
        {
            target = tmpTarget;
            duration = tmpDuration;
            startup = tmpStartup;
            DOTween.Driver();
            all.Add(this);
        }

        public Tween SetEase(Ease tmpEase) { ease = tmpEase; return this; }
        /// <summary>
        /// Here loops can change while a tween runs, unlike DOTween, where SetLoops has no effect
        /// on a tween that has already started.
        /// </summary>
        public Tween SetLoops(int tmpLoops, LoopType tmpLoopType) { loops = tmpLoops; loopType = tmpLoopType; return this; }
        public Tween OnComplete(TweenCallback tmpAction) { onComplete = tmpAction; return this; }
        public bool IsPlaying() { return playing && all.Contains(this); }

        internal void Restart()
        {
            apply?.Invoke(0f);
            elapsed = 0f;
            playing = true;
        }

        internal void Kill() { all.Remove(this); }

        // Advances by dt; returns when done (the driver then removes it if autoKill).
        internal void Step(float dt)
        {
            if (apply == null) apply = startup();
            elapsed += dt;
            bool tmpDone = duration <= 0f || (loops >= 0 && elapsed >= duration * loops);
            int tmpLoop = duration <= 0f ? 0 : tmpDone ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
            float t = tmpDone ? 1f : (elapsed - tmpLoop * duration) / duration;
            if (loopType == LoopType.Yoyo && tmpLoop % 2 == 1) t = 1f - t;
            apply(Eased(t));
            if (!tmpDone) return;
            playing = false;
            if (autoKill) Kill();
            onComplete?.Invoke();
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
                case Ease.OutCubic: return 1f - MathF.Pow(1f - t, 3f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                default: return t * (2f - t);
            }
        }
    }
}
