/*
 * Keeps the session's game mode, Story or finalMission, as a serialized read-only value, and
 * publishes itself as Instance in Awake.
 */
using UnityEngine;

public enum GameMode
{
    Story,
    finalMission
}

public class GameSessionController : MonoBehaviour
{
    public static GameSessionController Instance;

    [SerializeField] private GameMode currentGameMode;

    public GameMode CurrentGameMode => currentGameMode;

    private void Awake()
    {
        Instance = this;
    }
}
