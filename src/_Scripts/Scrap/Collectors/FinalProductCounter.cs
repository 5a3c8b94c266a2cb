/*
 * Keeps a running final-product total in PlayerPrefs under a single key. Each update reads the
 * stored value, adds to it and writes the sum back. A missing key reads as zero.
 */
using UnityEngine;

public static class FinalProductCounter
{
    public static void UpdateCounter(int value)
    {
        PlayerPrefs.SetInt("FinalProductsCount", Count() + value);
    }

    public static int Count()
    {
        return PlayerPrefs.GetInt("FinalProductsCount");
    }

    public static void Reset()
    {
        PlayerPrefs.SetInt("FinalProductsCount", 0);

    }
}
