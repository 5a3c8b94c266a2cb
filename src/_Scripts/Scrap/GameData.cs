/*
 * Exposes a GameDataModel nesting a ScrapModel of scrap kilograms, created with the component and
 * shared through the static Instance.
 */
using System;
using UnityEngine;

public class GameData : MonoBehaviour
{
    public static GameData Instance;

    public GameDataModel model = new GameDataModel();

    private void Awake()
    {
        Instance = this;
    }
}

[Serializable]
public class GameDataModel
{
    public ScrapModel model = new ScrapModel();
}

[Serializable]
public class ScrapModel
{
    public int scrapKg;
}
