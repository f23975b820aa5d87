// Stands in for DOTween's shortcut extensions (DG.Tweening): the DO... calls the game makes on
// transforms, sprite renderers, images and texts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOKill below returns nothing and has no complete option, unlike DOTween, whose DOKill
    /// returns the number of tweens it killed.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float t) { return a + (b - a) * t; }
        static Color L(Color a, Color b, float t) { return new Color(L(a.r, b.r, t), L(a.g, b.g, t), L(a.b, b.b, t), L(a.a, b.a, t)); }
        static Vector3 L(Vector3 a, Vector3 b, float t) { return new Vector3(L(a.x, b.x, t), L(a.y, b.y, t), L(a.z, b.z, t)); }
        static Color A(Color c, float a) { c.a = a; return c; }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float a0 = target.color.a; return t => target.color = A(target.color, L(a0, endValue, t)); });
        }

        // Images and texts.
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float a0 = target.color.a; return t => target.color = A(target.color, L(a0, endValue, t)); });
        }

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tween(target, duration, () => { Color c0 = target.color; return t => target.color = L(c0, endValue, t); });
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float f0 = target.fillAmount; return t => target.fillAmount = L(f0, endValue, t); });
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Vector3 p0 = target.position; return t => target.position = L(p0, endValue, t); });
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float x0 = target.localPosition.x; return t => { Vector3 p = target.localPosition; p.x = L(x0, endValue, t); target.localPosition = p; }; });
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float y0 = target.localPosition.y; return t => { Vector3 p = target.localPosition; p.y = L(y0, endValue, t); target.localPosition = p; }; });
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Quaternion q0 = target.rotation, q1 = Quaternion.Euler(endValue.x, endValue.y, endValue.z); return t => target.rotation = Quaternion.Lerp(q0, q1, t); });
        }

        // The scale swings around its start by punch, vibrato times, dying out to the start.
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is ignored here, unlike DOTween, where it sets how far the scale swings
            // back past its start.
            return new Tween(target, duration, () => { Vector3 s0 = target.localScale; return t => target.localScale = L(s0, s0 + punch, System.MathF.Sin(t * System.MathF.PI * vibrato) * (1f - t)); });
        }

        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }
    }
}
