/*
 * Component that requires a BoxCollider and declares scrap prefabs and per-group state: colour
 * coordinates, a scrap count, a waypoint path, a completion callback and a DOTween sequence. Init
 * takes the colour coordinates, count, path and callback as parameters. Generation, movement and
 * completion have their own private methods, and OnDestroy is a separate hook.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DeadMosquito.AndroidGoodies.Examples.ExtensionsExamples;
using Random = UnityEngine.Random;

[RequireComponent(typeof(BoxCollider))]
public class ScrapGroup : MonoBehaviour
{
    private BoxCollider box;
    [SerializeField] private List<Scrap> scrapPrefabs;
    private List<Scrap> _allScraps;
    private List<Transform> _path;
    private List<Vector2> _colorCoords;
    private Action _callback;
    private int _count;
    private Sequence move;

    private void Awake()
    {

    }

    public void Init(List<Vector2> colorCoords, int count, List<Transform> path, Action callback)
    {

    }

    private void GenerateScraps()
    {
        
    }

    private void GenerateScrap()
    {
    }

    private void Move()
    {
        
    }

    private void OnComplete()
    {
        
    }

    private void OnDestroy()
    {
        
    }
}
