/*
 * Plays the failure animation when shown: the image resets to the first sprite and rises into
 * place. It then swaps to a larger second sprite, and finally the panel closes and reloads the
 * scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : UIPanel
{
    [SerializeField] private Image fail;

    public override void Show(bool force = false)
    {
        if (Active == true)
            return;

        base.Show(force);

        PlayFail();
    }

    private void ResetFail()
    {
        fail.rectTransform.sizeDelta = new Vector2(400f, 400f);
        fail.sprite = GameReferenceManager.gameOverSprites[0];
    }

    private void PlayFail()
    {
        ResetFail();

        var currentOffsetY = fail.rectTransform.offsetMax.y;
        var currentOffsetX = fail.rectTransform.offsetMax.x;
        // Drops the top edge to -1000 before sliding the anchor to (0, -200) over 0.6 s.
        fail.rectTransform.offsetMax = new Vector2(currentOffsetX, -1000f);
        fail.rectTransform.DOAnchorPos(new Vector2(0f, -200f), 0.6f).OnComplete(() =>
        {
            Utility.DelayTime(0.5f, () =>
            {
                fail.rectTransform.sizeDelta = new Vector2(500f, 500f);
                fail.sprite = GameReferenceManager.gameOverSprites[1];
            });

            // Both delays start when the slide ends: the sprite swap comes at 0.5 s and the reload
            // at 2 s, which is 2.6 s after Show.
            Utility.DelayTime(2f, () =>
            {
                OnClose?.Invoke();
                Game.Instance.LoadScene(true, false);
            });
        });
    }
}
