/*
 * A coroutine that writes GameManager's money into the text once, waits one second, then asks
 * UIManager to show the fade.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class EndPanel : UIPanel
{
    [SerializeField] private TextMeshProUGUI dollarsText;

    public IEnumerator StartCollectDollars()
    {
        dollarsText.text = GameManager.Instance.Money.ToString();

        yield return new WaitForSeconds(1f);

        UIManager.Instance.ShowFade();
    }
}
