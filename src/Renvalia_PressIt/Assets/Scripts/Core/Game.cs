/*
 * LoadScene either advances the level through LevelController or reloads the configured scene,
 * asynchronously unless async is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    public static Game Instance;

    [SerializeField] private string sceneName = "SampleScene";

    public bool IsTest;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadScene(bool reload, bool async = true)
    {
        // When reload is false, async has no effect and no scene is loaded here.
        if (!reload)
            LevelController.Instance.OnNextButton();
        else if (async)
            SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        else
            SceneManager.LoadScene(sceneName);
    }
}
