/*
 * Manages the player's crane. It spawns the selected prefab under the spawn point and hands
 * control to it, then returns control to the human character when the crane dies or is reset. A
 * magnet upgrade is pushed into every crane prefab. A crane upgrade destroys the current crane and
 * respawns another prefab index. The current crane, its index and the snow flag persist between
 * calls, so each new crane inherits the particle setting.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField]
    private ArrowIndicator arrowIndicator;

    [SerializeField]
    private HumanControl humanControl;

    [SerializeField]
    private List<Crane> cranePrefabs;

    [SerializeField]
    private Transform spawnPoint;

    [SerializeField]
    private Color indicatorColor;

    /// <summary>
    /// Last applied upgrades, compared so that unchanged upgrades are not reapplied.
    /// </summary>
    private CraneUpgrade _craneUpgrade;

    private MagnetUpgrade _magnetUpgrade;

    [SerializeField]
    private PlayerMovement playerMovement;

    private Crane currentCrane;

    public PlayerMovement PlayerMovement => playerMovement;

    public MagnetTrigger magnetTrigger => currentCrane.MagnetTrigger;

    public CraneController craneController => currentCrane ? currentCrane.CraneController : null;

    private int _currentCraneIndex;

    private bool _snow;

    private void Awake()
    {
    }

    private void Start()
    {
        SpawnCrane();
    }

    public void Upgrade(MagnetUpgrade magnetUpgrade,CraneUpgrade craneUpgrade)
    {
        // This if governs only the foreach, and it changes the prefabs, so instances spawned
        // afterwards carry the magnet upgrade.
        if(_magnetUpgrade != magnetUpgrade)
        foreach (var item in cranePrefabs)
        {
            item.Upgrade(magnetUpgrade);
        }

        _magnetUpgrade = magnetUpgrade;

        if (_craneUpgrade != craneUpgrade)
        {
            _craneUpgrade = craneUpgrade;
            UpgradeCraneModel();
        }
    }

    public void SpawnCrane()
    {
        SpawnCrane(spawnPoint);
    }

    private void SpawnCrane(Transform spawn)
    {
        // The instance is parented to the spawn transform and then zeroed locally, so it sits
        // exactly on that point.
        var crane = Instantiate(cranePrefabs[_currentCraneIndex], spawn);

        // The previous crane's menu is deactivated before the reference is overwritten.
        if (currentCrane)
            currentCrane.DeactivateMenu();

        currentCrane = crane;
        crane.transform.localPosition = Vector3.zero;
        crane.transform.localRotation = Quaternion.identity;
        crane.EnableParticle(_snow);
        SetInCrane(crane);
    }

    private void UpgradeCraneModel()
    {
        DestroyCrane();

        // Level2 is checked first, so if both flags are set, index 1 wins. If neither is set, the
        // crane is destroyed and none is respawned.
        if (_craneUpgrade.Level2)
        {
            _currentCraneIndex = 1;
            SpawnCrane();
        }
        else if (_craneUpgrade.Level3)
        {
            _currentCraneIndex = 2;
            SpawnCrane();
        }
    }

    private void DestroyCrane()
    {
        foreach (var item in cranePrefabs)
            if (currentCrane == item)
                currentCrane = null;

        Destroy(currentCrane.gameObject);
    }

    private void CraneShakeEffect()
    {
    }

    public void SetInCrane(Crane crane)
    {
        humanControl.Deactivate();
        // Acts on currentCrane, which is why SpawnCrane assigns it before calling here.
        currentCrane.SetPlayerActive();
        currentCrane.OnDeathCrane += Currentcrane_OnDeathCrane;
    }

    private void GetOut()
    {
        humanControl.Activate();
        // The human character reappears at the crane's position.
        humanControl.transform.position = currentCrane.transform.position;
        Debug.Log("End of Crane Move");
        // The death handler is unsubscribed so a later death does not run GetOut again.
        currentCrane.OnDeathCrane -= Currentcrane_OnDeathCrane;
        currentCrane.SetPlayerInactive();

        arrowIndicator.Disable();
    }

    private void Currentcrane_OnDeathCrane()
    {
        GetOut();
    }

    public void ResetCrane()
    {
        ((HelicopterController)currentCrane.Controller).SetMagnetHeight(0.3f ,1f);
        GetOut();
    }

    #region Particle And Arrow

    public void EnableParticle(bool snow)
    {
        // Stored so cranes spawned later receive the same setting in SpawnCrane.
        _snow = snow;

        if(currentCrane)
            currentCrane.EnableParticle(snow);
    }

    public void ArrowPointTo(int preor,Transform point, Color color)
    {
        arrowIndicator.PointTo(preor, point, color);
    }

    public void HideArrow(int preor = -1)
    {
        arrowIndicator.Hide(preor);
    }

    private void ResetArrow()
    {
        arrowIndicator.Hide();
    }

    #endregion

}
