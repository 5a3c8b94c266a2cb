/*
 * Opens the upgrade panel while the object tagged "Magnet Model" is inside the trigger, and sells
 * magnet levels in order from a serialized list. magnetUpgradeIndex is the owned level, and the
 * price shown is that of the next entry. When the current entry is the last one, the label reads
 * "MAX". A purchase spends money, advances the index and stores it in GameManager. It then pushes
 * the new radius to the player's magnet trigger and the new max weight to the player's crane, or
 * to the delegate when there is none, and to every crane. On start, the saved level is restored
 * and applied after a 2.5 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeZone : MonoBehaviour
{
    #region Fiels

    private bool playerOnUpgradeZone;

    /// <summary>
    /// Invoked with the new max weight when the player has no crane controller, both on purchase
    /// and on load.
    /// </summary>
    public delegate void OnUpgradeMagnetMaxWeight(int weight);
    public OnUpgradeMagnetMaxWeight onUpgradeMagnetMaxWeight;

    [SerializeField] private Player player;
    [SerializeField] private List<MagnetUpgrade> magnetUpgrades;
    [SerializeField] private List<CraneUpgrade> craneUpgrades;
    [SerializeField] private Color indicatorColor;

    /// <summary>
    /// Stays between 0 and Count - 1, because Upgrade refuses to advance past the last entry.
    /// </summary>
    public int magnetUpgradeIndex = 0;
    #endregion

    private void Awake()
    {
        
    }

    private void Start()
    {
        Load();
    }

    #region Collision detection
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Magnet Model"))
        {
            UpgradePanel upgradePanel = UIManager.Instance.GetPanelOfType(UIPanelType.UPGRADE) as UpgradePanel;
            upgradePanel.Show();
            playerOnUpgradeZone = true;
            OnMagnetUpgradeButton();

            CheckForUpgradeTutor();
        }   
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Magnet Model"))
        {
            UpgradePanel upgradePanel = UIManager.Instance.GetPanelOfType(UIPanelType.UPGRADE) as UpgradePanel;
            upgradePanel.Hide();
            playerOnUpgradeZone = false;
        }
    }
    #endregion

    /// <summary>
    /// Example: with three entries and index 1, upgradeNext is entry 2 and the label shows entry
    /// 2's Price. At index 2, upgradeNext is null and the label shows "MAX".
    /// </summary>
    public void OnMagnetUpgradeButton()
    {
        UpgradePanel upgradePanel = UIManager.Instance.GetPanelOfType(UIPanelType.UPGRADE) as UpgradePanel;

        MagnetUpgrade upgradeNext = magnetUpgradeIndex < magnetUpgrades.Count - 1 ? magnetUpgrades[magnetUpgradeIndex + 1] : null;
        MagnetUpgrade upgrade = magnetUpgrades[magnetUpgradeIndex];
        bool canUpgrade = (upgradeNext != null) && GameManager.Instance.CheckPrice(GetPrice());
        string strPrice = upgrade == magnetUpgrades[magnetUpgrades.Count - 1] ? "MAX" : UILib.GetStrPrice(GetPrice());

        upgradePanel.UpgradeElementUI.priceLabel.text = strPrice;
        upgradePanel.UpgradeElementUI.imgNextVehicle.sprite = upgrade.VehicleIcon;
        upgradePanel.UpgradeElementUI.rectNextVehicle.rect.Set(magnetUpgrades[magnetUpgradeIndex].UpgradeIndex.x, magnetUpgrades[magnetUpgradeIndex].UpgradeIndex.y, upgradePanel.UpgradeElementUI.rectNextVehicle.rect.size.x, upgradePanel.UpgradeElementUI.rectNextVehicle.rect.size.y);
        // Cleared first because this runs on every zone entry. Otherwise listeners would pile up,
        // and one click would attempt several purchases.
        upgradePanel.UpgradeElementUI.btnUpgrade.onClick.RemoveAllListeners();
        upgradePanel.UpgradeElementUI.btnUpgrade.onClick.AddListener(delegate
        {
            // The index may have moved since the panel was filled, so it is read again. canUpgrade
            // is taken before Upgrade, so it describes the state before buying.
            upgradeNext = magnetUpgradeIndex < magnetUpgrades.Count - 1 ? magnetUpgrades[magnetUpgradeIndex + 1] : null;
            upgrade = magnetUpgrades[magnetUpgradeIndex];
            canUpgrade = (upgradeNext != null) && GameManager.Instance.CheckPrice(GetPrice());
            Upgrade();

            // The index has already advanced here, so GetPrice returns the price of the level
            // after the one just bought.
            if(canUpgrade)
            {
                upgradePanel.UpgradeElementUI.priceLabel.text = upgradeNext == magnetUpgrades[magnetUpgrades.Count - 1] ? "MAX" : UILib.GetStrPrice(GetPrice());
                upgradePanel.UpgradeElementUI.imgNextVehicle.sprite = upgradeNext.VehicleIcon;
                upgradePanel.UpgradeElementUI.rectNextVehicle.rect.Set(magnetUpgrades[magnetUpgradeIndex].UpgradeIndex.x, magnetUpgrades[magnetUpgradeIndex].UpgradeIndex.y, upgradePanel.UpgradeElementUI.rectNextVehicle.rect.size.x, upgradePanel.UpgradeElementUI.rectNextVehicle.rect.size.y);
            } else
            {
                // Reached when the player is already at the last level or lacks the money, so the
                // label reflects the unchanged level.
                upgradePanel.UpgradeElementUI.priceLabel.text = upgrade == magnetUpgrades[magnetUpgrades.Count - 1]
                                                                    ? "MAX"
                                                                    : UILib.GetStrPrice(GetPrice());
            }
        });
    }

    private void Upgrade()
    {
        if (magnetUpgradeIndex >= magnetUpgrades.Count - 1)
            return;

        // A failed price check shows the EXCEPT panel and leaves money and level untouched.
        if (!GameManager.Instance.CheckPrice(GetPrice())) 
        {
            UIManager.Instance.GetPanelOfType(UIPanelType.EXCEPT).Show();
            return;
        }

        // The price is read before the increment, so it is the cost of the level being bought.
        GameManager.Instance.GetMoney(-GetPrice());
        magnetUpgradeIndex++;
        // Saved so StartLoad can restore the level on the next start.
        GameManager.Instance.MagnetUpgrade = magnetUpgradeIndex;
        MagnetUpgrade magnetUpgrade = magnetUpgrades[magnetUpgradeIndex];

        player.magnetTrigger.magnetPower = magnetUpgrade.MagnetRadius;

        if (player.craneController == null)
            onUpgradeMagnetMaxWeight(magnetUpgrade.MaxWeight);
        else
            player.craneController.onMagnetPowerChanged(magnetUpgrade.MaxWeight);

        foreach (CraneController car in PlayerManager.Instance.GetCranes())
        {
            car.onMagnetPowerChanged(magnetUpgrade.MaxWeight);
        }
    }

    public void Load()
    {
        StartCoroutine(StartLoad());
    }

    /// <summary>
    /// Reads the saved level only after waiting 2.5 seconds, then applies that entry's radius and
    /// weight.
    /// </summary>
    IEnumerator StartLoad()
    {
        yield return new WaitForSeconds(2.5f);

        magnetUpgradeIndex = GameManager.Instance.MagnetUpgrade;

        MagnetUpgrade magnetUpgrade = magnetUpgrades[magnetUpgradeIndex];
        player.magnetTrigger.magnetPower = magnetUpgrade.MagnetRadius;

        if (player.craneController == null)
            onUpgradeMagnetMaxWeight(magnetUpgrade.MaxWeight);
        else
            player.craneController.onMagnetPowerChanged(magnetUpgrade.MaxWeight);

        foreach (CraneController car in PlayerManager.Instance.GetCranes())
        {
            // The equipped crane is skipped. The other cranes receive the weight only above level
            // 0, so at level 0 they keep their own values.
            if (PlayerManager.Instance.equipedCrane.CraneID == car.CraneID)
                continue;

            if (magnetUpgradeIndex > 0)
                car.onMagnetPowerChanged(magnetUpgrade.MaxWeight);
        }

        yield return null;
    }

    private void DisableUpgrades()
    {
        for (int i = magnetUpgrades.Count - 1; i >= 0; i--)
        {
            if (magnetUpgrades[i].CraneID == PlayerManager.Instance.equipedCrane.CraneID)
            {
                magnetUpgrades.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Example: with four entries and index 3, no next entry exists and the result is 0.
    /// </summary>
    public int GetPrice()
    {
        return magnetUpgradeIndex < magnetUpgrades.Count - 1 ? magnetUpgrades[magnetUpgradeIndex + 1].Price : 0;
    }

    #region Tutorial
    private void CheckForUpgradeTutor()
    {
        // The tutorial button is activated only on level number 1.
        if(GameManager.Instance.GetLevelData().levelNumber == 1)
        {
            TutorManager.Instance.GameplayTutorialPanel.ActivateButton(TutorManager.Instance.GameplayTutorialPanel.StartBtnTutor);
        }
    }
    #endregion
}
