/*
 * Tracks which tiles in a group have been dug out. On Start it loads a name list keyed by GroupID
 * and hides the parent of each listed tile. On disable it saves the names of all tiles whose
 * parents are inactive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DiggingTileGroup : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Set to unqiue name!")]
    private string GroupID;

    [SerializeField]
    [HideInInspector]
    private DiggingTile[] tiles;
    private string[] keys;
    private void Start()
    {
        LoadTileState();
    }

    private void OnDisable()
    {
        SaveTileState();
    }

    private void LoadTileState()
    {
        keys = GameSave.Load<string[]>(GroupID);

        if (keys != null)
            foreach (var item in tiles)
            {
                // Tiles are matched by GameObject name, so tiles sharing a name share one saved
                // state.
                if (keys.Contains(item.name))
                    item.transform.parent.gameObject.SetActive(false);
            }

    }

    private void SaveTileState()
    {
        List<string> cutTileNames = new List<string>();

        foreach (var item in tiles)
        {
            if (item.transform.parent.gameObject.activeSelf == false)
                cutTileNames.Add(item.name);
        }

        GameSave.Save(GroupID, cutTileNames.ToArray());
    }
}
