/*
 * Holds a RectTransform and TextMeshPro text reference; Init and Play have empty bodies.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WeightUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private TextMeshProUGUI text;

    public void Init(int weight, Vector2 viewpordPos)
    {
    }

    private void Play()
    {
    }
}
