/*
 * Caches GetComponent results per game object, with a separate static dictionary for each
 * component type T.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Cache
{
    public static T Get<T>(GameObject gameObject)
    {
        // On a miss, or when the stored value is a null reference (a plain reference test, since T
        // is unconstrained), keys of destroyed game objects are purged, then GetComponent runs and
        // its result is stored.
        if (!Store<T>.Components.TryGetValue(gameObject, out T component) || component == null)
        {
            foreach (var destroyed in Store<T>.Components.Keys.Where(x => x == null).ToList())
                Store<T>.Components.Remove(destroyed);
            Store<T>.Components[gameObject] = component = gameObject.GetComponent<T>();
        }

        return component;
    }

    private static class Store<T>
    {
        public static readonly Dictionary<GameObject, T> Components = new Dictionary<GameObject, T>();
    }
}
