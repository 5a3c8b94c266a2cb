/*
 * Holds a public combo count, reset to zero on each new day, and registers itself as Instance.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
    public static ComboController Instance;

    public int combo;

    private void Awake()
    {
        Instance = this;
    }

    public void OnNextDay()
    {
        combo = 0;
    }
}
