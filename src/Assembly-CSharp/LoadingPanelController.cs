/*
 * Hides its assigned loading panel object on request.
 */
using UnityEngine;

public class LoadingPanelController : MonoBehaviour
{
    [SerializeField] private GameObject loadingPanel;

    public void HideLoadingPanel()
    {
        loadingPanel.SetActive(false);
    }
}
