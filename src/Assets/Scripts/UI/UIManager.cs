/*
 * Controls the game's screen panels, its two indicators and a full-screen fade, and exposes itself
 * through a static instance set in Awake. Awake gathers the six panels into one list and
 * initializes each of them. Each Show hides every other listed panel and shows the requested one.
 * Day and location transitions hide the day-complete panel, then fade to black and reset game
 * state while the screen is covered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before this object wakes.
    /// </summary>
    public static UIManager Instance;

    [SerializeField] private StartPanel startPanel;
    [SerializeField] private GameplayPanel gameplayPanel;
    [SerializeField] private UpgradePanel upgradePanel;
    [SerializeField] private GameOverPanel gameOverPanel;
    [SerializeField] private SceneLoadingPanel sceneLoadingPanel;
    [SerializeField] private DayCompletePanel dayCompletePanel;
    [SerializeField] private Joystick joystick;
    [SerializeField] private IndicatorUI fullIndicatorUI;
    [SerializeField] private IndicatorUI overloadIndicatorUI;
    [SerializeField] private Image _fade;

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++

    private List<UIPanel> allPanels;
    public UpgradePanel UpgradePanel { get { return upgradePanel; } }

    /// <summary>
    /// Only the start, gameplay, upgrade and game-over methods set this, so the loading and
    /// day-complete panels never replace it. It stays null until one of those four runs.
    /// </summary>
    private UIPanel lastOpenedPanel;

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++

    private void Awake()
    {
        Instance = this;

        InitAllPanels();
    }

    #region UIPanel
    private void Show(UIPanel uiPanel, bool force = false)
    {
        // Every other listed panel is hidden with the same force flag, even ones already hidden.
        allPanels.FindAll(x => x != uiPanel).ForEach(x => x.Hide(force));
        uiPanel.Show(force);
    }

    public void ShowStartPanel()
    {
        var force = false;

        lastOpenedPanel = startPanel;

        Show(startPanel, force);
    }

    public void ShowGameplayPanel()
    {
        lastOpenedPanel = gameplayPanel;

        Show(gameplayPanel);
    }

    public void ShowUpgradePanel()
    {
        lastOpenedPanel = upgradePanel;

        Show(upgradePanel);
    }

    public void ShowGameOverPanel()
    {
        lastOpenedPanel = gameOverPanel;

        Show(gameOverPanel);
    }

    public void ShowLastOpenedPanel()
    {
        Show(lastOpenedPanel);
    }

    public void ShowSceneLoadingPanel(bool force = false)
    {
        Show(sceneLoadingPanel, force);
    }

    public void ShowDayCompletePanel()
    {
        Show(dayCompletePanel);
    }

    public void InitSceneLoadingPanel(AsyncOperation asyncOperation, bool firstLoad)
    {
        sceneLoadingPanel.Init(asyncOperation, firstLoad);
    }

    private void InitSceneLoadingPanel(Action callback)
    {
        sceneLoadingPanel.Init(callback);
    }

    /// <summary>
    /// Called from Awake, so the list exists before any Show call can iterate it.
    /// </summary>
    private void InitAllPanels()
    {
        allPanels = new List<UIPanel>()
        {
            startPanel,
            gameplayPanel,
            upgradePanel,
            gameOverPanel,
            sceneLoadingPanel,
            dayCompletePanel
        };

        allPanels.ForEach(x => x.Init());
    }

    public void HideAllPanels(bool force = false)
    {
        allPanels.ForEach(x => x.Hide(force));
    }

    #endregion

    /// <summary>
    /// The indicator gets a closure that hides the indicator and the recorded panel, then runs the
    /// caller's callback, which may be null.
    /// </summary>
    public void ShowOverloadIndicator(Action callback)
    {
        overloadIndicatorUI.Show(() => 
            {
                overloadIndicatorUI.Hide();

                lastOpenedPanel.Hide();

                callback?.Invoke();
            });
    }

    public void HideOverloadIndicator()
    {
        overloadIndicatorUI.Hide();
    }

    /// <summary>
    /// Same closure pattern, but it moves on to the upgrade panel, which also becomes the recorded
    /// panel.
    /// </summary>
    public void ShowFullIndicator()
    {
        fullIndicatorUI.Show(() => 
            { 
                fullIndicatorUI.Hide();

                ShowUpgradePanel();
            });
    }

    public void HideFullIndicator()
    {
        fullIndicatorUI.Hide();
    }

    /// <summary>
    /// Tweens the image from transparent black to opaque over 0.5 s. The callback runs while the
    /// screen is fully covered. The cameras are reset and the fade-off coroutine starts with the
    /// given delay. SetLink ties the tween to this GameObject's lifetime.
    /// </summary>
    public void ShowFade(Action callback = null, float fadeOffDelay = 0f)
    {
        var fadeOutDuration = .5f;

        _fade.gameObject.SetActive(true);
        _fade.color = new Color(0f, 0f, 0f, 0f);
        _fade.DOFade(1f, fadeOutDuration)
             .OnComplete(() => 
              {
                  callback?.Invoke();
                  ShelterCamera.Instance.SetShelterCameraPos();
                  ShelterCamera.Instance.SetDefaultPos();
                  StartCoroutine(IEFadeOff(fadeOffDelay));
                  Fade.onFaded?.Invoke();
             })
             .SetLink(gameObject);
    }

    public void OnNextDay(Action callback)
    {
        AudioManager.Instance.PlaySound(SoundType.NextDay);

        dayCompletePanel.Hide(true);

        ShowFade(() =>
        {
            ComboController.Instance.OnNextDay();

            // Incremented before SetDay so that SetDay sees the new day index.
            ++GameController.Instance.currentDayIndex;

            GameController.Instance.SetDay();
            GameController.Instance.SetDangerLocation();

            GameController.Instance.Player.PlayerMovement.SetPos(new Vector3(0.0f, 30.0f, -120.0f));
            GameController.Instance.Player.PlayerMovement.LookAtBuilding();

            // The caller's code runs after the player is repositioned and before the day-start
            // handlers.
            callback?.Invoke();

            GameController.Instance.OnDayStart();

            ShelterRoomEnemy.Instance.OnDayStart();

            gameplayPanel.OnDayStart();
        });
    }

    /// <summary>
    /// Works like OnNextDay, but it keeps the day index, skips SetDay, and holds the black screen 1
    /// s before fading off.
    /// </summary>
    public void OnNextLocation()
    {
        AudioManager.Instance.PlaySound(SoundType.NextDay);

        dayCompletePanel.Hide(true);

        ShowFade(() =>
        {
            ComboController.Instance.OnNextDay();

            GameController.Instance.SetDangerLocation();

            GameController.Instance.Player.PlayerMovement.SetPos(new Vector3(0.0f, 30.0f, -120.0f));
            GameController.Instance.Player.PlayerMovement.LookAtBuilding();

            GameController.Instance.OnDayStart();

            ShelterRoomEnemy.Instance.OnDayStart();

            gameplayPanel.OnDayStart();
        }, 1.0f);
    }
}
