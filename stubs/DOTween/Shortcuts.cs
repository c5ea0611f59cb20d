// Replacement for DOTween, written here from the game's calls: the shortcut tweens on engine objects.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Each shortcut reads its start value when it starts running (after its delay).</summary>
    public static class ShortcutExtensions
    {
        static Tweener Run(Object target, float duration, System.Func<System.Action<float>> begin) => new Tweener(target, duration, begin);

        static float L(float a, float b, float t) => Tween.Lerp(a, b, t);

        static Vector3 L(Vector3 a, Vector3 b, float t) => a * (1f - t) + b * t;

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Run(g, duration, () =>
        {
            float a = g.color.a;
            return t => { Color c = g.color; c.a = L(a, endValue, t); g.color = c; };
        });

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => Run(g, duration, () =>
        {
            float a = g.alpha;
            return t => g.alpha = L(a, endValue, t);
        });

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => Run(g, duration, () =>
        {
            Color a = g.color, b = endValue;
            return t => g.color = new Color(L(a.r, b.r, t), L(a.g, b.g, t), L(a.b, b.b, t), L(a.a, b.a, t));
        });

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) => Run(image, duration, () =>
        {
            float a = image.fillAmount;
            return t => image.fillAmount = L(a, endValue, t);
        });

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) => Run(tr, duration, () =>
        {
            Vector3 a = tr.localScale;
            return t => tr.localScale = L(a, endValue, t);
        });

        /// <summary>numJumps parabolic arcs rising jumpPower above the straight line to endValue.</summary>
        public static Tweener DOJump(this Transform tr, Vector3 endValue, float jumpPower, int numJumps, float duration) => Run(tr, duration, () =>
        {
            // This stub builds the jump as one Tweener, whereas DOTween's DOJump returns a
            // Sequence.
            Vector3 a = tr.position;
            return t =>
            {
                float f = t * numJumps;
                f -= Mathf.FloorToInt(f);
                tr.position = L(a, endValue, t) + Vector3.up * (4f * jumpPower * f * (1f - f));
            };
        });

        /// <summary>Turns each angle the short way round to the euler target.</summary>
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration) => Run(tr, duration, () =>
        {
            Vector3 a = tr.rotation.eulerAngles;
            Vector3 d = new Vector3(Turn(a.x, endValue.x), Turn(a.y, endValue.y), Turn(a.z, endValue.z));
            return t => tr.rotation = Quaternion.Euler(t == 1f ? endValue : a + d * t);
        });

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        /// <summary>Swings around the start scale, dying out, and ends exactly where it began.</summary>
        public static Tweener DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) => Run(tr, duration, () =>
        {
            Vector3 a = tr.localScale;
            return t => { float s = Mathf.Sin(t * Mathf.PI * vibrato); tr.localScale = a + punch * ((s < 0f ? s * elasticity : s) * (1f - t)); };
        });

        /// <summary>Random offsets up to strength, dying out, and ends exactly where it began.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform rt, float duration, Vector2 strength, int vibrato = 10, float randomness = 90f) => Run(rt, duration, () =>
        {
            // vibrato and randomness are ignored in this stub, so each frame draws a fresh random
            // offset. In DOTween they set how many shakes happen and how random their directions
            // are.
            Vector2 a = rt.anchoredPosition;
            return t =>
            {
                float k = 1f - t;
                rt.anchoredPosition = a + new Vector2(strength.x * Random.Range(-k, k), strength.y * Random.Range(-k, k));
            };
        });

        public static Tweener DOAnchorPosY(this RectTransform rt, float endValue, float duration) => Run(rt, duration, () =>
        {
            float a = rt.anchoredPosition.y;
            return t => { Vector2 p = rt.anchoredPosition; p.y = L(a, endValue, t); rt.anchoredPosition = p; };
        });
    }
}
