/*
 * Tracks the junk cubes the player carries, grouped by junk type, in static state shared by all
 * callers. Reset creates empty collections. Sort rebuilds them from the active carried objects,
 * keeping one cube per type. OnUpgrade adds types until three are active, counting down from a
 * given index.
 */
using System.Collections.Generic;
using System.Linq;

public static class JunkSorter
{
    private static List<CollactableCube> _junkList;
    private static Dictionary<int, List<CollactableCube>> _junkDictionary;
    private static SortedDictionary<int, CollactableCube> _activatedJunkTypes;

    public static void AddJunk(CollactableCube junk)
    {
        if(_junkList != null)
            _junkList.Add(junk);
    }

    public static void Sort()
    {
        // Inactive carried objects are skipped.
        var newCarriedJunk   = CarryCubeController.Instance.carriedJunk.Where(x => x.activeSelf).Select(x=>x.GetComponent<CollactableCube>()).ToList();
        _activatedJunkTypes  = SortActivatedJunkTypes(newCarriedJunk);
        _junkList = new List<CollactableCube>(_activatedJunkTypes.Values);
        // Each type index appears once in the list, so every group here holds a single cube.
        _junkDictionary = _junkList.OrderBy(y => y.junkTypeIndex).ThenByDescending(x => x.weight).GroupBy(x => x.junkTypeIndex).ToDictionary(g => g.Key, g => g.Select(p => p).ToList());
    }

    public static void OnUpgrade(int maxWight)
    {
        if(_activatedJunkTypes != null)
        if(_activatedJunkTypes.Values.ToList().Exists(x => x.junkTypeIndex == maxWight)){return;}
        var index = maxWight;
        // With only type 0 active and maxWight 4, it adds 4, then 3, and stops at three types.
        // TryAdd skips indexes already present, and the loop also ends once index passes 0.
        while (_activatedJunkTypes.Count < 3 && index >= 0)
        {
            var newJunk = GameManager.Instance.JunkManager.GetJunk(index, GameManager.Instance.levelManager.CurrentLevel);
            _activatedJunkTypes?.TryAdd(index, newJunk);
            index--;
        }
    }

    private static SortedDictionary<int, CollactableCube> SortActivatedJunkTypes(List<CollactableCube> activatedJunks)
    {
        var newActivatedJunkTypes = new SortedDictionary<int, CollactableCube>();
        // TryAdd keeps the first cube seen for each type index and drops later ones of the same
        // type.
        activatedJunks.ForEach(x => newActivatedJunkTypes.TryAdd(x.junkTypeIndex, x));
        return newActivatedJunkTypes;
    }

    public static void Reset()
    {
        _junkList          = new List<CollactableCube>();
        _junkDictionary    = new Dictionary<int, List<CollactableCube>>();
        _activatedJunkTypes= new SortedDictionary<int, CollactableCube>();
    }

    public static void RemoveJunk(CollactableCube junk)
    {
        _junkList.Remove(junk);
    }

    public static List<CollactableCube> GetActivatedJunkTypes()
    {
        return _activatedJunkTypes.Values.ToList();
    }
}
