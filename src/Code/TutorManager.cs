/*
 * Exposes the inspector-set gameplay tutorial panel through a read-only property on the static
 * Instance assigned in Awake.
 */
using UnityEngine;

public class TutorManager : MonoBehaviour
{
    public static TutorManager Instance;

    [SerializeField] private GameplayTutorialPanel gameplayTutorialPanel;

    public GameplayTutorialPanel GameplayTutorialPanel => gameplayTutorialPanel;

    private void Awake()
    {
        Instance = this;
    }
}
