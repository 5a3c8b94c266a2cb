/*
 * Each test loads the first scene, calls one UIManager, panel or camera entry point, then advances
 * host time and asserts on which named objects are active, panel alpha, sprites and texts. Several
 * flows end by reloading the scene, seen as UIManager.Instance becoming a new object, so a test
 * keeps the first instance and compares by reference. The tutorial and FPS test builds a small
 * scene of its own instead. Counters hooked to callbacks and signals show how many times each flow
 * finished.
 */
using System;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Screens (UIManager and its panels) and the camera, run from their start on the first scene.
public class ScreensAndCameraTests
{
    /// <summary>
    /// Every top-level panel name, so Array.FindAll(Panels, On) lists exactly which of them are
    /// active, in this order.
    /// </summary>
    static readonly string[] Panels = { "StartPanel", "GameplayPanel", "UpgradePanel", "GameOverPanel", "SceneLoadingPanel", "DayCompletePanel" };

    /// <summary>
    /// True when an object of that name is found; the assertions read false as the object being
    /// hidden or gone.
    /// </summary>
    static bool On(string name) => GameObject.Find(name) != null;

    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void ShowingAPanelLeavesOnlyThatPanelActiveAndVisible()
    {
        TestScene.LoadFirst();
        // Switching from the upgrade panel to the day-complete panel must leave no other listed
        // panel active, with the new one fully faded in after a second.
        UIManager.Instance.ShowUpgradePanel();
        EngineHost.Run(0.5f);

        UIManager.Instance.ShowDayCompletePanel();
        EngineHost.Run(1f);

        Assert.Equal(new[] { "DayCompletePanel" }, Array.FindAll(Panels, On));
        Assert.Equal(1f, Get<CanvasGroup>("DayCompletePanel").alpha);
    }

