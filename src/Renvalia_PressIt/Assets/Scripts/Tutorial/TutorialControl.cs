/*
 * Loops a UI pointer over the positions of every object tagged TutorPoint, collected once in
 * Awake. Each step shows the pointer, moves it to the next point over pointMoveDuration, hides it
 * by zeroing its x scale, and starts the next step from the sequence's OnComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialControl : MonoBehaviour
{
    [SerializeField] private RectTransform point;
    [SerializeField] private float pointMoveDuration;

    private List<Vector3> points;
    private int pathId;

    [SerializeField] private float scaleY;
    [SerializeField] private float scale;

    void Awake()
    {
        GetPoints();
        point.localScale = new Vector3(0, scaleY, scale);
    }

    void Start()
    {
        MovePoint();
    }

    void MovePoint()
    {
        point.gameObject.SetActive(true);

        // Wraps to 0 after the last point; with 3 points the ids go 1, 2, 0, 1, so the first move
        // targets points[1].
        pathId = pathId + 1 == points.Count ? 0 : pathId + 1;

        var sequence = DOTween.Sequence().SetUpdate(true);
        sequence.Append(point.DOScale(new Vector3(0.5f, scaleY, scale), 0))
        .Append(point.DOMove(points[pathId], pointMoveDuration))
        .Append(point.DOScale(new Vector3(0, scaleY, scale), 0))
        .OnComplete(() =>
        {
            MovePoint();
        });
    }

    void GetPoints()
    {
        points = new List<Vector3>();

        GameObject[] pointObjects = GameObject.FindGameObjectsWithTag("TutorPoint");

        foreach (GameObject item in pointObjects)
        {
            points.Add(item.transform.position);
        }
    }

}
