/*
 * Instance creates a new game object with this component on first read, and again after the stored
 * one is destroyed, since Unity compares a destroyed object equal to null.
 */
using UnityEngine;

public class MonoBehaviourSingleton : MonoBehaviour
{
    private static MonoBehaviourSingleton instance;

    public static MonoBehaviourSingleton Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject(nameof(MonoBehaviourSingleton)).AddComponent<MonoBehaviourSingleton>();

            return instance;
        }
    }
}
