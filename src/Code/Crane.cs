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

    public MagnetTrigger MagnetTrigger => magnetTrigger;
    public CraneModel CraneModel => craneModel;
    public CraneController CraneController => craneController;
    public InputHandler InputHandler => inputHandler;

    private void Awake()
    {
        CabinObjects cabinObjects = GameManager.Instance.CabinObjects;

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

        triggerFunctionAfterTime.triggerFunctionCall = () =>
        {
            craneController.enabled = false;
            Fade.onFaded += OnGameOver;
            GameManager.Instance.IsGameOver = true;
            ((GameplayPanel)UIController.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).HideInstantly();
            UIController.Instance.GetPanelOfType(UIPanelType.END).Show();
            StartCoroutine(((EndPanel)UIController.Instance.GetPanelOfType(UIPanelType.END)).StartCollectDollars());
        };

        TimerController.Instance.EndingPoint(13, triggerFunctionAfterTime);
    }

    private void OnGameOver()
    {
        UILib.callback = delegate {
            UIController.Instance.GetPanelOfType(UIPanelType.END).Show();
            UIController.Instance.GetPanelOfType(UIPanelType.GAMEPLAY).Hide();
        };

        Fade.onFaded -= OnGameOver;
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
