/*
 * Loads the first scene afresh in each test, then moves it on only through EngineHost.Run and
 * Step, so every timed assertion rests on the host seconds passed before it. Crane state is read
 * through FirstScene.Crane, whose CraneModel holds the item slots and the current weight that the
 * magnet fills and DropAllCollected empties. Player upgrades replace the crane object, so later
 * reads must fetch FirstScene.Crane again.
 */
using UnityEngine;
using Xunit;

// Magnet pickup and crane load, the crane session end, boarding cranes.
public class MagnetAndCraneTests
{
    [Fact]
    public void MagnetPutsItemsInFreeSlotsAndDropFreesThem()
    {
        TestScene.LoadFirst();
        var model = FirstScene.Crane.CraneModel;
        var cubes = FirstScene.Cubes;
        FirstScene.Crane.MagnetTrigger.MagnetOn();
        var hover = FirstScene.Crane.transform.position.y;

        TestScene.IntoMagnet(cubes[0], cubes[1]);

        // Slots fill in the order items enter: cube 0 takes slot 0 and cube 1 takes slot 1, and
        // the two weigh 40 kg together.
        Assert.Same(model.ItemSlots[0], cubes[0].transform.parent);
        Assert.Same(model.ItemSlots[1], cubes[1].transform.parent);
        EngineHost.Run(1f);
        // After one second under load the crane must stay within 0.1 of the height it had before
        // the pickup.
        Assert.InRange(FirstScene.Crane.transform.position.y, hover - 0.1f, hover + 0.1f);
        Assert.Equal(40f, model.currentWeight);
        Assert.True(model.CanTakeItem(cubes[2]));
        Assert.Null(GameObject.Find("FullIndicator"));

        // Dropping empties every slot, so the next cube goes back into slot 0 rather than slot 2.
        FirstScene.Crane.MagnetTrigger.DropAllCollected();
        TestScene.IntoMagnet(cubes[2]);

        Assert.Same(model.ItemSlots[0], cubes[2].transform.parent);
    }

    [Fact]
    public void APileBiggerThanTheFreeSlotsFillsTheCraneAndLeavesTheRestUncollectable()
    {
        TestScene.LoadFirst();
        var model = FirstScene.Crane.CraneModel;
        var cubes = FirstScene.Cubes;
        // With cube 2 at 60 kg the first three cubes weigh 20 + 20 + 60 = 100 kg, which overloads
        // the model, so the extra cube finds no room.
        FirstScene.Set(cubes[2], "_weight", 60f);
        var extra = FirstScene.Cube("Extra", 3, 10, new Vector3(30, 0, 30));
        EngineHost.Step();
        FirstScene.Crane.MagnetTrigger.MagnetOn();

        TestScene.IntoMagnet(cubes[0], cubes[1], cubes[2], extra);

        Assert.Same(model.ItemSlots[2], cubes[2].transform.parent);
        // The refused item stays uncollected and is parked under the object named
        // NotCollectedItemsGO instead of a slot.
        Assert.False(extra.IsCollected);
        Assert.Equal("NotCollectedItemsGO", extra.transform.parent.name);
        Assert.Equal(100f, model.currentWeight);
        Assert.True(model.Overload());
        Assert.False(model.CanTakeItem(extra));
        Assert.NotNull(GameObject.Find("FullIndicator"));
    }

    [Fact]
    public void EngineStopTimerEndsTheSessionOnTheEndPanel()
    {
        TestScene.LoadFirst();
        var cabins = GameManager.Instance.CabinObjects.cabinObjects;
        Assert.True(cabins[0].activeSelf);
        Assert.False(cabins[1].activeSelf);

        // At 22.8 s the engine-stop sound is already playing but the game is not over; 0.4 s
        // later, at 23.2 s, the session has ended on the end panel.
        EngineHost.Run(22.8f);
        Assert.False(GameManager.Instance.IsGameOver);
        Assert.True(FirstScene.Crane.CraneController.CraneSoundObject.EngineStopSound.isPlaying);

        EngineHost.Run(0.4f);
        Assert.True(GameManager.Instance.IsGameOver);
        Assert.False(FirstScene.Crane.CraneController.enabled);
        Assert.Null(GameObject.Find("GameplayPanel"));
        Assert.NotNull(GameObject.Find("EndPanel"));

        // By 24.8 s the fade has run and Fade.onFaded must be null.
        EngineHost.Run(1.6f);
        Assert.Null(Fade.onFaded);
    }

    [Fact]
    public void ThePlayersCraneIsSwappedOnCraneUpgradesAndLeftForTheWalker()
    {
        TestScene.LoadFirst();
        var player = FirstScene.Player;
        var human = GameObject.Find("Human").GetComponent<HumanInputHandler>();
        var spawn = GameObject.Find("SpawnPoint").transform;
        var crane = FirstScene.Crane;
        Assert.Same(spawn, crane.transform.parent);
        Assert.True(crane.InputHandler.IsActive);
        Assert.False(human.IsActive);

        player.EnableParticle(false);
        Assert.False(crane.transform.Find("Body/Snow").gameObject.activeSelf);
        Assert.True(crane.transform.Find("Body/Dust").gameObject.activeSelf);

        var magnet = ScriptableObject.CreateInstance<MagnetUpgrade>();
        // Each crane upgrade swaps in the next crane: the level2 asset gives CraneID 1 and the
        // level3 asset CraneID 2, while the spawn point still holds just one crane.
        player.Upgrade(magnet, FirstScene.Asset<CraneUpgrade>("L2", "level2", true));
        EngineHost.Step();
        Assert.Equal(1, FirstScene.Crane.CraneController.CraneID);
        player.Upgrade(magnet, FirstScene.Asset<CraneUpgrade>("L3", "level3", true));
        EngineHost.Step();
        // The upgrade replaced the crane object, so the reference is fetched again.
        crane = FirstScene.Crane;
        Assert.Equal(2, crane.CraneController.CraneID);
        Assert.Equal(1, spawn.childCount);
        Assert.True(crane.InputHandler.IsActive);

        player.ArrowPointTo(2, FirstScene.Cubes[0].transform, Color.red);
        // The arrow was shown with id 2, so hiding id 1 leaves it and only hiding id 2 removes it.
        player.HideArrow(1);
        Assert.NotNull(GameObject.Find("Arrow"));
        player.HideArrow(2);
        Assert.Null(GameObject.Find("Arrow"));

        crane.transform.position = new Vector3(4, 2, 9);
        crane.transform.Find("Child/Holder").localEulerAngles = new Vector3(0, 30, 0);
        // Resetting hands control to the walker: after one second the human stands where the crane
        // was, at (4, 2, 9), the crane's input is off and the holder's 30° turn is back to zero.
        player.ResetCrane();
        EngineHost.Run(1f);
        Assert.True(human.IsActive);
        Assert.Equal(new Vector3(4, 2, 9), human.transform.position);
        Assert.False(crane.InputHandler.IsActive);
        Assert.Equal(Vector3.zero, crane.transform.Find("Child/Holder").localEulerAngles);
    }
}
