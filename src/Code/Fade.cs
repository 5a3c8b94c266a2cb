/*
 * Holds one static callback, onFaded, that any code may set or invoke.
 */
using System;

public static class Fade
{
    public static Action onFaded;
}
