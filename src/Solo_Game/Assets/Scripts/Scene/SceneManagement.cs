/*
 * Records why a scene is loading, app start, day change or location load, on the static Instance
 * from Awake.
 */
using UnityEngine;

public enum SceneLoadingType
{
    AppStart,
    DayChange,
    LocationLoad
}

public class SceneManagement : MonoBehaviour
{
    public static SceneManagement Instance;

    public SceneLoadingType LoadType;

    private void Awake()
    {
        Instance = this;
    }
}
