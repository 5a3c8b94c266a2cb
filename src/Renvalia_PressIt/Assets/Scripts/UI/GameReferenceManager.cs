/*
 * Static holder for game over sprites, null until some code assigns the array.
 */
using UnityEngine;

public static class GameReferenceManager
{
    public static Sprite[] gameOverSprites;
}
