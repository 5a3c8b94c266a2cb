/*
 * Turns a container's queued cubes into final products. Init stores the parameters, path and
 * callback, and computes a scrap count per cube. It then draws kilograms from the shared GameData
 * scrap pool and converts them into stage 1–3 products, which it instantiates at the container.
 * The callback fires synchronously before Init returns -1. MoveOnWayPoints separately tweens the
 * container through its waypoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
using DeadMosquito.AndroidGoodies.Examples.ExtensionsExamples;

public class ScrapContainer : MonoBehaviour
{
    [SerializeField] private ScrapGroup scrapGroupPrefab;
    private ScrapContainerParameters _scrapParameter;
    private List<Transform> _scrapPath;
    private Action _callback;
    private float groupGenerateIntense = 0.25f;
    private int groupCount;
    private int completedGroups;
    [SerializeField] private List<FinalProduct> _finalProductList;
    private List<int> scrapsInGroup;
    /// <summary>
    /// Scale between cube weight and scrap units; CalcGroupCount divides by it and
    /// CalculateFinalProds multiplies by it.
    /// </summary>
    private int scrapForKgTrash = 50;
    /// <summary>
    /// Kilograms per guaranteed stage-3 product.
    /// </summary>
    private int groupMaxKg = 1000;

    /// <summary>
    /// Filled from outside; Init reads it. An empty queue yields no products.
    /// </summary>
    public List<CollactableCube> cubiesQueue = new List<CollactableCube>();

    public ScrapContainerParameters Parameters
    {
        get => _scrapParameter;
        set => _scrapParameter = value;
    }

    public List<Transform> WayPoints
    {
        set => _scrapPath = value;
    }

    public void Construct()
    {
        gameObject.name = _scrapParameter.name;
    }

    public void MoveOnWayPoints()
    {
        var sequence = DOTween.Sequence();
        // Appended tweens run one after another, 0.5 s per waypoint; _scrapPath must already be
        // set.
        _scrapPath.ForEach(x => sequence.Append(transform.DOMove(x.position, 0.5f)));
    }

    public float Init(ScrapContainerParameters scrapParameter, List<Transform> scrapPath, Action callback)
    {
        _scrapParameter = scrapParameter;
        _scrapPath = scrapPath;
        _callback = callback;
        // Must run first, because CalculateFinalProds reads scrapsInGroup.
        CalcGroupCount();
        GenerateFinalProducts(CalculateFinalProds());
        // A null callback throws here, after the products have already been spawned.
        _callback();
        return -1f;
    }

    private void CalcGroupCount()
    {
        // One entry per queued cube, in queue order, from its Weight scaled by scrapForKgTrash and
        // rounded up by Mathf.CeilToInt.
        scrapsInGroup = cubiesQueue.Select(x => Mathf.CeilToInt(x.Weight / scrapForKgTrash)).ToList();
        groupCount = scrapsInGroup.Count;
    }

    private void GenerateScrapGroup()
    {
    }

    private void ScrapGroupCallback()
    {
        
    }

    private List<FinalProduct> CalculateFinalProds()
    {
        var totalValue = 0;
        foreach (var i in scrapsInGroup)
        {
            totalValue += i;
        }

        int remainKg = GameData.Instance.model.model.scrapKg;
        // Takes at most what the pool holds: pool 2600 kg with 60 units (3000 kg) takes 2600 and
        // leaves 0.
        int currentScrapKg = Mathf.Min(remainKg, totalValue * scrapForKgTrash);
        GameData.Instance.model.model.scrapKg = remainKg - currentScrapKg;

        // This local shadows the field; for example, 2600 / 1000 gives 2 stage-3 products and 600
        // kg left.
        int groupCount = currentScrapKg / groupMaxKg;
        int group_1 = 0;
        int group_2 = 0;
        int group_3 = 0;

        for (int i = 0; i < groupCount; i++)
        {
            group_3++;
        }

        int leftKg = currentScrapKg % groupMaxKg;
        // For leftovers of 401–999 kg, Random.value (0 to 1 inclusive) gives stage 3 about 25%,
        // stage 2 about 55% and stage 1 about 20% of the time; 600 kg lands here.
        if (leftKg > 400)
        {
            double rnd = Random.value;
            if (rnd <= 0.25f)
            {
                group_3++;
            }
            else if (rnd <= 0.8f)
            {
                group_2++;
            }
            else
            {
                group_1++;
            }
        }
        else if (leftKg > 200)
        {
            double rnd = Random.value;
            if (rnd <= 0.75f)
            {
                group_2++;
            }
            else
            {
                group_1++;
            }
        }
        else if (leftKg > 0)
        {
            group_1++;
        }

        List<FinalProduct> prods = new List<FinalProduct>();
        // Prefabs are filtered by Stage and added in stage 1, 2, 3 order.
        prods.AddRange(_finalProductList.Where(x => x.Stage == 1).ToList().GetRandomValuesFromList(group_1));
        prods.AddRange(_finalProductList.Where(x => x.Stage == 2).ToList().GetRandomValuesFromList(group_2));
        prods.AddRange(_finalProductList.Where(x => x.Stage == 3).ToList().GetRandomValuesFromList(group_3));

        return prods;
    }

    private void GenerateFinalProducts(List<FinalProduct> prods)
    {
        // Each product spawns at the container's position and rotation and is left unparented.
        prods.ForEach(x => Instantiate(x, transform.position, transform.rotation));
    }
}
