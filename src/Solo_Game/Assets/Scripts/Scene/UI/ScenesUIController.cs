/*
 * Hands out the inspector-set scene loading UI object through the static Instance assigned in
 * Awake.
 */
using UnityEngine;

public class ScenesUIController : MonoBehaviour
{
    public static ScenesUIController Instance;

    [SerializeField] private GameObject sceneLoadingUI;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GetSceneLoadingUI()
    {
        return sceneLoadingUI;
    }
}
