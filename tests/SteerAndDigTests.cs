/*
 * Drives InputControl with simulated drags and taps on the loaded first scene and checks the
 * resulting digger yaw and travel, crane hover and speed, and tile digging. Private fields of the
 * controllers are read by reflection through Field and F. Digger and Tiles build their objects
 * after LoadFirst, and the Input property they use looks up the scene's InputControl each time, so
 * they must run after the scene is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static FirstScene;

// Steer by touch and dig: drags and taps through InputControl on the first scene, with a digger, a helicopter and tiles added.
public class SteerAndDigTests
{
    /// <summary>
    /// Found by name on each access, so it only works once a scene holding "InputControl" is
    /// loaded.
    /// </summary>
    static InputControl Input => GameObject.Find("InputControl").GetComponent<InputControl>();

    /// <summary>
    /// Reads a non-public instance field by name; a missing name makes GetField return null and the
    /// call throw.
    /// </summary>
    static object Field(object o, string name) =>
        o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    /// <summary>
    /// The unboxing cast throws if the field is not a float.
    /// </summary>
    static float F(object o, string name) => (float)Field(o, name);

    /// <summary>
    /// Drags from (x, y) to (x + dx, y + dy); the last argument is 10 here, and the longer drag in
    /// the break test passes 60.
    /// </summary>
    static void Drag(float dx, float dy, float x = 540, float y = 960) => EngineHost.Drag(new Vector2(x, y), new Vector2(x + dx, y + dy), 10);

    static void Tap()
    {
        EngineHost.Touch(new Vector2(540, 960), TouchPhase.Began);
        EngineHost.Step();
        EngineHost.Touch(new Vector2(540, 960), TouchPhase.Ended);
        // A full second after release gives the dig time to finish before the test checks the
        // tiles.
        EngineHost.Run(1f);
    }

    static Transform Digger(float z)
    {
        var go = Go("Digger");
        go.transform.position = new Vector3(0, 2, z);
        // A LayerMask value of -1 sets every bit, so the dig check sees all layers; the break
        // curve rises linearly from 0 to 1.
        Add<DiggerController>(go, "rBody", Add<Rigidbody>(go), "moveSpeed", 5f, "maxRotationStep", 100f, "rotationStepLerpSpeed", 0.1f,
            "input", Input, "inputHandler", Add<CarInputHandler>(go, "wheels", new List<Transform>()), "child", Go("Child", go.transform),
            "digPoint", Go("DigPoint", go.transform), "breakCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), "layerMaskDig", new LayerMask { value = -1 });
        return go.transform;
    }

    static DiggingTile[] Tiles()
    {
        var group = Go("Group");
        var tiles = new DiggingTile[2];
        for (int i = 0; i < 2; i++)
        {
            var root = Go("Root" + i, group.transform);
            // Tile roots sit at z 40 and 50, so a digger built at z 40 is over Tile0 and one at z
            // 100 is over neither.
            root.transform.position = new Vector3(0, 0, 40 + i * 10);
            var tile = Go("Tile" + i, root.transform);
            Add<BoxCollider>(tile).size = new Vector3(8, 1, 8);
            Add<Noise>(tile);
            tiles[i] = Add<DiggingTile>(tile);
        }
        // Both groups built in the restart test use the id "dig", which is how the second group
        // picks up the first group's dug tile.
        Add<DiggingTileGroup>(group, "GroupID", "dig", "tiles", tiles);
        return tiles;
    }

    [Fact]
    public void EachDragTurnsAndMovesTheDiggerTheWayItPoints()
    {
        TestScene.LoadFirst();
        var digger = Digger(0);

        // A (200, 300) drag points atan(200 / 300), about 33.7 degrees, right of forward, inside
        // the 15 to 34 range.
        Drag(200, 300);
        Assert.InRange(digger.eulerAngles.y, 15f, 34f);
        Assert.True(digger.position.z > 0.5f);
        Assert.True(GameManager.Instance.MovementManager.horizontalMovement > 0);

        // A purely rightward drag points at 90 degrees, so the yaw moves on toward it and the
        // digger travels along +x.
        Drag(300, 0, 100, 300);
        Assert.InRange(digger.eulerAngles.y, 60f, 90f);
        Assert.True(digger.position.x > 0.5f);
    }

    // The joystick takes the drag from where the touch began; input switched off moves nothing until it is on again.
    [Fact]
    public void TheJoystickReadsTheDragFromItsStartAndDisabledInputIsIgnored()
    {
        TestScene.LoadFirst();
        var movement = GameManager.Instance.MovementManager;

        // Starting at x 900 and moving left by 100 gives a negative horizontal value.
        Drag(-100, 0, 900);
        Assert.True(movement.horizontalMovement < 0);

        Input.Inputs(false);
        Drag(200, 0);
        Assert.True(movement.horizontalMovement < 0);

        Input.Inputs(true);
        EngineHost.Run(0.1f);
        Drag(200, 0);
        Assert.True(movement.horizontalMovement > 0);
    }

    [Theory]
    [InlineData(40f, 0)]
    [InlineData(100f, -1)]
    public void TapsDigTheTileBelowTheDiggerAndItStaysDugAfterRestart(float z, int dug)
    {
        TestScene.LoadFirst();
        var tiles = Tiles();
        Digger(z);

        Tap();
        // With z 40 the tile under the digger shrinks to 0.4 in height and its noise amplitude
        // becomes 0.3; with z 100 nothing is dug and both stay at 1 and 0.
        Assert.Equal(dug < 0 ? 1f : 0.4f, tiles[0].transform.localScale.y, 3);
        Assert.Equal(dug < 0 ? 0f : 0.3f, F(tiles[0].GetComponent<Noise>(), "amplitude"));
        Tap();
        // tile, then its root, then the group, so this switches off the whole first group before a
        // new one with the same id is built.
        tiles[0].transform.parent.parent.gameObject.SetActive(false);
        tiles = Tiles();
        EngineHost.Step();

        for (int i = 0; i < 2; i++)
            Assert.Equal(i != dug, tiles[i].transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlayersCraneHoversAndFliesTowardTheDrag()
    {
        TestScene.LoadFirst();
        var crane = FirstScene.Crane.transform;
        var rotor = crane.Find("Child/RotorBig");
        EngineHost.Run(5f);
        var before = crane.position;
        Assert.True(before.z > 25);

        // A (300, 400) drag points atan(300 / 400), about 36.9 degrees, inside the 20 to 40 range
        // checked below.
        Drag(300, 400);

        Assert.Equal(2f, crane.position.y, 1);
        Assert.Equal(-2f, crane.Find("Magnet").localPosition.y, 1);
        Assert.NotEqual(0f, rotor.localEulerAngles.z);
        Assert.True(crane.position.x > before.x && crane.position.z > before.z);
        Assert.InRange(crane.eulerAngles.y, 20f, 40f);
    }

    // The crane keeps its hover over ground that dips, and ForceBreak stops its travel.
    [Fact]
    public void ThePlayersCraneFollowsTheGroundDownAndForceBreakStopsIt()
    {
        TestScene.LoadFirst();
        var crane = FirstScene.Crane;
        EngineHost.Run(2f);
        GameObject.Find("Ground").transform.position += Vector3.down;
        EngineHost.Run(2f);
        // The hover follows the ground: a one-unit drop in the ground leaves the crane one unit
        // lower, at y 1.
        Assert.Equal(1f, crane.transform.position.y, 1);

        var body = crane.GetComponent<Rigidbody>();
        Assert.True(body.velocity.z > 1);
        crane.GetComponent<HelicopterController>().ForceBreak();
        // Only the horizontal speed is checked, and it is zero straight after ForceBreak.
        Assert.Equal(0f, new Vector2(body.velocity.x, body.velocity.z).magnitude, 3);
    }

    // After a release the crane's model turns toward its drift angle and breaks only once it has turned past 34 degrees.
    [Fact]
    public void TheCraneBreaksOnlyAfterItsModelTurnsPastTheLimit()
    {
        TestScene.LoadFirst();
        var controller = FirstScene.Crane.CraneController;
        // Set and Go come from the static import of FirstScene; the crane controller gets a model
        // child and a rotation angle of 40.
        Set(controller, "carModel", Go("Model", controller.transform).transform, "rotationAngle", 40f);
        bool IsBreak() => (bool)Field(controller, "IsBreak");

        // Two short drags leave the model below the limit; the 60-step drag below turns it far
        // enough to break.
        Drag(0, 100);
        Drag(0, 100);
        Assert.False(IsBreak());
        EngineHost.Drag(new Vector2(540, 960), new Vector2(540, 1060), 60);
        Assert.True(IsBreak());
    }

    [Theory]
    [InlineData(GameMode.Story, 0f, true)]
    [InlineData(GameMode.Story, 50f, false)]
    [InlineData(GameMode.finalMission, 50f, true)]
    public void CraneSpeedLimitFollowsTheCarriedWeightAndHumanWalksOnlyWhenActive(GameMode mode, float weight, bool human)
    {
        TestScene.LoadFirst();
        Set(GameSessionController.Instance, "currentGameMode", mode);
        FirstScene.Crane.CraneModel.currentWeight = weight;
        var walker = GameObject.Find("Human").GetComponent<HumanControl>();
        if (human)
            walker.Activate();

        Drag(360, 0);

        var controller = FirstScene.Crane.CraneController;
        // In story mode the speed is scaled by 0.99 to the power of the weight, so 50 kg gives
        // about 0.605 and 0 kg gives 1; the final mission ignores the weight.
        float ratio = mode == GameMode.finalMission ? 1 : Mathf.Pow(0.99f, weight);
        Assert.True(F(controller, "localForwardSpeed") > 1);
        Assert.Equal(F(controller, "localForwardSpeed") * ratio, F(controller, "onlyLocalSpeed"), 3);
        // Only an activated walker turns past 45 degrees and moves along +x from its start during
        // the drag.
        Assert.Equal(human, walker.transform.eulerAngles.y > 45);
        Assert.Equal(human, walker.transform.position.x > -2.95f);
    }
}
