/*
 * Fades the indicator in and holds it at local y 0 for about 1 s. It then slides up to 800 in 0.2
 * s, hides, and runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FullIndicatorUI : IndicatorUI
{
    public override void Show(Action callback)
    {
        base.Show();

        rectTransform.DOLocalMoveY(0f, 0f);

        rectTransform.DOLocalMoveY(0, 0.2f).OnComplete(() =>
        {
            Utility.DelayTime(0.8f, () =>
            {
                rectTransform.DOLocalMoveY(800f, 0.2f).OnComplete(() =>
                {
                    Hide();
                    callback?.Invoke();
                });
            });
        });
    }
}
