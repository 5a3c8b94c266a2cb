/*
 * Ties one crane's parts together and exposes its magnet, model, controllers and input to other
 * code. On Awake it shows only the cabin object whose index matches the crane ID, then registers a
 * timed game-over sequence with the TimerController. When that sequence fires, crane control stops
 * and the end panel opens. OnGameOver then waits for the next Fade.onFaded to set the UI callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;

public class Crane : MonoBehaviour
{
    [SerializeField] private MagnetTrigger magnetTrigger;
    [SerializeField] private CraneModel craneModel;
    [SerializeField] [FormerlySerializedAs("controller")] public CraneController craneController;
    [SerializeField] private InputHandler inputHandler;
    [SerializeField] private VehicleController vehicleController;
    [SerializeField] private GameObject menu;

    public event System.Action OnDeathCrane;

    public MagnetTrigger MagnetTrigger => magnetTrigger;
    public CraneModel CraneModel => craneModel;
    public CraneController CraneController => craneController;
    public InputHandler InputHandler => inputHandler;
    public VehicleController Controller => vehicleController;
    public Transform MagnetTransform => magnetTrigger.transform;

    /// <summary>
    /// Needs GameManager.Instance and its CabinObjects to exist before this Awake runs.
    /// </summary>
    private void Awake()
    {
        CabinObjects cabinObjects = GameManager.Instance.CabinObjects;

        // Every index other than CraneID is switched off. With CraneID 2 and four objects, only
        // index 2 stays active, and an ID outside the list leaves all of them off.
        for (int i = 0; i < cabinObjects.cabinObjects.Count; i++)
        {
            if (i == craneController.CraneID)
            {
                cabinObjects.ObjectActivation(i, true);
            }
            else
            {
                cabinObjects.ObjectActivation(i, false);
            }
        }

        TriggerFunctionAfterTime triggerFunctionAfterTime = new TriggerFunctionAfterTime(
            craneController.CraneSoundObject.EngineStopSound, 10, FunctionType.CALL);

        // Subscribing to Fade.onFaded here means OnGameOver only reacts to a fade that happens
        // after game over.
        triggerFunctionAfterTime.triggerFunctionCall = () =>
        {
            craneController.enabled = false;
            Fade.onFaded += OnGameOver;
            GameManager.Instance.IsGameOver = true;
            ((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).HideInstantly();
            UIManager.Instance.GetPanelOfType(UIPanelType.END).Show();
            // The coroutine runs on this crane, so it stops if this GameObject is deactivated or
            // destroyed.
            StartCoroutine(((EndPanel)UIManager.Instance.GetPanelOfType(UIPanelType.END)).StartCollectDollars());
        };

        TimerController.Instance.EndingPoint(13, triggerFunctionAfterTime);
    }

    private void OnGameOver()
    {
        UILib.callback = delegate {
            UIManager.Instance.GetPanelOfType(UIPanelType.END).Show();
            UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY).Hide();
        };

        // Unsubscribing inside the handler makes it run once per subscription, so later fades
        // don't reset the callback.
        Fade.onFaded -= OnGameOver;
    }

    /// <summary>
    /// Only the magnet changes; the model and controllers are untouched.
    /// </summary>
    public void Upgrade(MagnetUpgrade magnetUpgrade)
    {
        magnetTrigger.Upgrade(magnetUpgrade);
    }

    public void EnableParticle(bool snow)
    {
        craneModel.EnableParticles(snow);
    }

    public void DeactivateMenu()
    {
        menu.SetActive(false);
    }

    public void SetPlayerActive()
    {
        inputHandler.SetActive(true);
    }

    public void SetPlayerInactive()
    {
        inputHandler.SetActive(false);
    }

    public void EngineStart()
    {
    }

    private void EngineStop()
    {
    }

    private void OnDestroy()
    {
    }
}
