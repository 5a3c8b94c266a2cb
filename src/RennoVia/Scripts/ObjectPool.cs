/*
 * Reuses instances per prefab: each prefab keys a list of its instances, GetGameObject returns an
 * inactive one or instantiates and records a new one, the path overload picks a prefab by file
 * name and parents it, and DestroyAllPools destroys every instance and forgets the lists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;

    [SerializeField] private List<GameObject> resources;

    private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!pools.TryGetValue(prefab, out var pool))
            pools[prefab] = pool = new List<GameObject>();

        // Free means inactive; destroyed entries compare equal to null in Unity and are skipped,
        // though they remain in the list.
        var obj = pool.Find(x => x != null && !x.activeSelf);

        if (obj == null)
        {
            obj = Instantiate(prefab);
            pool.Add(obj);
        }

        obj.transform.SetPositionAndRotation(position, rotation);
        obj.SetActive(true);

        return obj;
    }

    public GameObject GetGameObject(string path, Transform parent)
    {
        // Only the last path segment is matched, so Effects/Boom and Boom pick the same prefab;
        // with no match the prefab is null and the dictionary lookup throws.
        var prefab = resources.Find(x => x.name == Path.GetFileName(path));
        var obj = GetGameObject(prefab, parent.position, parent.rotation);
        obj.transform.SetParent(parent);

        return obj;
    }

    public void DestroyAllPools()
    {
        foreach (var pool in pools.Values)
            pool.ForEach(x => Destroy(x));

        pools.Clear();
    }
}
