/*
 * Manages the border and column objects placed on ground tiles, and the per-day unlock indicators.
 * InitDay or FirstLoad unlocks the indicators up to the current day and queues the border
 * parameters their tiles return, while CreateDefaults collects column parameters for tiles still
 * holding no border item. OnBorderCreateScenario then sorts the queue, spawns queued items at
 * random with odds set by tile level, spawns the default columns and clears the queue.
 * DestroyPreviousItems later shrinks and removes everything spawned and hides the indicators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class GroundController : MonoBehaviour
{
    [SerializeField] private List<UnlockedIndicator> _unlockedIndicators = new List<UnlockedIndicator>();
    [SerializeField] private GameObject _groundContainer;
    [SerializeField] private List<LocationEnvironmentData> _environmentData = new List<LocationEnvironmentData>();
    private List<GroundTile> _allTiles = new List<GroundTile>();
    private List<BorderItem> _borderParameters = new List<BorderItem>();
    private List<BorderItem> _createdBorderItems = new List<BorderItem>();
    private List<BorderItem> _generatable = new List<BorderItem>();
    private List<BorderItem> _defaults = new List<BorderItem>();

    public GameObject GroundContainer => _groundContainer;

    private void Awake()
    {
        // Tiles are gathered once here, so tiles added later are not seen by CreateDefaults.
        _allTiles.AddRange(GetComponentsInChildren<GroundTile>());
    }

    public void GetLocationEnvironmentData(int day, out LocationEnvironmentData data)
    {
        // List.Find yields the default value when no entry has the given day.
        data = _environmentData.Find(x => x.Day == day);
    }

    public bool TryGetDistance(Vector3 a, Vector3 b, out float distance)
    {
        // Measures only the horizontal X-Z distance and reports whether the heights match, e.g.
        // (0,0,0) and (3,5,4) give 5 and false.
        distance = Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
        return Mathf.Approximately(a.y, b.y);
    }

    public bool? WichIsBiger(Vector3 a, Vector3 b)
    {
        // null means both vectors are about equally long; otherwise true when a is the longer.
        if (Mathf.Approximately(a.magnitude, b.magnitude))
            return null;

        return a.magnitude > b.magnitude;
    }

    public void Init(LocationEnvironmentData locationEnvironmentData)
    {
        InitDay(locationEnvironmentData.Day);
    }


    private void InitDay(int day)
    {
        // Drawn over all indicators, so the open animation plays only when it lands on an unlocked
        // one.
        int randomIndex = Random.Range(0, _unlockedIndicators.Count);
        

        for (int i = 0; i < _unlockedIndicators.Count; i++)
        {
            // Indicators with an index below day are unlocked: day 2 unlocks 0 and 1 and queues
            // their tiles' border items.
            if (day - 1 >= i)
            {
                _unlockedIndicators[i].SetUnlockTextSize(1f);
                _borderParameters.AddRange(_unlockedIndicators[i].GroundTile.Create());

                if( i==randomIndex)
                {
                    _unlockedIndicators[i].SetOpenAnim();
                }
            }
            else
            {
                _unlockedIndicators[i].SetUnlockTextSize(.9f);
            }
            // The last indicator enables its elevator whatever the day.
            if (i == _unlockedIndicators.Count - 1) _unlockedIndicators[i].ActiveElevator();
        }

        CreateDefaults();
    }

        public void FirstLoad(int day)
        {
            // Indexes 0 to 2 directly, so at least three indicators must be assigned.
            _unlockedIndicators[0].SetUnlockTextSize(1);
            _unlockedIndicators[1].SetUnlockTextSize(.9f);
            _unlockedIndicators[2].SetUnlockTextSize(.9f);

            _borderParameters.AddRange(_unlockedIndicators[0].GroundTile.Create());

            CreateDefaults();

            // Unlike Init, this spawns border items straight away.
            OnBorderCreateScenario(day);
        }

    public void AddToBorderQueue(BorderItem parameter)
    {
        _borderParameters.Add(parameter);
    }

    private void Sort()
    {
        // Entries without a tile are dropped before ordering by the tile's SortOrder.
        _borderParameters = _borderParameters.FindAll(x => x.Tile != null);
        _borderParameters.Sort((a, b) => a.Tile.SortOrder.CompareTo(b.Tile.SortOrder));
        if (_borderParameters.Count > 0) _borderParameters.Add(_borderParameters[0]);
    }

    private void BorderItemsForceCreate()
    {
    }

    public void OnCameraLook()
    {
    }

    private void CreateDefaults()
    {
        var tiles = _allTiles.FindAll(x => !x.IsBorderItemCreated);

        foreach (var tile in tiles)
        {
            var created = tile.CreateDefaultBorderItems();
            // Exact type comparison keeps ColumnCreationParameter entries only, excluding any
            // subclass.
            _defaults.AddRange(created.FindAll(x => x.GetType().Equals(typeof(ColumnCreationParameter))));
        }
    }

    private GameObject Create(BorderItem item)
    {
        var obj = item.Create();
        _createdBorderItems.Add(item);
        return obj;
    }

    public void OnBorderCreateScenario(int nextDay)
    {
        Sort();

        _generatable = _borderParameters.FindAll(x => !x.Tile.IsBorderItemCreated);
        _generatable.RemoveAll(x => x.Tile == null);

        for (var index = 0; index < _generatable.Count; index++)
        {
            var item =  _generatable[index];

            if (item == null || item.Tile == null) continue;

            // Spawn chance falls with tile level: level 4 gets 1 in 2, level 5 and above 1 in 4,
            // level 3 or lower 1 in 8, since integer Random.Range excludes its upper bound.
            if (item.Tile.level > 3)
            {
                if (Mathf.Abs(item.Tile.level - 3) == 1)
                {
                    if (Random.Range(0, 2) == 0) Create(item);
                }
                else
                {
                    if (Random.Range(0, 4) == 0) Create(item);
                }
            }
            else
            {
                if (Random.Range(0, 8) == 0) Create(item);
            }
        }

        // Default columns are created on every call, with no random check.
        foreach (var defaultColumn in _defaults.FindAll(x => x != null))
        {
            if (defaultColumn.Tile != null) Create(defaultColumn);
        }

        // Earlier indicators shrink their text on days 2 and 3; other days leave it as is.
        switch (nextDay)
        {
            case 1:
                break;
            case 2:
                _unlockedIndicators[0].SetUnlockTextSize(.9f);
                break;
            case 3:
                _unlockedIndicators[0].SetUnlockTextSize(.9f);
                _unlockedIndicators[1].SetUnlockTextSize(.9f);
                break;
        }

        // The queue is emptied, so the next scenario needs fresh parameters from InitDay,
        // FirstLoad or AddToBorderQueue.
        _borderParameters.Clear();
    }

    private void CreateAnim(Transform obj)
    {
        obj.localScale = Vector3.zero;
        obj.DOScale(1f, 0.8f);
    }

    private void DestroyAnim(Transform obj, Action callback)
    {
        obj.localScale = Vector3.one;
        // Shrinks to zero over 0.8 seconds, then deactivates the object before running the
        // callback.
        obj.DOScale(0, 0.8f).OnComplete(()=> { obj.gameObject.SetActive(false); callback?.Invoke(); });
    }

    public void DestroyPreviousItems() 
    {
        var items = _createdBorderItems.FindAll(x => x.Item != null && x.ItemChildTransform != null);

        foreach (var item in items)
        {
            var child = item.ItemChildTransform;
            // The child moves under this controller so it can still animate; the callback destroys
            // the item's root only after the shrink.
            child.SetParent(transform);
            DestroyAnim(child, ()=>Destroy(item.Item));
        }

        // Cleared at once; the pending callbacks still hold their own item references.
        _createdBorderItems.Clear();

        _unlockedIndicators.ForEach(x=>x.HideIndicator());
        TransitionManager.Instance.ActivateArrowLeftLoop();
    }

    private void ForceDestroyPreviousItems()
    {
        var items = _createdBorderItems.FindAll(x => x.Item != null && x.ItemChildTransform != null);

        foreach (var item in items)
        {
            item.ItemChildTransform.SetParent(transform);
            Destroy(item.Item);
        }
        _createdBorderItems.Clear();
    }

    private IEnumerator Wait(int frameCount, Action callback)
    {
        // Yields frameCount frames, so 0 invokes the callback on the first step.
        for (int i = 0; i < frameCount; i++)
        {
            yield return null;
        }

        callback?.Invoke();
    }

    public void HideIndicators()
    {
        foreach (var unlockedIndicator in _unlockedIndicators)
        {
            unlockedIndicator.HideIndicator();
        }
    }
}
