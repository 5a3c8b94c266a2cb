using UnityEngine;

// Level names and states are cast from the saved level number (GameManager.Load).
public enum LevelName
{
}

public enum LevelState
{
}

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    private LevelState currentState;

    public LevelName CurrentLevel { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Init(LevelName levelName, LevelState levelState)
    {
        CurrentLevel = levelName;
        currentState = levelState;
    }
}
