/*
 * Tests the upgrade flow: the magnet entering the upgrade zone opens the upgrade panel, the button
 * spends money, and purchases raise magnet power and every crane's weight limit. They also check
 * that a saved upgrade returns after the game scene reloads, how an upgrade element lays out its
 * tiles and price, and that upgrade info entries are added and removed. LoadWithCrane stores level
 * 0 before loading, and Zone looks up the scene's UpgradeZone again on each access, so it finds
 * the new zone after a reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    // The first scene with the player in the crane the game spawned.
    private static Crane LoadWithCrane()
    {
        TestScene.LoadFirst(0);
        return FirstScene.Crane;
    }

    private static UpgradeZone Zone => GameObject.Find("UpgradeZone").GetComponent<UpgradeZone>();

    private static void AssertMaxWeight(float kg, Crane crane)
    {
        Assert.Equal(kg, crane.CraneModel.maxKgLimit);
        // Every crane PlayerManager lists, not just the equipped one, must carry the same limit.
        Assert.All(PlayerManager.Instance.GetCranes().FindAll(x => x != PlayerManager.Instance.equipedCrane),
            x => Assert.Equal(kg, x.GetComponent<CraneModel>().maxKgLimit));
    }

    [Fact]
    public void MagnetInTheZoneBuysUpgradesWithPressMoney()
    {
        var crane = LoadWithCrane();
        var ui = UIManager.Instance;
        var element = ui.UpgradePanel.UpgradeElementUI;
        // This position is inside the upgrade zone; half a second lets the panel swap in.
        crane.transform.position = new Vector3(-20, 0, -3);
        EngineHost.Run(0.5f);
        Assert.True(ui.UpgradePanel.Active);
        Assert.False(ui.GetPanelOfType(UIPanelType.GAMEPLAY).Active);
        Assert.True(TutorManager.Instance.GameplayTutorialPanel.StartBtnTutor.activeSelf);

        Assert.Equal("100", element.priceLabel.text);
        Assert.Equal("Vehicle0", element.imgNextVehicle.sprite.name);

        element.btnUpgrade.onClick.Invoke();
        // Without enough money the EXCEPT panel opens and nothing is bought.
        Assert.True(ui.GetPanelOfType(UIPanelType.EXCEPT).Active);
        Assert.Equal(0, Zone.magnetUpgradeIndex);

        GameManager.Instance.GetMoney(1000);
        element.btnUpgrade.onClick.Invoke();
        // Spending 100 from 1000 leaves 900, and the next price shown is 200.
        Assert.Equal(900, GameManager.Instance.Money);
        Assert.Equal(1, GameManager.Instance.MagnetUpgrade);
        Assert.Equal("200", element.priceLabel.text);
        Assert.Equal("Vehicle1", element.imgNextVehicle.sprite.name);
        Assert.Equal(2f, crane.MagnetTrigger.magnetPower);
        AssertMaxWeight(150f, crane);

        element.btnUpgrade.onClick.Invoke();
        element.btnUpgrade.onClick.Invoke();
        // Only one of the two clicks charges: 900 - 200 = 700, and at index 2 the price becomes
        // MAX.
        Assert.Equal(700, GameManager.Instance.Money);
        Assert.Equal(2, Zone.magnetUpgradeIndex);
        Assert.Equal("MAX", element.priceLabel.text);
        Assert.Equal(3f, crane.MagnetTrigger.magnetPower);
        AssertMaxWeight(200f, crane);

        crane.transform.position = Vector3.zero;
        EngineHost.Run(0.5f);
        // Leaving the zone swaps the upgrade panel back for the gameplay panel.
        Assert.False(ui.UpgradePanel.Active);
        Assert.True(ui.GetPanelOfType(UIPanelType.GAMEPLAY).Active);
    }

    [Fact]
    public void TheSavedUpgradeComesBackWhenTheGameSceneLoadsAgain()
    {
        LoadWithCrane();
        GameManager.Instance.MagnetUpgrade = 2;
        Game.Instance.LoadScene(true);
        EngineHost.Run(2.4f);
        // At 2.4 s the reloaded zone still shows index 0; by 2.6 s the saved value 2 has been
        // applied.
        Assert.Equal(0, Zone.magnetUpgradeIndex);

        EngineHost.Run(0.2f);
        Assert.Equal(2, Zone.magnetUpgradeIndex);
        Assert.Equal(3f, FirstScene.Crane.MagnetTrigger.magnetPower);
        AssertMaxWeight(200f, FirstScene.Crane);
    }

    [Theory]
    [InlineData(true, false, 1, "150", true, true)]
    [InlineData(true, true, 3, "MAX", false, false)]
    [InlineData(false, false, -1, "", false, false)]
    public void ElementInitLaysOutTilesAndPrice(bool canUpgrade, bool last, int count, string label, bool moneyIcon, bool clickable)
    {
        TestScene.LoadFirst();
        var element = UIManager.Instance.UpgradePanel.UpgradeElementUI;
        element.Init(canUpgrade, last, 3, count, "150", null);
        EngineHost.Run(1.1f);

        var tiles = GameObject.Find("Tiles").transform;
        Assert.Equal(3, tiles.childCount);
        for (int i = 0; i < 3; i++)
            Assert.Equal(i < count ? Color.yellow : Color.white, tiles.GetChild(i).GetComponent<Image>().color);
        Assert.Equal(label, element.priceLabel.text);
        Assert.Equal(moneyIcon, GameObject.Find("MoneyIcon") != null);
        Assert.Equal(clickable, element.btnUpgrade.interactable);
    }

    [Fact]
    public void MagnetAndCraneUpgradesWidenRadiusAndTakeTheSavedLimit()
    {
        var crane = LoadWithCrane();
        crane.MagnetTrigger.Upgrade(FirstScene.Asset<MagnetUpgrade>("M", "modifiedValue", 1.5f));
        // A modifiedValue of 1.5 brings the magnet power to 2.5.
        Assert.Equal(2.5f, crane.MagnetTrigger.magnetPower);

        DataController.Instance.GetCraneSave().Limit = 250;
        crane.CraneModel.Upgrade(FirstScene.Asset<CraneUpgrade>("C", "dataInfo", new CraneUpgradeInfo()));
        // The limit comes from the saved 250, not from the empty upgrade info, and the carried
        // weight resets to 0.
        Assert.Equal(250f, crane.CraneModel.maxKgLimit);
        Assert.Equal(0f, crane.CraneModel.currentWeight);
    }

    [Fact]
    public void UpgradeInfoShowsOneEntryEachAndHideRemovesThem()
    {
        TestScene.LoadFirst();
        var panel = UIManager.Instance.UpgradePanel;
        panel.Show();
        panel.CreateUpgradeInfo(new Dictionary<Sprite, int> { { new Sprite(), 10 }, { new Sprite(), 20 } });
        EngineHost.Run(0.6f);
        var root = GameObject.Find("Upgrade").transform;
        int shown = 0;
        for (int i = 0; i < root.childCount; i++)
            if (root.GetChild(i).name == "UpgradeInfo(Clone)" && root.GetChild(i).gameObject.activeSelf)
                shown++;
        Assert.Equal(2, shown);

        panel.Hide();
        EngineHost.Run(0.5f);
        // GameObject.Find only returns active objects, so this shows that no active clone is left.
        Assert.Null(GameObject.Find("UpgradeInfo(Clone)"));
    }
}
