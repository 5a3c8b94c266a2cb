// Stand-in for AndroidGoodies' list extension, written for this project (plays its part on .NET).
using System.Collections.Generic;

namespace DeadMosquito.AndroidGoodies.Examples.ExtensionsExamples
{
    public static class ListExtensions
    {
        public static List<T> GetRandomValuesFromList<T>(this List<T> list, int count)
        {
            var pool = new List<T>(list);
            var result = new List<T>();
            while (result.Count < count && pool.Count > 0)
            {
                int i = UnityEngine.Random.Range(0, pool.Count);
                result.Add(pool[i]);
                pool.RemoveAt(i);
            }
            return result;
        }
    }
}
