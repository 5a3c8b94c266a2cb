/*
 * Formats prices for UI text and holds one shared static callback.
 */
using System;
using System.Globalization;

public static class UILib
{
    public static Action callback;

    public static string GetStrPrice(int price)
    {
        // From 1000 up the price is shown in thousands with at most one decimal and a K, with a
        // dot as separator whatever the culture: 1500 gives 1.5K, 1000 gives 1K; lower values,
        // negatives included, stay plain.
        return price >= 1000
            ? (price / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K"
            : price.ToString();
    }
}
