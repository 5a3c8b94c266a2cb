using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Supyrb;
using Xunit;
using static FirstScene;

public class LocationsAndGroundTests
{
    static bool On(string name) => GameObject.Find(name) != null;

    // The first scene loads its location, raises the saved day, sets the day up; the magnet's junk completes it once.
    [Fact]
    public void FirstLoadRaisesTheDayAndCollectedJunkCompletesItOnce()
    {
        TestScene.LoadFirst();
        var stage1 = MenuLocation.Instance.GetLocationSettings().GetEnvironmnentData("stage1");
        // Set before the first run so the Ground renderer takes this material on day setup, which
        // the check on its name relies on.
        EngineHost.Set(stage1, "_groundMaterialUnderConstruction", new Material { name = "UC" });
        EngineHost.Run(0.3f);

        Assert.Equal(1, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.True(On("Day1") && !On("Day2") && !On("LoadingPanel"));
        Assert.Equal("UC", GameObject.Find("Ground").GetComponent<MeshRenderer>().material.name);

        int completes = 0;
        // Subscribed after loading so only completions caused by the collected junk are counted;
        // exactly one is expected.
        LevelProgress.onProgressComplete += () => completes++;
        var magnet = FirstScene.Crane.MagnetTrigger;
        magnet.MagnetOn();
        // Out of order on purpose: the level must stay incomplete until the last of the three
        // cubes, whatever the order.
        foreach (var cube in new[] { Cubes[0], Cubes[2], Cubes[1] })
        {
            Assert.False(LevelProgress.IsComplete);
            cube.transform.position = magnet.transform.position;
            EngineHost.Run(0.1f);
        }

        Assert.Equal(100, LevelProgress.ProgressPrecent);
        Assert.Equal(1, completes);
    }

    // A day within the active stage stands built, with its decors on.
    [Fact]
    public void ADayWithinTheActiveStageIsBuilt()
    {
        TestScene.LoadFirst();
        // With stage2 active the saved day must still be 1 and the location settings must come on.
        EngineHost.Set(MenuLocation.Instance.config, "activeStage", "stage2");
        EngineHost.Run(0.3f);

        Assert.Equal(1, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.True(LevelController.Instance.LocationSettings.enabled);
    }

    // The magnet (emptied first) takes the given junk.
    static void Collect(params CollactableCube[] junk)
    {
        // Emptying first keeps earlier junk from taking the slots the given junk needs.
        FirstScene.Crane.MagnetTrigger.DropAllCollected();
        FirstScene.Crane.MagnetTrigger.MagnetOn();
        TestScene.IntoMagnet(junk);
    }

    static CollactableCube Junk(string name) => GameObject.Find(name).GetComponent<CollactableCube>();

    // A fresh start of the program with one saved value.
    static void StartWith(string key, int value)
    {
        // Reset comes before the saved value and loading comes after it, so the start reads only
        // this value.
        TestScene.Reset();
        PlayerPrefs.SetInt(key, value);
        FirstScene.Load();
        EngineHost.Run(0.3f);
    }

    // After the day-complete scenario the next-day button starts the next day: the saved day goes up by one,
    // that day's objects come on, its junk completes it and the button comes back.
    [Fact]
    public void TheNextDayButtonStartsTheNextDayUntilDayThree()
    {
        TestScene.LoadFirst();
        var panel = (GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY);
        EngineHost.Run(0.3f);
        // All first-scene cubes complete day 1, so the loop starts at day 2.
        Collect(Cubes.ToArray());
        for (int day = 2; day <= 3; day++)
        {
            // Completion shows the next-day trigger only after a delay; 0.8 s covers it.
            EngineHost.Run(0.8f);
            Assert.True(On("NextDayTrigger"));
            panel.OnNextButton();
            // 4 s covers the screen transition into the next day.
            EngineHost.Run(4f);
            Assert.Equal(day, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
            Assert.True(On("Day" + day) && !On("Day" + (day + 1)) && !On("NextDayTrigger") && On("AlarmUISwitch"));
            // The major panel is expected only from day 3 on.
            Assert.Equal(day > 2, On("MajorPanel"));
            // -1 as the default tells an unsaved checkpoint apart from one saved as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("CheckPointLevel", -1));
            Collect(Junk("DayJunk" + day));
        }
        EngineHost.Run(0.8f);
        Assert.True(On("NextDayTrigger"));
    }

    // A game started again at a saved day keeps that day, can complete it and goes on from it.
    [Fact]
    public void AGameStartedAgainAtASavedDayKeepsItAndCompletesIt()
    {
        StartWith("CurrentDay", 2);
        Assert.Equal(2, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.True(On("Day2") && !On("Day3"));

        Collect(Cubes[0], Cubes[2], Junk("DayJunk2")); // 60 kg of 80
        EngineHost.Run(0.8f);
        Assert.True(On("NextDayTrigger"));

        ((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).OnNextButton();
        EngineHost.Run(4f);
        Assert.Equal(3, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.True(On("Day3"));
    }

    // A game started again past the last location has no level controller, as the last location's end leaves it.
    [Fact]
    public void AGameStartedAgainPastTheLastLocationLosesItsLevelController()
    {
        // With only the first scene's location listed, level index 1 is past the last one.
        StartWith("CurrentLevel", 1);
        Assert.True(LevelController.Instance == null);
    }

    static void Location(string n)
    {
        var gc = Add<GroundController>(Go("GC" + n), "_groundContainer", Add<MeshRenderer>(Go("Ground" + n)).gameObject);
        // Only location "E" gets a second, inactive settings object, listed as its ending variant;
        // the others have no ending variants.
        var settings = new[] { n, n + "Variant" }.Take(n == "E" ? 2 : 1).Select(x => Add<LocationSettings>(Go("Settings" + x),
            "day1", Go("D1"), "day2", Go("D2"), "day3", Go("D3"), "_groundController", gc, "_endingVariants", new GameObject[0])).ToList();
        settings.Skip(1).ToList().ForEach(x => x.gameObject.SetActive(false));
        EngineHost.Set(settings[0], "_endingVariants", settings.Skip(1).Select(x => x.gameObject).ToArray());
    }

    // OnNextButton on day 4, on the first scene with the given locations: next location (unload, Mars consequences
    // or delay, next index saved, the screen transition that starts its day, past the last), or the ending; each runs once.
    [Theory]
    [InlineData(-1, "SettingsB", 1, 1, "A", "B")]
    [InlineData(-1, null, 1, 0, "A")]
    [InlineData(1, "SettingsC", 2, 1, "A", "B", "C")]
    [InlineData(-1, "SettingsB", 1, 1, "Mars", "B")]
    [InlineData(-1, "SettingsEVariant", 0, 0, "E", "B")]
    public void NextButtonOnDayFourGoesToTheNextLocation(int saved, string active, int level, int day, params string[] names)
    {
        TestScene.Reset();
        PlayerPrefs.SetInt("CurrentDay", 4);
        // A negative saved value leaves CurrentLevel unset, so the first location (index 0) is
        // expected to load.
        if (saved >= 0)
            PlayerPrefs.SetInt("CurrentLevel", saved);
        foreach (var n in names)
            EngineHost.RegisterScene(n, () => Location(n));
        TestScene.Build(() =>
        {
            FirstScene.Build();
            // The level controller's location list is replaced by assets named after the
            // registered scenes.
            Set(Object.FindObjectOfType<LevelController>(), "allLocations", names.Select(n => Asset<Location>(n, "_name", n)).ToList());
        });
        EngineHost.Run(0.3f);
        var first = "Settings" + names[System.Math.Max(saved, 0)];
        Assert.Equal(first, LevelController.Instance.LocationSettings.name);

        // Console output is captured during the move so any logged error fails the test.
        var log = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        ((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).OnNextButton();
        EngineHost.Run(8f);
        System.Console.SetOut(console);
        Assert.DoesNotContain("Error", log.ToString());
        // On Mars the consequences panel holds the move, and CurrentLevel stays unset until it is
        // closed.
        if (names[0] == "Mars")
        {
            Assert.True(On("ConsequencesPanel") && !PlayerPrefs.HasKey("CurrentLevel"));
            ReferenceHub.MarsLocationConsequencesController.CloseConsequences();
            EngineHost.Run(2f);
        }

        Assert.Equal(level, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(day, PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay));
        Assert.False(On(first));
        Assert.True(active == null ? LevelController.Instance == null : On(active));
        // A day completed in the new place shows the next-day trigger only when it started at day
        // 1.
        Signals.Get<DayCompleteSignal>().Dispatch();
        EngineHost.Run(0.8f);
        Assert.Equal(day == 1, On("NextDayTrigger"));
    }

    static GroundController gc;

    static int Count(Transform parent, string name) => parent.Cast<Transform>().Count(c => c.name == name);

    static int Roots(string name) => SceneManager.GetSceneByName("Test").GetRootGameObjects().Count(g => g.name == name);

    // A ground of tiles (x, z, day) under a GroundController with environment data for days 0..3.
    static List<GroundTile> Ground(bool underConstruction, params (int x, int z, int day)[] at)
    {
        var tiles = new List<GroundTile>();
        TestScene.Reset();
        TestScene.Build(() =>
        {
            GameObject Pf(string n) => EngineHost.Prefab(n, r => Go("V", Add<ItemBase>(r).transform));
            // One environment entry for each of days 0 to 3, all with the same under-construction
            // flag.
            var env = Enumerable.Range(0, 4).Select(d => Asset<LocationEnvironmentData>("Env", "_day", d, "_underConstruction", underConstruction,
                "_groundMaterial", new Material { name = "G" }, "_groundMaterialUnderConstruction", new Material { name = "UC" },
                "_environmentDecors", new List<GameObject> { Pf("Decor") }, "_underConstructionDecors", new List<GameObject>())).ToList();
            Add<ObjectPool>(Go("Pool"), "resources", new List<GameObject> { Pf("Boots") });
            // The arrow starts inactive so the later check can see that removing the items turns
            // it on.
            Add<TransitionManager>(Go("Transition"), "arrowLeft", Go("Arrow"));
            GameObject.Find("Arrow").SetActive(false);
            gc = Add<GroundController>(Go("Ground"), "_environmentData", env);
            foreach (var (x, z, day) in at)
            {
                var go = Go("Tile", gc.transform);
                go.transform.position = new Vector3(x, 0, z);
                tiles.Add(Add<GroundTile>(go, "_collider", Add<BoxCollider>(go), "_meshRenderers", new List<MeshRenderer> { Add<MeshRenderer>(go) },
                    "_fencePrefabs", new List<GameObject> { Pf("Fence") }, "_bigBorderPrefab", Pf("Big"), "_smallBorderPrefab", Pf("Small"),
                    "_borderColumnPrefab", Pf("Column"), "_day", day));
            }
        });
        return tiles;
    }

    // A tile finds same-day neighbours one step away, on any level day, and puts small/big borders and corner columns.
    [Theory]
    [InlineData(1, 0, 0, 0, 5, 6, 2)]
    [InlineData(0, -1, 0, 0, 4, 3, 2)]
    [InlineData(-1, -1, 0, 0, 5, 4, 3)]
    [InlineData(1, 0, 1, 0, 6, 6, 4)]
    [InlineData(1, 0, 0, 1, 5, 6, 2)]
    public void TileBordersFollowItsNeighbours(int x, int z, int day, int levelDay, int small, int big, int columns)
    {
        // The second tile sits at offset (x, z) with its own day. For example, a same-day tile at
        // +x gives 5 small, 6 big and 2 columns. The same tile on day 1 gives 6, 6 and 4, as for a
        // tile with no neighbour. A diagonal tile gives 3 columns.
        var tiles = Ground(false, (0, 0, 0), (x, z, day));
        tiles.ForEach(t => t.Init(gc, levelDay));

        Assert.Equal(new[] { small, big, columns }, new[] { "Small", "Big", "Column" }.Select(n => Count(tiles[0].transform, n + "(Clone)")));
    }

    // A surrounded tile gets a fence only if a neighbour is nearer the centre; the stage's ground material and decor.
    [Theory]
    [InlineData(0, true)]
    [InlineData(5, false)]
    public void SurroundedTileFenceAndStageEnvironment(int x, bool underConstruction)
    {
        // A 3×3 grid centred on (x, 0), with tiles[4] in the middle. At x = 0 no neighbour is
        // nearer the origin, so there is no fence; at x = 5 the tile at x = 4 is.
        var tiles = Ground(underConstruction, Enumerable.Range(0, 9).Select(i => (x + i % 3 - 1, i / 3 - 1, 0)).ToArray());
        tiles.ForEach(t => t.Init(gc, 0));
        EngineHost.Run(0.2f);
        var centre = tiles[4].transform;

        Assert.Equal(x != 0, Count(centre, "Fence(Clone)") == 1);
        Assert.Equal(underConstruction ? "UC" : "G", centre.GetComponent<MeshRenderer>().material.name);
        // The decor child is named after the tile's position, here X0 or X5 and Z0.
        Assert.Equal(!underConstruction, centre.Find($"Environment(X{x}-Z0)") != null);
    }

    // The controller unlocks indicators per day, creates border items and a default column per tile from the pool, removes them.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void DayFlowCreatesBorderItemsAndRemovesThem(int day)
    {
        var tiles = Ground(false, (0, 0, 0), (1, 0, 0), (2, 0, 0));
        var texts = tiles.Select(t => Go("Text").transform).ToList();
        EngineHost.Set(gc, "_unlockedIndicators", tiles.Select((t, i) => Add<UnlockedIndicator>(Go("Indicator"),
            "_groundTile", t, "_unlockText", texts[i], "_elevator", Go("Elevator" + i))).ToList());
        // Switched off so the test can show that only day 2 turns the third elevator back on.
        GameObject.Find("Elevator2").SetActive(false);
        tiles.ForEach(t => t.Init(gc, 0));
        gc.GetLocationEnvironmentData(day, out var env);

        // Day 1 goes through the first load; other days are set up and then get the border
        // scenario for the day after.
        if (day == 1)
            gc.FirstLoad(day);
        else
        {
            gc.Init(env);
            gc.OnBorderCreateScenario(day + 1);
        }

        // Unlocked texts shrink to 0.9; on day 1 the first text keeps scale 1.
        Assert.Equal(new[] { day == 1 ? 1f : .9f, .9f, .9f }, texts.Select(t => t.localScale.x));
        Assert.Equal(day == 2, On("Elevator2"));
        Assert.Equal(3, Roots("Column(Clone)"));
        Assert.True(tiles.All(t => t.IsBorderItemCreated));
        Assert.Equal(0, Roots("Boots(Clone)(Clone)"));

        gc.DestroyPreviousItems();
        // Removal is given a second to finish before the checks.
        EngineHost.Run(1f);
        Assert.Equal(0, Roots("Column(Clone)") + Roots("Big(Clone)"));
        Assert.True(On("Arrow") && !On("Indicator"));
        Assert.DoesNotContain(gc.transform.Cast<Transform>(), c => c.name == "V" && c.gameObject.activeSelf);
    }
}
