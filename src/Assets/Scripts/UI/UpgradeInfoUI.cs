/*
 * Shows an icon with a number beside it, plus a copy of the icon on imgFade. FadeIn fades the
 * group in while it rises. FadeOut pulses and fades the copy, hides the group at once and slides
 * it to the given position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeInfoUI : MonoBehaviour
{
    public struct IconTextPair
    {
        public Sprite sprite;
        public string str;

        public IconTextPair(Sprite sprite, string str)
        {
            this.sprite = sprite;
            this.str = str;
        }
    }

    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private RectTransform rect;
    [SerializeField] private Image imgIcon;
    [SerializeField] private Image imgFade;
    [SerializeField] private Text txtMass;

    public void Init(Sprite icon, int mass)
    {
        imgIcon.sprite = icon;

        txtMass.text = mass.ToString();

        imgFade.sprite = imgIcon.sprite;
    }

    public void Init(IconTextPair pair)
    {
        // The string must parse as an int, because int.Parse throws on any other text.
        Init(pair.sprite, int.Parse(pair.str));
    }

    public void FadeIn(Vector2 pos, float duration)
    {
        canvasGroup.alpha = 0;

        rect.anchoredPosition = pos;

        canvasGroup.DOFade(1, duration)
                   .SetLink(gameObject);
        // Example: a pos of (0, 0) and a duration of 0.5 end at (0, 100) half a second later.
        rect.DOAnchorPos(pos + new Vector2(0, 100), duration)
            .SetLink(gameObject);
    }

    public void FadeOut(Vector2 pos, float duration)
    {
        imgFade.rectTransform.localScale = Vector3.one;
        imgFade.color = new Color(imgFade.color.r, imgFade.color.g, imgFade.color.b, .5f);

        // The copy grows to scale 2 over 0.25 seconds and then shrinks back to 1 over another
        // 0.25. Over the same 0.5 seconds, its alpha drops from 0.5 to 0.
        imgFade.rectTransform
        .DOScale(2, .25f)
        .OnComplete(() => imgFade.rectTransform
                                 .DOScale(1, .25f)
                                 .SetLink(gameObject))
        .SetLink(gameObject);

        imgFade.DOFade(0, .5f)
               .SetLink(gameObject);

        canvasGroup.alpha = 0;

        rect.DOAnchorPos(pos, duration * 2)
            .SetLink(gameObject);
    }
}