    [Fact]
    public void NextDayFadesAdvancesTheDayAndStartsIt()
    {
        TestScene.LoadFirst();
        int callbacks = 0;

        // The fade shows by 0.3 s and is gone by 1.8 s; by then the callback has run once and day
        // 2 is set up, with its danger and enemy objects on.
        UIManager.Instance.OnNextDay(() => callbacks++);
        EngineHost.Run(0.3f);
        Assert.True(On("Fade"));
        EngineHost.Run(1.5f);

        Assert.Equal(1, callbacks);
        Assert.Equal(2, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.True(On("Danger1"));
        Assert.False(On("Danger0"));
        Assert.False(On("Fade"));
        Assert.True(On("Enemy"));
        // currentDayIndex counts from zero, so the saved day 2 reads as index 1.
        Assert.Equal(1, GameController.Instance.currentDayIndex);
    }

    [Fact]
    public void DayCompleteShowsTheNextDayButtonThenTheDayPanelReloads()
    {
        TestScene.LoadFirst();
        UIManager.Instance.HideAllPanels(true);
        UIManager.Instance.ShowGameplayPanel();
        EngineHost.Run(0.5f);
        Assert.Equal("NextStage", Get<Image>("NextStage").sprite.name);

        // A completed day shows the next-day trigger and moves the step marker from Step1 to Step2
        // within 0.8 s.
        Signals.Get<DayCompleteSignal>().Dispatch();
        EngineHost.Run(0.8f);
        Assert.True(On("NextDayTrigger"));
        Assert.False(On("Step1"));
        Assert.True(On("Step2"));

        // The first instance is kept so the reload can be seen: the UIManager is still the same
        // 0.4 s after the second day-complete signal and has been replaced by 0.6 s.
        var first = UIManager.Instance;
        UIManager.Instance.ShowDayCompletePanel();
        Assert.Contains("DAY</size> 1", Get<TextMeshProUGUI>("DayText").text);
        Signals.Get<DayCompleteSignal>().Dispatch();
        EngineHost.Run(0.4f);
        Assert.Same(first, UIManager.Instance);
        EngineHost.Run(0.2f);
        Assert.NotSame(first, UIManager.Instance);
    }

    [Fact]
    public void NextDayButtonRunsTheLevelsDayComplete()
    {
        TestScene.LoadFirst();
        UIManager.Instance.HideAllPanels(true);
        UIManager.Instance.ShowGameplayPanel();
        EngineHost.Run(0.5f);
        int pressed = 0;
        Signals.Get<NextDayButtonPressSignal>().AddListener(() => pressed++);

        ((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).OnNextButton();
        // The signal arrives after the button press, so the result is the pressed flow: one press
        // event, only the gameplay panel active, the trigger hidden and the alarm switch shown.
        Signals.Get<DayCompleteSignal>().Dispatch();
        EngineHost.Run(1f);

        Assert.Equal(1, pressed);
        Assert.Equal(new[] { "GameplayPanel" }, Array.FindAll(Panels, On));
        Assert.False(On("NextDayTrigger"));
        Assert.True(On("AlarmUISwitch"));
    }

    [Fact]
    public void GameOverPlaysBothFailSpritesThenReloads()
    {
        TestScene.LoadFirst();
        var first = UIManager.Instance;

        // The fail image shows Fail0 at 0.7 s and Fail1 at 1.3 s; the scene reloads only after
        // both, by 2.9 s.
        UIManager.Instance.ShowGameOverPanel();
        EngineHost.Run(0.7f);
        Assert.Equal("Fail0", Get<Image>("Fail").sprite.name);
        EngineHost.Run(0.6f);
        Assert.Equal("Fail1", Get<Image>("Fail").sprite.name);
        Assert.Same(first, UIManager.Instance);
        EngineHost.Run(1.6f);

        Assert.NotSame(first, UIManager.Instance);
    }

    [Fact]
    public void FullIndicatorFadesInThenOpensTheUpgradePanel()
    {
        TestScene.LoadFirst();

        // Faded in by 0.5 s; by 2 s the indicator is gone and the upgrade panel has taken the
        // gameplay panel's place.
        UIManager.Instance.ShowFullIndicator();
        EngineHost.Run(0.5f);
        Assert.Equal(1f, Get<CanvasGroup>("FullIndicator").alpha);
        EngineHost.Run(1.5f);

        Assert.False(On("FullIndicator"));
        Assert.True(On("UpgradePanel"));
        Assert.False(On("GameplayPanel"));
    }

    [Fact]
    public void OverloadTimerCountsTenSecondsDownThenHidesTheScreen()
    {
        TestScene.LoadFirst();
        int started = 0, ended = 0;
        CrewshipManager.Instance.OnOverloadTimerStart.AddListener(() => started++);
        UIManager.Instance.ShowGameplayPanel();

        // The timer starts at 0:10 and reads 0:05 five seconds later; at 11 s it shows 0:00, the
        // start event and the end callback have each run once, and the indicator and gameplay
        // panel are hidden.
        UIManager.Instance.ShowOverloadIndicator(() => ended++);
        EngineHost.Run(0.5f);
        Assert.Equal("0:10", Get<TextMeshProUGUI>("Timer").text);
        EngineHost.Run(5f);
        Assert.Equal("0:05", Get<TextMeshProUGUI>("Timer").text);
        Assert.Equal(0, ended);
        EngineHost.Run(5.5f);

        Assert.Equal("0:00", Get<TextMeshProUGUI>("Timer").text);
        Assert.Equal((1, 1), (started, ended));
        Assert.False(On("OverloadIndicator"));
        Assert.False(On("GameplayPanel"));

        // A second countdown is reset at 2 s: ten seconds later the text reads 0:00 yet the end
        // callback has not run again, so ended stays 1.
        UIManager.Instance.ShowOverloadIndicator(() => ended++);
        EngineHost.Run(2f);
        Get<OverloadIndicatorUI>("OverloadIndicator").Reset();
        EngineHost.Run(10f);
        Assert.Equal("0:00", Get<TextMeshProUGUI>("Timer").text);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void ProgressionShowsAgainAfterItHid()
    {
        TestScene.LoadFirst();
        var progression = Get<ProgressionUI>("ProgressionUI");
        int shown = 0;
        // Show is called again once the first show has had a second to run; 0.35 s later only one
        // callback has run and the view is at full scale and alpha.
        progression.Show(() => shown++);
        EngineHost.Run(1f);
        progression.Show(() => shown++);
        EngineHost.Run(0.35f);

        Assert.Equal(1, shown);
        Assert.Equal(Vector3.one, progression.transform.localScale);
        Assert.Equal(1f, Get<CanvasGroup>("ProgressionCg").alpha);
    }

    /// <summary>
    /// Each load type has its own length and splash: an app start takes 11 s and shows FirstLoad, a
    /// location load 7 s with LocationLoad, and a day change 9 s with the Day2 splash.
    /// </summary>
    [Theory]
    [InlineData(SceneLoadingType.AppStart, "FirstLoad", 11f)]
    [InlineData(SceneLoadingType.LocationLoad, "LocationLoad", 7f)]
    [InlineData(SceneLoadingType.DayChange, "Day2", 9f)]
    public void LoadingPanelFillsItsBarPerLoadTypeThenHides(SceneLoadingType type, string splash, float seconds)
    {
        TestScene.LoadFirst();
        SceneManagement.Instance.LoadType = type;
        var fill = Get<Image>("LoadingFill");

        UIManager.Instance.ShowSceneLoadingPanel();
        // A real additive load of the location scene feeds the panel, whose bar must be
        // part-filled at 1 s with an Initializing text.
        UIManager.Instance.InitSceneLoadingPanel(SceneManager.LoadSceneAsync(FirstScene.LocationName, LoadSceneMode.Additive), false);
        EngineHost.Run(1f);
        Assert.Equal(1f, Get<CanvasGroup>("SceneLoadingPanel").alpha);
        Assert.InRange(fill.fillAmount, 0.1f, 0.5f);
        Assert.StartsWith("Initializing ", Get<TextMeshProUGUI>("LoadingText").text);
        // Running on to the type's full length fills the bar to 1 and hides the panel.
        EngineHost.Run(seconds - 1f);

        Assert.Equal(1f, fill.fillAmount);
        Assert.Equal(splash, Get<Image>("Splash").sprite.name);
        Assert.False(On("SceneLoadingPanel"));
    }

    [Fact]
    public void ProgressBarCountsToTheFillAndTheButtonShrinksWhilePressed()
    {
        TestScene.LoadFirst();
        var bar = ((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).ProgressBarUI;
        var button = Get<ButtonSelectAnim>("NextDay");

        // Filling to 0.6 while the button is held: after 1.1 s the text reads 60%, the fill
        // matches to three decimals and the button has shrunk from 100 to 95 square.
        bar.UpdateFill(0.6f);
        button.Press();
        EngineHost.Run(1.1f);
        Assert.Equal("60%", Get<TextMeshProUGUI>("BarText").text);
        Assert.Equal(0.6f, Get<Image>("Fill").fillAmount, 3);
        Assert.Equal(new Vector2(95, 95), ((RectTransform)button.transform).sizeDelta);

        // Releasing grows the button back to 100 within half a second.
        button.Realese();
        EngineHost.Run(0.5f);
        Assert.Equal(new Vector2(100, 100), ((RectTransform)button.transform).sizeDelta);
    }

    [Fact]
    public void TutorPointWalksTheTutorPointsAndFpsShowsTheRate()
    {
        // Builds its own scene instead of the first one, with tutor point A at the origin and B
        // three units up.
        TestScene.Reset();
        TestScene.Build(() =>
        {
            FirstScene.Go("A").tag = "TutorPoint";
            var b = FirstScene.Go("B");
            b.tag = "TutorPoint";
            b.transform.position = new Vector3(0, 3, 0);
            // The point gets a RectTransform; with a one-second move it reaches B by 0.98 s and is
            // back at A by 1.98 s.
            FirstScene.Add<TutorialControl>(FirstScene.Go("Tutor"), "point", FirstScene.Go("Point", null, typeof(RectTransform)), "pointMoveDuration", 1f, "scaleY", 1f, "scale", 1f);
            FirstScene.Add<FPS>(FirstScene.Go("FPS"), "line", FirstScene.Add<Text>("Line", null));
        });
        var point = GameObject.Find("Point").transform;

        EngineHost.Run(0.98f);
        Assert.InRange(Vector3.Distance(new Vector3(0, 3, 0), point.position), 0f, 0.01f);
        EngineHost.Run(1f);
        Assert.InRange(point.position.magnitude, 0f, 0.01f);
        // The FPS line must parse to 60 or 61 after two seconds of host frames.
        Assert.InRange(int.Parse(Get<Text>("Line").text), 60, 61);
    }

    [Fact]
    public void CameraTakesOffsetsFollowsAndTweensToTheBordersWithFog()
    {
        TestScene.LoadFirst();
        var camera = GameCamera.Instance;
        // Fixed offsets make the results easy to check: the vehicle offset puts the camera at (1,
        // 2, 3) with a yaw of 20°.
        FirstScene.Set(camera, "_vehicleOffsetPos", new Vector3(1, 2, 3), "_vehicleOffsetRot", new Vector3(10, 20, 0),
            "_borderOffsetPos", new Vector3(0, 50, 0), "_borderOffsetRot", new Vector3(90, 0, 0));
        camera.SetVehicleOffset();
        Assert.Equal(new Vector3(1, 2, 3), camera.transform.position);
        Assert.Equal(20f, camera.GetLocalEularYAngle(), 3);

        var follow = FirstScene.Go("Follow").transform;
        follow.position = new Vector3(5, 0, 0);
        follow.eulerAngles = new Vector3(0, 270, 0);
        camera.SetFollowTransform(follow);
        EngineHost.Step();
        Assert.Equal(follow.position, camera.transform.position);
        // The target's yaw of 270° reads back as −90°, so GetLocalEularYAngle returns a signed
        // angle.
        Assert.Equal(-90f, camera.GetLocalEularYAngle(), 3);

        // Following is cleared before the border animation starts.
        camera.SetFollowTransform(null);
        int prepared = 0, updates = 0, looked = 0;
        camera.PrepareForBorderAnimation(follow, () => prepared++);
        // By 0.9 s the prepare callback has run once, the camera sits at the border offset (0, 50,
        // 0) and the fog ends at 0.01.
        EngineHost.Run(0.9f);
        Assert.Equal((1, new Vector3(0, 50, 0)), (prepared, camera.transform.position));
        Assert.Equal(0.01f, RenderSettings.fogEndDistance, 3);

        camera.LookAtBorders(() => updates++, () => looked++);
        // Looking at the borders opens the fog out to 60 within 0.6 s, calling the update callback
        // more than once and the done callback once.
        EngineHost.Run(0.6f);
        Assert.Equal(60f, RenderSettings.fogEndDistance, 3);
        Assert.Equal(1, looked);
        Assert.True(updates > 1);
    }
}
