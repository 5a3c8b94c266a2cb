/*
 * Shows transition panels and a left arrow, exposes the next level button, and spawns the end
 * level menu under this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TransitionManager : MonoBehaviour
{
    public static TransitionManager Instance;

    [SerializeField] private GameObject transitionPanel;
    [SerializeField] private GameObject nextLevelTransitionPanel;
    [SerializeField] private GameObject endLevelMainMenuPrefab;
    [SerializeField] private Button nextLevelButton;
    [SerializeField] private GameObject arrowLeft;

    private void Awake()
    {
        Instance = this;
    }

    public void ActivateTransitionPanel(Action callback)
    {
        transitionPanel.SetActive(true);
        // The callback runs in the same call right after activation; null is skipped.
        callback?.Invoke();
    }

    public void InstantiateEndLevelMainMenu()
    {
        // Each call adds another copy as a child of this object.
        Instantiate(endLevelMainMenuPrefab, transform);
    }

    public void ActivateNextLevelTransitionPanel(Action callback)
    {
        nextLevelTransitionPanel.SetActive(true);
        callback?.Invoke();
    }

    public Button GetNextLevelButton()
    {
        return nextLevelButton;
    }

    public void ActivateArrowLeftLoop()
    {
        arrowLeft.SetActive(true);
    }
}
