/*
 * Fades a panel's CanvasGroup in or out over 0.25 seconds. Showing activates the GameObject before
 * the fade, and hiding sets its active state after the fade. Passing force skips the fade.
 */
using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public abstract class UIPanel : MonoBehaviour
{
    [SerializeField] protected CanvasGroup canvasGroup;

    public bool Active => gameObject.activeSelf;

    public Action OnClose;

    public virtual void Show(bool force = false)
    {
        if (Active)
        {
            // Kills any fade still running on this group, such as a fade-out whose completion
            // would otherwise deactivate the panel after it was shown again.
            DOTween.Kill(canvasGroup);
        }

        gameObject.SetActive(true);

        if (!force)
        {
            canvasGroup.alpha = 0;

            canvasGroup
                .DOFade(1, .25f)
                .SetLink(gameObject);
        }
    }

    public virtual void Hide(bool force = false, bool setActive = false)
    {
        if (!force)
        {
            canvasGroup
                .DOFade(0, .25f)
                .OnComplete(() =>
                {
                    gameObject.SetActive(setActive);
                })
                .SetLink(gameObject);
        }
        else
        {
            gameObject.SetActive(setActive);
        }
    }

    public virtual void Init()
    {

    }
}
