/*
 * Builds the objects of the game's first scene and of its location scene in code, and wires their
 * serialized fields by name. Load registers Build and BuildLocation with EngineHost under the two
 * scene names, then loads the first one. Build creates the manager objects and calls BuildUi, then
 * adds the cubes and GameManager, then calls BuildPlayer, adds the transition and level objects,
 * and ends with BuildPress and BuildUpgradeZone. That order matters, because later steps look up
 * objects by name or read Player. Every component goes through Add and Set, which take alternating
 * field-name and value arguments, and the static Player, Cubes and Crane expose what was built to
 * Program.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

// The host's part: the objects the game's first scene file would hold, with their serialized fields.
// Missing art (sprites, materials, meshes) is a blank placeholder.
public static class FirstScene
{
    /// <summary>
    /// The first scene's name, used both to register Build and to load it.
    /// </summary>
    public const string Name = "SampleScene";
    /// <summary>
    /// Name of the location scene; the same string names the Location asset given to
    /// LevelController in Build, so the level list matches the scene BuildLocation is registered
    /// under.
    /// </summary>
    public const string LocationName = "Location1";

    // The player's crane, spawned by Player from its prefabs.
    public static Crane Crane => Player.craneController.GetComponent<Crane>();
    /// <summary>
    /// Set only by BuildPlayer; until then it is null, so reading Crane before that throws a
    /// NullReferenceException.
    /// </summary>
    public static Player Player;
    /// <summary>
    /// The three cubes made in Build; this same list object is handed to JunkManager as its junk.
    /// </summary>
    public static List<CollactableCube> Cubes;

    /// <summary>
    /// Only the first scene is loaded here; BuildLocation is just registered under LocationName,
    /// and both registrations come before the LoadScene call.
    /// </summary>
    public static void Load()
    {
        EngineHost.RegisterScene(Name, Build);
        EngineHost.RegisterScene(LocationName, BuildLocation);
        SceneManager.LoadScene(Name);
    }

    /// <summary>
    /// Makes a named GameObject carrying the given component types. SetParent with
    /// worldPositionStays false leaves the fresh local transform as is, so the object sits at the
    /// parent's origin; a null parent leaves it at the scene root.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Reuses a component of type T when the object already has one, so nothing is added twice. For
    /// example, Build creates the LevelController object with a LoadingPanelController, and the
    /// later Add&lt;LoadingPanelController&gt; on it fills that same component's loadingPanel. The
    /// fields are then applied through Set.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        return Set(go.GetComponent<T>() ?? go.AddComponent<T>(), fields);
    }

    /// <summary>
    /// Shortcut for UI pieces: a new object with a RectTransform under parent, then Add on it.
    /// </summary>
    public static T Add<T>(string name, Transform parent, params object[] fields) where T : Component
    {
        return Add<T>(Go(name, parent, typeof(RectTransform)), fields);
    }

    /// <summary>
    /// Reads fields as name/value pairs, stepping by two and handing each pair to EngineHost.Set,
    /// so ("stage", 1, "cost", 10) gives two calls. An odd count makes fields[i + 1] throw
    /// IndexOutOfRangeException, and a non-string name throws on the cast. With no fields the
    /// target comes back unchanged, which lets calls be chained.
    /// </summary>
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            EngineHost.Set(target, (string)fields[i], fields[i + 1]);

        return target;
    }

    public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        var asset = Set(ScriptableObject.CreateInstance<T>(), fields);
        // Assets keep the given name; Build relies on this, because StageConfig lists its stages
        // by the names stage1 and stage2.
        asset.name = name;
        return asset;
    }

    private static Sprite Art(string name)
    {
        // A Sprite with only its name set and no texture.
        return new Sprite { name = name };
    }

    /// <summary>
    /// Builds a UI panel under the canvas: T with its fields, plus a CanvasGroup on the same object
    /// assigned to the panel's canvasGroup. Only after that is the object's active state set, so
    /// all wiring happens while the new object is still active.
    /// </summary>
    private static T Panel<T>(string name, Transform canvas, bool active, params object[] fields) where T : UIPanel
    {
        var go = Go(name, canvas, typeof(RectTransform));
        var panel = Add<T>(go, fields);
        Set(panel, "canvasGroup", Add<CanvasGroup>(go));
        go.SetActive(active);
        return panel;
    }

    /// <summary>
    /// Creates the first scene. BuildUi must run before GameManager, whose moneyCountText comes
    /// from GameObject.Find("MoneyText"), and before BuildPlayer, which finds the Joystick the same
    /// way; Find only sees active objects, and both of those stay active. BuildUpgradeZone comes
    /// after BuildPlayer because it passes the Player field.
    /// </summary>
    public static void Build()
    {
        Add<LevelManager>(Go("LevelManager"));
        Add<ButtonController>(Go("ButtonController"));
        Add<GameSessionController>(Go("GameSessionController"), "currentGameMode", GameMode.Story);
        Add<DeviceInfoController>(Go("DeviceInfoController"));
        // The crane save's Limit of 100 equals the maxKgLimit that each crane prefab's CraneModel
        // is given.
        Add<DataController>(Go("DataController"), "craneSave", new CraneSave { Limit = 100 }, "currentCarSave", new CarSave());
        Add<TimerController>(Go("TimerController"));
        Add<DayManager>(Go("DayManager"));
        // After GameData is added, the nested model's scrapKg is set directly to 5000 instead of
        // through Set.
        Add<GameData>(Go("GameData")).model.model.scrapKg = 5000;
        Add<CarryCubeController>(Go("CarryCubeController"));
        Add<CrewshipManager>(Go("CrewshipManager"));
        Add<SceneManagement>(Go("SceneManagement"));
        Add<ComboController>(Go("ComboController"));
        Add<ShelterRoomEnemy>(Go("ShelterRoomEnemy"), "enemy", Go("Enemy"));
        Add<ShelterCamera>(Go("ShelterCamera"));
        Add<Game>(Go("Game"));
        Add<AudioManager>(Go("AudioManager"), "source", Add<AudioSource>(Go("Audio")), "clips", new[] { new AudioClip(), new AudioClip() });
        Add<ObjectPool>(Go("ObjectPool"), "resources", new List<GameObject>());
        Add<TutorialController>(Go("TutorialController"), "steps", new[] { Go("Step1"), Go("Step2") });
        // Two environment assets for days 1 and 2; their names stage1 and stage2 match the
        // StageConfig stage list below, whose active stage is the first.
        var stage1 = Asset<LocationEnvironmentData>("stage1", "_environmentDecors", new List<GameObject>(), "_day", 1);
        var stage2 = Asset<LocationEnvironmentData>("stage2", "_environmentDecors", new List<GameObject>(), "_day", 2);
        Add<MenuLocation>(Go("MenuLocation"),
            "locationSettings", Set(new MenuLocationSettings(), "environmentData", new List<LocationEnvironmentData> { stage1, stage2 }),
            "config", Set(new StageConfig(), "stages", new List<string> { "stage1", "stage2" }, "activeStage", "stage1"));
        Add<PlayerActiverControlController>(Go("PlayerActiverControl"));
        // Left inactive; ReferenceHub.AlarmUISwitch still finds it because it searches with
        // includeInactive set to true.
        Add<AlarmUISwitch>(Go("AlarmUISwitch")).gameObject.SetActive(false);
        Add<BoatController>(Go("BoatController"), "pointLine", Add<LineRenderer>(Go("PointLine")));
        Add<FlightFinishScrollingAndSwipe>(Go("FlightFinishScroll"), "flightFinishScroll", Go("Scroll"));
        // The major and consequences panels start hidden; MajorUIController.ShowMajor and
        // MarsLocationConsequencesController.OpenConsequences are what turn them on.
        var major = Go("MajorPanel");
        major.SetActive(false);
        Add<MajorUIController>(Go("MajorUI"), "majorPanel", major);
        Add<CardController>(Go("CardController"));
        var consequences = Go("ConsequencesPanel");
        consequences.SetActive(false);
        Add<MarsLocationConsequencesController>(Go("MarsConsequences"), "consequencesPanel", consequences);

        var camera = Go("GameCamera", null, typeof(Camera));
        Add<GameCamera>(camera, "_camera", camera, "_conffetiParticle", Add<ParticleSystem>(Go("Confetti")), "_normalFogEnd", 60f, "_borderAnimFogEnd", 20f);

        BuildUi();

        // Three cubes on layer 2: two with id 1 weighing 20 at (6, 0, 6) and (-6, 0, 6), and one
        // with id 2 weighing 30 at (0, 0, -8), 70 in total.
        Cubes = new List<CollactableCube> { Cube("Cube1", 1, 20, new Vector3(6, 0, 6)), Cube("Cube2", 1, 20, new Vector3(-6, 0, 6)), Cube("Cube3", 2, 30, new Vector3(0, 0, -8)) };
        var cabins = new List<GameObject> { Go("Cabin0"), Go("Cabin1"), Go("Cabin2") };
        // The cabin list is wrapped in a CabinObjects value, and JunkManager is built inline and
        // receives Cubes.
        Add<GameManager>(Go("GameManager"),
            "moneyCountText", GameObject.Find("MoneyText"),
            "cabinObjects", new CabinObjects { cabinObjects = cabins },
            "junkManager", Add<JunkManager>(Go("JunkManager"), "junk", Cubes));

        BuildPlayer();

        // Both transition panels and the next-level button are children of the TransitionManager
        // object; the end-level menu prefab is made with no setup callback.
        var transition = Go("TransitionManager");
        Add<TransitionManager>(transition, "transitionPanel", Go("Transition", transition.transform),
            "nextLevelTransitionPanel", Go("NextLevelTransition", transition.transform),
            "endLevelMainMenuPrefab", EngineHost.Prefab("EndLevelMainMenu", null),
            "nextLevelButton", Add<Button>("NextLevelButton", transition.transform), "arrowLeft", Go("ArrowLeft"));

        var level = Go("LevelController", null, typeof(LoadingPanelController));
        Add<LoadingPanelController>(level, "loadingPanel", Go("LoadingPanel"));
        // The single Location asset is both named and labelled with LocationName, tying the level
        // list to the scene registered for BuildLocation.
        Add<LevelController>(level, "allLocations", new List<Location> { Asset<Location>(LocationName, "_name", LocationName) });

        // The press and upgrade areas come last; BuildUpgradeZone needs Player from BuildPlayer.
        BuildPress();
        BuildUpgradeZone();
    }

    /// <summary>
    /// Builds the canvas with all panels, the HUD, the upgrade screen, the joystick and the
    /// indicators, and hands them to UIManager. Every Panel here is created inactive except
    /// GameplayPanel, so that is the one showing at start.
    /// </summary>
    private static void BuildUi()
    {
        var canvas = Go("Canvas", null, typeof(RectTransform));
        var mainCanvas = Add<Canvas>(canvas);
        var t = canvas.transform;
        // Found later by name in Build and in Program, so the name must stay MoneyText.
        Add<TextMeshProUGUI>("MoneyText", t);

        var start = Panel<StartPanel>("StartPanel", t, false, "title", Go("Title", t, typeof(RectTransform)), "tutor", Go("Tutor", t, typeof(RectTransform)));

        var hud = Go("HUD", t, typeof(RectTransform)).transform;
        // ProgressionUI and ProgressBarUI are built under a HUD object and then passed to
        // GameplayPanel.
        var progression = Add<ProgressionUI>("ProgressionUI", hud, "cg", Add<CanvasGroup>("ProgressionCg", hud), "content", Go("Content", hud),
            "imgNextStage", Add<Image>("NextStage", hud), "txtDays", Add<Text>("Days", hud), "itemTemplate", Go("Item", hud));
        var bar = Go("ProgressBar", hud, typeof(RectTransform));
        var progressBar = Add<ProgressBarUI>(bar, "imgFillMask", Add<Image>("Fill", hud), "cgBar", Add<CanvasGroup>(bar),
            "rectBar", Go("Bar", hud, typeof(RectTransform)), "imgIcon", Add<Image>("BarIcon", hud), "dayText", Add<TextMeshProUGUI>("BarText", hud),
            "rectCheckPoint", Go("CheckPoint", hud, typeof(RectTransform)), "txtPercent", Add<Text>("Percent", hud),
            "audioSource", Add<AudioSource>(Go("BarAudio", hud)), "clip_Counting", new AudioClip());
        // The button's rectTransform field points at its own transform, which is also
        // GameplayPanel's _nextDayRect.
        var nextDay = Add<ButtonSelectAnim>("NextDay", hud);
        Set(nextDay, "rectTransform", nextDay.transform);
        var trigger = Add<EventTrigger>("NextDayTrigger", hud);
        trigger.gameObject.SetActive(false);
        var gameplay = Panel<GameplayPanel>("GameplayPanel", t, true, "_progressionUI", progression, "_progressBarUI", progressBar,
            "_nextDayTrigger", trigger, "_nextDayRect", nextDay.transform);

        var upgradeRoot = Go("Upgrade", t, typeof(RectTransform)).transform;
        // The info view gets its CanvasGroup and rect in a second Set, since its object exists
        // only once Add has made it; it then starts hidden.
        var info = Add<UpgradeInfoUI>("UpgradeInfo", upgradeRoot, "imgIcon", Add<Image>("InfoIcon", upgradeRoot),
            "imgFade", Add<Image>("InfoFade", upgradeRoot), "txtMass", Add<Text>("InfoMass", upgradeRoot));
        Set(info, "canvasGroup", Add<CanvasGroup>(info.gameObject), "rect", info.transform);
        info.gameObject.SetActive(false);
        // An inactive Image object, handed to UpgradeElementUI as tileTemplate.
        var tile = Add<Image>("Tile", upgradeRoot);
        tile.gameObject.SetActive(false);
        // imgFrames is an array of three null entries; the active and inactive colour arrays hold
        // one colour each.
        var element = Add<UpgradeElementUI>("UpgradeElement", upgradeRoot, "tileContainer", Go("Tiles", upgradeRoot, typeof(RectTransform)),
            "tileTemplate", tile.gameObject, "btnUpgrade", Add<Button>("UpgradeButton", upgradeRoot), "txtMoney", Add<Text>("Price", upgradeRoot),
            "imgIcon", Add<Image>("VehicleIcon", upgradeRoot), "imgMoney", Add<Image>("MoneyIcon", upgradeRoot), "imgFrames", new Image[3],
            "colorsActive", new[] { Color.yellow }, "colorsInctive", new[] { Color.white });
        var upgrade = Panel<UpgradePanel>("UpgradePanel", t, false, "upgradeInfoUI", info, "upgradeElementUI", element,
            "rectTopPanel", Go("Top", upgradeRoot, typeof(RectTransform)), "rectBottomPanel", Go("Bottom", upgradeRoot, typeof(RectTransform)));

        var gameOver = Panel<GameOverPanel>("GameOverPanel", t, false, "fail", Add<Image>("Fail", t));
        // Two game-over sprites are stored on a static field rather than on the panel.
        GameReferenceManager.gameOverSprites = new[] { Art("Fail0"), Art("Fail1") };
        var loading = Panel<SceneLoadingPanel>("SceneLoadingPanel", t, false, "loadingText", Add<TextMeshProUGUI>("LoadingText", t),
            "splashImage", Add<Image>("Splash", t), "firstLoadSplash", Art("FirstLoad"), "locationLoadSplash", Art("LocationLoad"),
            "dayChangeSplashes", new List<Sprite> { Art("Day1"), Art("Day2") }, "progressBar", Add<Image>("LoadingBar", t), "barFill", Add<Image>("LoadingFill", t));
        Add<ScenesUIController>(Go("ScenesUIController"), "sceneLoadingUI", Add<Image>("SceneLoadingUI", t).gameObject);
        var dayComplete = Panel<DayCompletePanel>("DayCompletePanel", t, false, "dayText", Add<TextMeshProUGUI>("DayText", t));
        var end = Panel<EndPanel>("EndPanel", t, false, "dollarsText", Add<TextMeshProUGUI>("Dollars", t));
        // ExceptPanel reuses the EndPanel type, so UIManager receives two separate EndPanel
        // instances.
        var except = Panel<EndPanel>("ExceptPanel", t, false, "dollarsText", Add<TextMeshProUGUI>("ExceptText", t));

        // The joystick object stays active so BuildPlayer can find it by name; its mainCanvas is
        // the Canvas component made above.
        var stick = Go("Joystick", t, typeof(RectTransform));
        var joystick = Add<Joystick>(stick, "mainCanvas", mainCanvas, "canvasGroup", Add<CanvasGroup>(stick),
            "joystickRectTransform", stick.transform, "pointRectTransform", Go("Point", stick.transform, typeof(RectTransform)));
        // Both indicators come from Indicator and start hidden.
        var full = Indicator<FullIndicatorUI>("FullIndicator", t);
        var overload = Indicator<OverloadIndicatorUI>("OverloadIndicator", t, "timerText", Add<TextMeshProUGUI>("Timer", t));
        var fade = Add<Image>("Fade", t);
        fade.gameObject.SetActive(false);

        // UIManager is added last, after every panel it references exists.
        Add<UIManager>(Go("UIManager"), "startPanel", start, "gameplayPanel", gameplay, "upgradePanel", upgrade, "gameOverPanel", gameOver,
            "sceneLoadingPanel", loading, "dayCompletePanel", dayComplete, "endPanel", end, "exceptPanel", except, "joystick", joystick,
            "fullIndicatorUI", full, "overloadIndicatorUI", overload, "_fade", fade);

        var tutor = Add<GameplayTutorialPanel>("TutorialPanel", t, "startBtnTutor", Go("StartBtnTutor", t));
        tutor.StartBtnTutor.SetActive(false);
        Add<TutorManager>(Go("TutorManager"), "gameplayTutorialPanel", tutor);
    }

    /// <summary>
    /// Works like Panel, but also sets rectTransform to the object's own transform and highY to
    /// 800, and always leaves the indicator inactive.
    /// </summary>
    private static T Indicator<T>(string name, Transform canvas, params object[] fields) where T : IndicatorUI
    {
        var go = Go(name, canvas, typeof(RectTransform));
        var indicator = Add<T>(go, fields);
        Set(indicator, "canvasGroup", Add<CanvasGroup>(go), "rectTransform", go.transform, "highY", 800f);
        go.SetActive(false);
        return indicator;
    }

    // A crane prefab of one crane level: Crane, CraneModel, its input handler and InputControl, a magnet (MagnetTrigger,
    // "Magnet Model", on the Ignore Raycast layer) with three slots, a CraneController, and the HelicopterController that flies it.
    private static Crane CranePrefab(int level)
    {
        // Assigned inside the callback, so it stays null unless EngineHost.Prefab has run the
        // callback by the time it returns.
        Crane crane = null;
        EngineHost.Prefab("Crane" + level, go =>
        {
            var t = go.transform;
            // Body holds the arm, renderers and particles; Child holds the rotors and holder used
            // by the helicopter.
            var body = Go("Body", t).transform;
            var child = Go("Child", t).transform;
            var magnet = Go("Magnet", t);
            magnet.tag = "Magnet Model";
            magnet.layer = 2;
            var slots = new List<Transform> { Go("Slot0", magnet.transform).transform, Go("Slot1", magnet.transform).transform, Go("Slot2", magnet.transform).transform };
            var model = Add<CraneModel>(go, "barBone", Go("BarBone", body).transform, "boneMaxPoint", Go("BoneMax", body).transform,
                "boneMinPoint", Go("BoneMin", body).transform, "barRenderer", Add<SkinnedMeshRenderer>(Go("Bar", body)),
                "rootBarRenderer", Add<MeshRenderer>(Go("RootBar", body)), "mainArm", Go("MainArm", body).transform,
                "headArm", Go("HeadArm", body).transform, "craneBody", body, "trails", new List<TrailRenderer>(),
                "snowParticle", new List<ParticleSystem> { Add<ParticleSystem>(Go("Snow", body)) },
                "dustparticle", new List<ParticleSystem> { Add<ParticleSystem>(Go("Dust", body)) },
                "lightSmokeParticle", Add<ParticleSystem>(Go("LightSmoke", body)), "middleSmokeParticle", Add<ParticleSystem>(Go("MiddleSmoke", body)),
                "heavySmokeParticle", Add<ParticleSystem>(Go("HeavySmoke", body)), "engineSmokeParticle", Add<ParticleSystem>(Go("EngineSmoke", body)),
                "cables", Add<MeshRenderer>(Go("Cables", body)), "brokenParts", new List<GameObject>(),
                "hook", Add<Hook>(Go("Hook", magnet.transform), "claws", new List<Transform>()), "itemSlots", slots, "maxKgLimit", 100f);
            // A 2 × 2 × 2 trigger collider on the magnet, which MagnetTrigger receives as
            // magnetCollider.
            var collider = Add<BoxCollider>(magnet);
            collider.isTrigger = true;
            collider.size = new Vector3(2, 2, 2);
            var trigger = Add<MagnetTrigger>(magnet, "craneModel", model, "magnetCollider", collider,
                "groundMagnetismParticles", Add<ParticleSystem>(Go("Magnetism", magnet.transform)));
            var input = Add<CarInputHandler>(go, "wheels", new List<Transform>());
            // One Rigidbody is shared by CraneController and HelicopterController.
            var rBody = Add<Rigidbody>(go);
            // craneID is the level passed in, so the three prefabs get 0, 1 and 2.
            var controller = Add<CraneController>(go, "inputHandler", input, "trChild", body, "craneBody", body, "magnetTransform", magnet.transform,
                "magnetTrigger", trigger, "wheelMaterial", new Material(), "wheelF1", Go("WheelF1", body).transform, "wheelF2", Go("WheelF2", body).transform,
                "rBody", rBody, "craneID", level, "craneSoundObject", Add<CraneSoundObject>(go, "engineStopSound", Add<AudioSource>(go)),
                "handlingData", new HandlingData { forwardSpeed = 10, backwardSpeed = 6 }, "horsePower", 20f, "forwardSpeedRatio", 0.99f,
                "backwardSpeedRatio", 0.99f, "speedMaxCaterpillarRotateValue", 5f, "MultiplyDurift", 1f, "carModel", body,
                "mainArm", model.CraneUpgradeTransform, "barBone", Go("ControllerBarBone", body).transform, "carControllerVisual", new CarControllerVisual());
            // This crane's own InputControl starts with an empty handler list, separate from the
            // scene-wide InputControl made in BuildPlayer.
            var helicopter = Add<HelicopterController>(go, "rBody", rBody, "moveSpeed", 1f, "maxRotationStep", 300f, "rotationStepLerpSpeed", 0.1f,
                "input", Add<InputControl>(go, "inputHandlers", new List<InputHandler>()), "inputHandler", input, "child", child,
                "holder", Go("Holder", child), "magnetTrans", magnet.transform, "maxHeightPoint", Go("MaxHeight", t),
                "rotorBig", Go("RotorBig", child), "rotorSmall", Go("RotorSmall", child), "magnetLine", Add<LineRenderer>(Go("MagnetLine", t)),
                "driftLerpSpeed", 0.5f, "height", 5f, "rotorSpeed", 0.5f);
            crane = Add<Crane>(go, "magnetTrigger", trigger, "craneModel", model, "craneController", controller, "inputHandler", input,
                "vehicleController", helicopter, "menu", Go("Menu", t));
            // The controller's cranePrefab points back to the Crane, which can only be set after
            // Crane has been added.
            Set(controller, "cranePrefab", crane);
        });
        return crane;
    }

    /// <summary>
    /// Puts a cube on layer 2 at the given world position and wires its id, weight and a
    /// MeshRenderer on the same object; it is used for the first scene's junk and for the
    /// location's day junk.
    /// </summary>
    public static CollactableCube Cube(string name, int id, float weight, Vector3 position)
    {
        var go = Go(name);
        go.layer = 2;
        go.transform.position = position;
        return Add<CollactableCube>(go, "id", id, "_weight", weight, "scrapColorCoords", new List<Vector2>(),
            "_meshRenderers", new List<MeshRenderer> { Add<MeshRenderer>(go) });
    }

    /// <summary>
    /// Builds the player, the human, the three crane prefabs and the objects that need Player or
    /// the cranes.
    /// </summary>
    private static void BuildPlayer()
    {
        var go = Go("Player");
        var human = Go("Human", go.transform);
        // The human sits 3 units along negative x from the origin.
        human.transform.position = new Vector3(-3, 0, 0);
        var humanInput = Add<HumanInputHandler>(human);
        var humanControl = Add<HumanControl>(human, "inputHandler", humanInput, "animator", Add<Animator>(human), "rBody", Add<Rigidbody>(human), "currentSpeed", 4f);
        // HumanInputHandler and HumanControl reference each other, so the handler's field is set
        // once HumanControl exists.
        Set(humanInput, "humanControl", humanControl);
        var arrow = Go("ArrowIndicator", go.transform);
        var cranes = new List<Crane> { CranePrefab(0), CranePrefab(1), CranePrefab(2) };
        var spawn = Go("SpawnPoint", go.transform).transform;
        // The spawn point is 2 units above the origin.
        spawn.position = new Vector3(0, 2, 0);
        Player = Add<Player>(go, "arrowIndicator", Add<ArrowIndicator>(arrow, "arrow", Add<MeshRenderer>(Go("Arrow", arrow.transform))),
            "humanControl", humanControl, "cranePrefabs", cranes, "spawnPoint", spawn,
            "playerMovement", Add<PlayerMovement>(Go("PlayerMovement"), "building", Go("Building").transform));

        Add<GameController>(Go("GameController"), "player", Player, "dangerLocations", new List<GameObject> { Go("Danger0"), Go("Danger1") });
        // ConvertAll keeps order, so equipedCrane is the level-0 crane's controller.
        Add<PlayerManager>(Go("PlayerManager"), "cranes", cranes.ConvertAll(x => x.CraneController), "equipedCrane", cranes[0].CraneController);
        // Requires BuildUi to have run: GameObject.Find returns null for a missing or inactive
        // Joystick, and GetComponent on null would throw.
        Add<InputControl>(Go("InputControl"), "inputHandlers", new List<InputHandler> { GameObject.Find("Joystick").GetComponent<Joystick>(), humanInput });

    }

    /// <summary>
    /// Builds the shredder area 20 units along z. It holds a conveyor, three final-product prefabs,
    /// a scrap container prefab and the Shredder, with its collector, drop point and zone triggers.
    /// </summary>
    private static void BuildPress()
    {
        var zone = Go("ShredderZone");
        zone.layer = 2;
        zone.transform.position = new Vector3(0, 0, 20);
        var conveyor = Go("Conveyor");
        conveyor.tag = "conveyorMaterial";
        Add<MeshRenderer>(conveyor);
        var products = new List<GameObject>();
        for (int stage = 1; stage <= 3; stage++)
            products.Add(EngineHost.Prefab("FinalProduct" + stage, root => Add<FinalProduct>(Add<BoxCollider>(root).gameObject, "stage", stage, "cost", 10 * stage)));
        // The container prefab gets the product list, and the Shredder gets the container's
        // ScrapContainer component.
        var container = EngineHost.Prefab("ScrapContainer", root => Add<ScrapContainer>(root, "_finalProductList", products));
        var path = new List<Transform> { Go("Path0", zone.transform).transform, Go("Path1", zone.transform).transform };
        var shredder = Add<Shredder>(Go("Shredder", zone.transform), "walls", new List<Collider>(), "bladeLeft", Go("BladeLeft", zone.transform).transform,
            "bladeRight", Go("BladeRight", zone.transform).transform, "scrapContainerPrefab", container.GetComponent<ScrapContainer>(),
            "scrapGenPoint", Go("ScrapGenPoint", zone.transform).transform, "scrapPath", path, "pressTransform", Go("Press", zone.transform).transform,
            "pressUpPos", 3f, "pressDownPos", 0f, "particles", Add<ParticleSystem>(Go("PressParticles", zone.transform)));
        var press = Go("PressCollector", zone.transform);
        press.layer = 2;
        var pressCollider = Add<BoxCollider>(press);
        pressCollider.isTrigger = true;
        var dropPoint = Go("PressDropPoint", zone.transform);
        dropPoint.layer = 2;
        var dropCollider = Add<BoxCollider>(dropPoint);
        dropCollider.isTrigger = true;
        // The drop point's trigger starts disabled, while the press collector's trigger stays
        // enabled.
        dropCollider.enabled = false;
        // PressDropPoint and PressCollector both reference the same Shredder that ShredderZone
        // does.
        Add<ShredderZone>(zone, "shredder", shredder, "pressDropPoint", Add<PressDropPoint>(dropPoint, "shredder", shredder,
            "_collider", dropCollider, "pressCollector", Add<PressCollector>(press, "shredder", shredder, "_collider", pressCollider)));
        var zoneCollider = Add<BoxCollider>(zone);
        zoneCollider.isTrigger = true;
        // The zone trigger is 10 × 4 × 10, centred on the zone.
        zoneCollider.size = new Vector3(10, 4, 10);
        var collector = Go("FinalProductCollector", zone.transform);
        collector.layer = 2;
        Add<BoxCollider>(collector).isTrigger = true;
        Add<FinalProductCollector>(collector);
    }

    /// <summary>
    /// Places a 6 × 4 × 6 trigger 20 units along negative x, with three magnet upgrades and no
    /// crane upgrades.
    /// </summary>
    private static void BuildUpgradeZone()
    {
        var zone = Go("UpgradeZone");
        zone.layer = 2;
        zone.transform.position = new Vector3(-20, 0, 0);
        var collider = Add<BoxCollider>(zone);
        collider.isTrigger = true;
        collider.size = new Vector3(6, 4, 6);
        var upgrades = new List<MagnetUpgrade>();
        for (int i = 0; i < 3; i++)
            upgrades.Add(Asset<MagnetUpgrade>("Magnet" + i, "price", 100 * i, "magnetRadius", 1f + i, "maxWeight", 100 + 50 * i, "vehicleIcon", Art("Vehicle" + i)));
        Add<UpgradeZone>(zone, "player", Player, "magnetUpgrades", upgrades, "craneUpgrades", new List<CraneUpgrade>());
    }

    // The location's own scene: its settings, days (the later days off, each with its junk) and ground.
    private static void BuildLocation()
    {
        // Days are indexed from 0, so the loop starting at 1 skips Day1, which stays active with
        // no junk.
        var days = new List<GameObject> { Go("Day1"), Go("Day2"), Go("Day3") };
        for (int i = 1; i < days.Count; i++)
        {
            // DayJunk2 lands at (10, 0, -10) and DayJunk3 at (20, 0, -10); SetParent with
            // worldPositionStays true keeps those world positions.
            Cube("DayJunk" + (i + 1), 1, 10, new Vector3(10 * i, 0, -10)).transform.SetParent(days[i].transform, true);
            days[i].SetActive(false);
        }

        var ground = Go("Ground");
        Add<MeshRenderer>(ground);
        // A 200 × 1 × 200 box lowered by 0.5, so its top face is at y = 0, where the cubes stand.
        Add<BoxCollider>(ground).size = new Vector3(200, 1, 200);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var groundController = Add<GroundController>(Go("GroundController"), "_groundContainer", ground);
        // day1 to day3 map to the three day objects in order.
        Add<LocationSettings>(Go("LocationSettings"), "day1", days[0], "day2", days[1], "day3", days[2],
            "_groundController", groundController, "_cameraAnimStartPoint", Go("CameraStart").transform,
            "_endingVariants", new GameObject[0], "_nextStageIcon", Art("NextStage"));
    }
}
