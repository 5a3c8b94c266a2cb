/*
 * Tests that JunkSorter keeps one active carried junk per type and fills missing types from the
 * JunkManager, and that the move, scale, fade and timing helpers finish and call back. Each test
 * resets the engine, builds its scene and steps once so the scene is loaded before anything is
 * called. It then resets JunkSorter before calling Sort, because JunkSorter is used only through
 * static calls.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class SortAndUtilityTests
{
    // A scene carrying junk of type 1 ("C1") with a JunkManager holding one junk of each type 0..3 ("J<type>").
    private static void JunkScene()
    {
        TestScene.Reset();
        TestScene.Build(() =>
        {
            FirstScene.Add<LevelManager>(FirstScene.Go("LevelManager"));
            // The four junk are J0..J3 with type i and weight 10 * (i + 1), so 10, 20, 30 and 40.
            var junk = Enumerable.Range(0, 4).Select(i => FirstScene.Cube("J" + i, i, 10 * (i + 1), Vector3.zero)).ToList();
            FirstScene.Add<GameManager>(FirstScene.Go("GameManager"), "moneyCountText", FirstScene.Add<TextMeshProUGUI>(FirstScene.Go("Money")),
                "junkManager", FirstScene.Add<JunkManager>(FirstScene.Go("JunkManager"), "junk", junk));
            // The only carried junk is C1 of weight 10, so after Sort type 1 is the only active
            // type.
            FirstScene.Add<CarryCubeController>(FirstScene.Go("Carry")).carriedJunk.Add(Carried(1, 10));
        });
        EngineHost.Step();
        // JunkSorter is driven through static calls, so Reset clears whatever an earlier test left
        // before Sort runs.
        JunkSorter.Reset();
    }

    private static GameObject Carried(int type, float weight, bool active = true)
    {
        var go = FirstScene.Cube("C" + type, type, weight, Vector3.zero).gameObject;
        // An inactive cube stays in the carried list, which lets a test check that Sort skips it.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Joins the active junk names in the sorter's order, for example "C1,J2,J3".
    /// </summary>
    private static string Names() => string.Join(",", JunkSorter.GetActivatedJunkTypes().Select(x => x.name));

    [Fact]
    public void SortKeepsTheFirstActiveCarriedJunkOfEachTypeInTypeOrder()
    {
        GameObject heavy = null, light = null;
        TestScene.Reset();
        TestScene.Build(() =>
        {
            heavy = Carried(1, 25);
            light = Carried(1, 20);
            // Carried order is C2, light C1 (20), heavy C1 (25), inactive C0. The expected result
            // is types 1 then 2, with C0 dropped as inactive.
            FirstScene.Add<CarryCubeController>(FirstScene.Go("Carry")).carriedJunk
                .AddRange(new[] { Carried(2, 30), light, heavy, Carried(0, 5, active: false) });
        });
        EngineHost.Step();
        JunkSorter.Reset();

        JunkSorter.Sort();

        var sorted = JunkSorter.GetActivatedJunkTypes();
        Assert.Equal(new[] { 1, 2 }, sorted.Select(x => x.junkTypeIndex));
        // The type-1 entry is the first type-1 junk in the list, not the heavier one that follows
        // it.
        Assert.Same(light.GetComponent<CollactableCube>(), sorted[0]);
    }

    [Theory]
    [InlineData(1, "C1")]           // the type is already active: nothing added
    [InlineData(3, "C1,J2,J3")]     // filled from the given type down, stops at three
    [InlineData(0, "J0,C1")]        // stops below type 0
    public void OnUpgradeFillsTheActiveTypesFromJunkManagerUpToThree(int maxWeight, string expected)
    {
        JunkScene();
        // Sort first, so C1 is the single active type that OnUpgrade adds to.
        JunkSorter.Sort();

        JunkSorter.OnUpgrade(maxWeight);

        Assert.Equal(expected, Names());
    }

    [Fact]
    public void TransformTextAndRectHelpersReachTheirTargetsAndCallBack()
    {
        TestScene.Reset();
        var done = new List<string>();
        var a = new GameObject("A").transform;
        var b = new GameObject("B").transform;
        var text = new GameObject("T").AddComponent<TextMeshProUGUI>();
        var rect = new GameObject("R", typeof(RectTransform)).GetComponent<RectTransform>();

        a.Move(new Vector3(3, 0, 0), 50, () => done.Add("move"));
        b.LocalMove(new Vector3(0, 2, 0), 50, () => done.Add("local"));
        b.Scale(new Vector3(2, 2, 2), 50, () => done.Add("scale"));
        text.Fade(0f, 50, () => done.Add("fade"));
        rect.AnchoreMove(new Vector2(5, 5), 50, () => done.Add("anchor"));
        // Callbacks fire only on arrival, so none has fired yet.
        Assert.Empty(done);
        Assert.Equal(1f, a.position.x, 3);   // a third of the way on the first step

        EngineHost.Run(0.2f);

        // The callback order matches the order the helpers were started in.
        Assert.Equal(new[] { "move", "local", "scale", "fade", "anchor" }, done);
        Assert.Equal(new Vector3(3, 0, 0), a.position);
        Assert.Equal(new Vector3(0, 2, 0), b.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), b.localScale);
        Assert.Equal(0f, text.alpha);
        Assert.Equal(new Vector2(5, 5), rect.anchoredPosition);
    }

    [Fact]
    public void DelayTimeWaitsAndActionOverSecondsReportsProgressUpToOne()
    {
        TestScene.Reset();
        bool called = false;
        var progress = new List<float>();
        Utility.DelayTime(0.5f, () => called = true);
        // ActionOverSeconds returns an enumerator, so it needs a host behaviour to run it as a
        // coroutine.
        MonoBehaviourSingleton.Instance.StartCoroutine(Utility.ActionOverSeconds(0.1f, p => progress.Add(p)));

        // At 0.45 s the 0.5 s delay has not elapsed; the next 0.1 s brings the total to 0.55 s.
        EngineHost.Run(0.45f);
        Assert.False(called);
        EngineHost.Run(0.1f);

        Assert.True(called);
        Assert.Equal(0f, progress[0]);
        Assert.Equal(1f, progress.Last());
        // Progress never goes backwards between the first report (0) and the last (1).
        Assert.Equal(progress.OrderBy(p => p), progress);
    }
}
