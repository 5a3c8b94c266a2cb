// Stand-in for DOTween's shortcut extensions (DG.Tweening), written for this project (plays DOTween's part on .NET).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener V3(object o, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Make(o, get, set, end, duration, Vector3.LerpUnclamped);

        static Tweener F(object o, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Make(o, get, set, end, duration, DOTween.Lerp);

        static Tweener Q(Transform tr, bool local, Quaternion end, float duration) =>
            DOTween.Make(tr, () => local ? tr.localRotation : tr.rotation,
                q => { if (local) tr.localRotation = q; else tr.rotation = q; }, end, duration, Quaternion.LerpUnclamped);

        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration) =>
            V3(tr, () => tr.position, v => tr.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform tr, float endValue, float duration) =>
            F(tr, () => tr.position.y, y => tr.position = new Vector3(tr.position.x, y, tr.position.z), endValue, duration);

        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration) =>
            V3(tr, () => tr.localPosition, v => tr.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration) =>
            F(tr, () => tr.localPosition.y, y => tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z), endValue, duration);

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) =>
            V3(tr, () => tr.localScale, v => tr.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform tr, float endValue, float duration) =>
            tr.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration) =>
            Q(tr, false, Quaternion.Euler(endValue), duration);

        public static Tweener DORotateQuaternion(this Transform tr, Quaternion endValue, float duration) =>
            Q(tr, false, endValue, duration);

        public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Q(tr, true, Quaternion.Euler(endValue), duration);

        public static Tweener DOPunchRotation(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Quaternion start = default;
            // Here vibrato alone sets the number of sine half-waves over the whole tween, and
            // elasticity, unclamped, scales only the backward swings; DOTween derives its
            // vibration count from vibrato times duration, at least two, and clamps elasticity to
            // 0 through 1.
            int n = Math.Max(vibrato, 1);
            return DOTween.Add(new Tweener
            {
                target = tr, dur = duration, ease = Ease.Linear,
                capture = () => start = tr.localRotation,
                apply = e =>
                {
                    float s = (float)Math.Sin(Math.PI * n * e);
                    tr.localRotation = e >= 1 ? start : start * Quaternion.Euler(punch * ((s < 0 ? s * elasticity : s) * (1 - e)));
                }
            });
        }

        public static Tweener DOAnchorPos(this RectTransform r, Vector2 endValue, float duration) =>
            DOTween.Make(r, () => r.anchoredPosition, v => r.anchoredPosition = v, endValue, duration, Vector2.LerpUnclamped);

        public static Tweener DOAnchorPosX(this RectTransform r, float endValue, float duration) =>
            F(r, () => r.anchoredPosition.x, x => r.anchoredPosition = new Vector2(x, r.anchoredPosition.y), endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration) =>
            F(r, () => r.anchoredPosition.y, y => r.anchoredPosition = new Vector2(r.anchoredPosition.x, y), endValue, duration);

        public static Tweener DOFade(this CanvasGroup cg, float endValue, float duration) =>
            F(cg, () => cg.alpha, a => cg.alpha = a, endValue, duration);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            F(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue, duration);
    }
}
