/*
 * Exposes itself as the static Instance from Awake and activates its inspector-set enemy object
 * when OnDayStart is called.
 */
using UnityEngine;

public class ShelterRoomEnemy : MonoBehaviour
{
    public static ShelterRoomEnemy Instance;

    [SerializeField] private GameObject enemy;

    private void Awake()
    {
        Instance = this;
    }

    public void OnDayStart()
    {
        enemy.SetActive(true);
    }
}
