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

    public void LoadScene(bool reload, bool showLoading = true)
    {
        if (showLoading)
            UIManager.Instance.ShowSceneLoadingPanel();

        if (reload)
            SceneManager.LoadScene(sceneName);
        else
            LevelController.Instance.OnNextButton();
    }
}
