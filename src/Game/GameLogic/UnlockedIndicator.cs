/*
 * Controls the marker for an unlockable ground tile: it scales and pulses its text with DOTween,
 * turns on an elevator object and can hide itself.
 */
using UnityEngine;
using DG.Tweening;

public class UnlockedIndicator : MonoBehaviour
{ 
    [SerializeField] private int _day;
    [SerializeField] private GroundTile _groundTile;
    [SerializeField] private Transform _unlockText;
    [SerializeField] private GameObject _elevator;
    private bool _show;

    public GroundTile GroundTile => _groundTile;

    public void SetUnlockTextSize(float size)
    {
        _unlockText.localScale = Vector3.one * size;
    }

    public void SetOpenAnim()
    {
        // Yoyo with 2 loops grows the text to 1.2 over 0.3 seconds and then shrinks it back, 0.6
        // seconds in total.
        _unlockText.DOScale(1.2f, 0.3f).SetLoops(2, LoopType.Yoyo);
    }

    public void ActiveElevator()
    {
        _elevator.SetActive(true);
    }

    public void HideIndicator()
    {
        gameObject.SetActive(false);
    }

    public void Show(int day)
    {
     
    }

    public void Hide()
    {

    }

    void Update()
    {
       
    }

    private void UpdateRotation()
    {

    }
}
