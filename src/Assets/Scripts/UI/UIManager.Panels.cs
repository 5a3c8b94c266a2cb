/*
 * Maps a panel type to the panel field that serves it, and fades _fade out after a delay before
 * hiding it.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public enum UIPanelType
{
    GAMEPLAY,
    UPGRADE,
    END,
    EXCEPT
}

public partial class UIManager
{
    [SerializeField] private EndPanel endPanel;
    [SerializeField] private UIPanel exceptPanel;

    public UIPanel GetPanelOfType(UIPanelType type)
    {
        switch (type)
        {
            case UIPanelType.GAMEPLAY:
                return gameplayPanel;
            case UIPanelType.UPGRADE:
                return upgradePanel;
            case UIPanelType.END:
                return endPanel;
            // EXCEPT, and any value outside the enum such as a cast integer, falls back to
            // exceptPanel.
            default:
                return exceptPanel;
        }
    }

    private IEnumerator IEFadeOff(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Alpha goes to zero over half a second and only then is the fade object disabled; SetLink
        // kills the tween if this object is destroyed first.
        _fade.DOFade(0f, .5f)
             .OnComplete(() => _fade.gameObject.SetActive(false))
             .SetLink(gameObject);
    }
}
