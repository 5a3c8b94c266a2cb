/*
 * Builds on the first scene's cubes: PickUp loads them onto the magnet and Drop carries them into
 * the press, after which host time lets the press turn them into products. Each product adds 30 to
 * GameManager.Money. In the cases checked here, FinalProductCounter.Count grows by ten per product
 * stage, so one stage-1 product reads 10 and a stage-3 plus a stage-1 product read 40. Saved
 * levels, the money display and game-over pool clearing are checked on the same scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Pressing junk into products, money and the level sequence, in the first scene.
public class PressAndMoneyTests
{
    static string MoneyText => GameObject.Find("MoneyText").GetComponent<TMPro.TextMeshProUGUI>().text;

    // The crane picks up the given cubes of the first scene.
    static MagnetTrigger PickUp(params int[] cubes)
    {
        FirstScene.Crane.MagnetTrigger.MagnetOn();
        FirstScene.Crane.transform.position = Vector3.zero;
        TestScene.IntoMagnet(cubes.Select(i => FirstScene.Cubes[i]).ToArray());
        return FirstScene.Crane.MagnetTrigger;
    }

    // ... then drives over the ShredderZone and drops them in the press.
    static void Drop(params int[] cubes)
    {
        var magnet = PickUp(cubes);
        // At z = 17 the crane is over the ShredderZone, and one step lets the move take effect
        // before DropInPress.
        FirstScene.Crane.transform.position = new Vector3(0, 0, 17);
        EngineHost.Step();
        magnet.DropInPress(Object.FindObjectOfType<PressCollector>());
    }

    [Fact]
    public void CubesOfOneKindArePressedTogetherAndTheirProductsRaiseMoney()
    {
        TestScene.LoadFirst();
        Drop(0, 1, 2); // 20 kg and 20 kg of kind 1, 30 kg of kind 2

        // After 2.5 s only the two kind-1 cubes have been pressed together into one stage-1
        // product (counter 10, money 30), while the kind-2 cube is still waiting.
        EngineHost.Run(2.5f);
        Assert.Equal(new[] { false, false, true }, FirstScene.Cubes.Select(c => c != null));
        Assert.Equal(10, FinalProductCounter.Count()); // 2 scraps, 100 kg: one stage-1 product
        Assert.Equal(30, GameManager.Instance.Money);

        // Two more seconds press the kind-2 cube on its own: a second product brings the counter
        // to 20 and the money to 60, also shown as text, and the scrap objects are gone.
        EngineHost.Run(2f);
        Assert.True(FirstScene.Cubes[2] == null);
        Assert.Equal(20, FinalProductCounter.Count());
        Assert.Equal("60", MoneyText);
        Assert.Null(GameObject.Find("scrap1"));
        Assert.Null(GameObject.Find("scrap2"));
    }

    [Fact]
    public void TheNextBatchOfAPressedKindGetsANewContainer()
    {
        TestScene.LoadFirst();
        var model = FirstScene.Crane.CraneModel;
        Drop(0);
        EngineHost.Run(2.5f);
        // Pressing empties the crane, so the next cube starts from 0 kg and takes slot 0 again.
        Assert.Equal(0f, model.currentWeight);
        PickUp(1);
        Assert.Equal(20f, model.currentWeight);
        Assert.Same(model.ItemSlots[0], FirstScene.Cubes[1].transform.parent);

        // A second batch of the same kind makes its own product: counter 20 and money 60, twice a
        // single batch.
        Drop(1);
        EngineHost.Run(2.5f);

        Assert.True(FirstScene.Cubes[1] == null);
        Assert.Equal(20, FinalProductCounter.Count());
        Assert.Equal(60, GameManager.Instance.Money);
    }

    /// <summary>
    /// products is the number of items made, each worth 30 money, so money is checked as 30 ×
    /// products; with 0 kg saved no product is made even from a 1000 kg batch.
    /// </summary>
    [Theory]
    [InlineData(5000, 1000f, 4000, 30, 1)] // 20 scraps, 1000 kg: stage 3
    [InlineData(5000, 1050f, 3950, 40, 2)] // 1000 kg and 50 kg left: stage 3 and stage 1
    [InlineData(0, 1000f, 0, 0, 0)] // nothing left to make: no product, no money
    public void ScrapKgDecideTheFinalProducts(int scrapKg, float weight, int kgLeft, int cost, int products)
    {
        TestScene.LoadFirst();
        // scrapKg lives in the saved game model, and the press subtracts the batch weight from it,
        // as kgLeft shows (5000 − 1050 = 3950).
        GameData.Instance.model.model.scrapKg = scrapKg;
        Drop(0);
        EngineHost.Set(FirstScene.Cubes[0], "_weight", weight); // weighed by the press
        EngineHost.Run(2.5f);

        Assert.Equal(kgLeft, GameData.Instance.model.model.scrapKg);
        Assert.Equal(cost, FinalProductCounter.Count());
        Assert.Equal(30 * products, GameManager.Instance.Money);
    }

    // More than 200 kg left: one product of stage 1 or 2.
    [Fact]
    public void RestKgMakesOneProductOfTheAllowedStages()
    {
        TestScene.LoadFirst();
        Drop(0);
        EngineHost.Set(FirstScene.Cubes[0], "_weight", 250f);
        EngineHost.Run(2.5f);

        // A 250 kg batch may yield either stage, so both counter values are accepted; money is 30
        // either way because one product is made.
        Assert.Contains(FinalProductCounter.Count(), new[] { 10, 20 });
        Assert.Equal(30, GameManager.Instance.Money);
    }

    [Theory]
    [InlineData(-1, 0, 0)] // nothing saved: level 0, saved
    [InlineData(50, 54, 54)]
    [InlineData(64, 51, 53)]
    public void TheSavedLevelPicksTheLevel(int saved, int min, int max)
    {
        // A saved 50 must give level 54 and a saved 64 any level from 51 to 53, and in every row
        // the level key ends up saved.
        TestScene.LoadFirst(saved);

        Assert.InRange((int)LevelManager.Instance.CurrentLevel, min, max);
        Assert.True(PlayerPrefs.HasKey("level"));
    }

    [Fact]
    public void MoneyGrowsAndShowsUnlessTheButtonIsABulge()
    {
        TestScene.LoadFirst();
        var gm = GameManager.Instance;

        // GetMoney adds to the balance and refreshes the text; CheckPrice passes at exactly the
        // balance of 50 and fails one above it.
        gm.GetMoney(50);
        Assert.Equal("50", MoneyText);
        Assert.True(gm.CheckPrice(50));
        Assert.False(gm.CheckPrice(51));

        // With a bulge button current, GetMoney(10) is ignored and the balance stays 50.
        ButtonController.Instance.currentButton = FirstScene.Add<GameButton>(new GameObject("Bulge"), "buttonType", ButtonType.bulge);
        gm.GetMoney(10);
        Assert.Equal(50, gm.Money);
    }

    [Fact]
    public void GameOverClearsPoolsAndItsNextButtonLoadsTheNextLevel()
    {
        TestScene.LoadFirst(7);
        // An object taken from the pool must be destroyed one step after game over.
        var pooled = ObjectPool.Instance.GetGameObject(new GameObject("Junk"), Vector3.zero, Quaternion.identity);

        GameManager.Instance.OnGameOver();
        EngineHost.Step();
        Assert.True(pooled == null);

        // From saved level 7 the next-level button saves 8 and loads level 8.
        TransitionManager.Instance.GetNextLevelButton().onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(8, PlayerPrefs.GetInt("level"));
        Assert.Equal((LevelName)8, LevelManager.Instance.CurrentLevel);
    }
}
