/*
 * Replaces the gameplay HUD while shown and builds a stacked list of info rows from a
 * sprite-to-count dictionary. Show hides the gameplay panel, and Hide shows it again and destroys
 * every row that CreateUpgradeInfo cloned. Each row is a copy of a serialized template placed
 * under the template's parent. A coroutine then waits one frame, activates each row and fades it
 * in 100 units lower per index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradePanel : UIPanel
{
    [SerializeField] private RectTransform rectTopPanel;
    [SerializeField] private RectTransform rectBottomPanel;
    [SerializeField] private UpgradeInfoUI upgradeInfoUI;
    [SerializeField] private UpgradeElementUI upgradeElementUI;
    public UpgradeElementUI UpgradeElementUI => upgradeElementUI;

    private bool showingInfo = false;

    /// <summary>
    /// Holds only the clones, never the template, so Hide can destroy everything in it without
    /// removing the prototype used for later rows.
    /// </summary>
    private List<UpgradeInfoUI> infoUIList;

    public override void Init()
    {
        infoUIList = new List<UpgradeInfoUI>();
    }

    public override void Show(bool force = false)
    {
        base.Show(force);

        GameplayPanel gameplayPanel = UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY) as GameplayPanel;
        gameplayPanel.Hide();
    }

    public override void Hide(bool force = false, bool setActive = false)
    {
        base.Hide(force, setActive);

        GameplayPanel gameplayPanel = UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY) as GameplayPanel;
        gameplayPanel.Show();

        foreach (UpgradeInfoUI info in infoUIList)
        {
            Destroy(info.gameObject);
        }
        infoUIList.Clear();
    }

    /// <summary>
    /// Parameterless overload so plain callers, such as the zone's trigger exit, reach the override
    /// with both flags false.
    /// </summary>
    public void Hide()
    {
        Hide(false, false);
    }

    public void CreateUpgradeInfo(Dictionary<Sprite, int> info)
    {
        infoUIList = new List<UpgradeInfoUI>();

        foreach (KeyValuePair<Sprite, int> pair in info)
        {
            // Sharing the template's parent puts each clone in the same container as the template.
            UpgradeInfoUI infoUI = Instantiate(upgradeInfoUI, upgradeInfoUI.transform.parent);
            infoUI.Init(pair.Key, pair.Value);
            infoUIList.Add(infoUI);
        }

        StartCoroutine(IE_UpdateInfo());
    }

    /// <summary>
    /// Starts one frame after cloning. Row i fades toward (0, -100 * i), so the third row (i = 2)
    /// ends at (0, -200).
    /// </summary>
    IEnumerator IE_UpdateInfo()
    {
        yield return null;

        for (int i = 0; i < infoUIList.Count; i++)
        {
            infoUIList[i].gameObject.SetActive(true);
            infoUIList[i].FadeIn(new Vector2(0, -100 * i), .5f);
        }
    }
}
