/*
 * A static hub through which other code reaches one instance each of several scene controllers.
 * Each controller writes itself into its ReferenceHub field in Awake, so a field is null until
 * that object awakes and then points at the last one to do so. AlarmUISwitch has no field; its
 * property searches the scene on every read, inactive objects included. The controllers themselves
 * only toggle a panel or line, count cards or hold a control flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ReferenceHub
{
    public static PlayerActiverControlController PlayerActiverControlController;
    /// <summary>
    /// includeInactive true is what finds the switch after FirstScene deactivates it; each read is
    /// a full scene search.
    /// </summary>
    public static AlarmUISwitch AlarmUISwitch => UnityEngine.Object.FindObjectOfType<AlarmUISwitch>(true);
    public static BoatController BoatController;
    public static FlightFinishScrollingAndSwipe FlightFinishScrollingAndSwipe;
    public static MajorUIController UIController;
    public static CardController CardController;
    public static MarsLocationConsequencesController MarsLocationConsequencesController;
}

public class PlayerActiverControlController : MonoBehaviour
{
    public bool IsHaveControl;

    private void Awake()
    {
        ReferenceHub.PlayerActiverControlController = this;
    }
}

public class AlarmUISwitch : MonoBehaviour
{
}

public class BoatController : MonoBehaviour
{
    [SerializeField] private LineRenderer pointLine;

    private void Awake()
    {
        ReferenceHub.BoatController = this;
    }

    public void DrawPointLine(bool draw)
    {
        pointLine.enabled = draw;
    }
}

public class FlightFinishScrollingAndSwipe : MonoBehaviour
{
    [SerializeField] private GameObject flightFinishScroll;

    /// <summary>
    /// Starts as an empty list.
    /// </summary>
    public List<FlightFinishSwipeScrollLocation> FlightFinishSwipeScrollLocations = new List<FlightFinishSwipeScrollLocation>();

    private void Awake()
    {
        ReferenceHub.FlightFinishScrollingAndSwipe = this;
    }

    public void OpenFlightFinishScroll()
    {
        flightFinishScroll.SetActive(true);
    }
}

public class MajorUIController : MonoBehaviour
{
    [SerializeField] private GameObject majorPanel;

    private void Awake()
    {
        ReferenceHub.UIController = this;
    }

    public void ShowMajor()
    {
        majorPanel.SetActive(true);
    }
}

public class CardController : MonoBehaviour
{
    public int CardsCount;

    private void Awake()
    {
        ReferenceHub.CardController = this;
    }

    public void GetCard()
    {
        // Counts up by one per call, starting from 0.
        CardsCount++;
    }
}

public class MarsLocationConsequencesController : MonoBehaviour
{
    [SerializeField] private GameObject consequencesPanel;

    /// <summary>
    /// The callback to run when the panel closes; null until OpenConsequences is called.
    /// </summary>
    private Action _onClose;

    private void Awake()
    {
        ReferenceHub.MarsLocationConsequencesController = this;
    }

    public void OpenConsequences(Action callback)
    {
        // A second open replaces the earlier callback rather than adding to it.
        _onClose = callback;
        consequencesPanel.SetActive(true);
    }

    // The consequences panel's continue button.
    public void CloseConsequences()
    {
        consequencesPanel.SetActive(false);
        // The callback is not cleared, so closing again runs it again; with no callback, the ?.
        // skips the call.
        _onClose?.Invoke();
    }
}
