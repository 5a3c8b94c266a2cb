/*
 * Scrap piece that requires a BoxCollider and keeps a mesh, a raycast hit and a UV coordinate.
 * Play and SetColor take colour coordinates. CalcUV builds a UV array, and Raycast is a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DeadMosquito.AndroidGoodies.Examples.ExtensionsExamples;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(BoxCollider))]
public class Scrap : MonoBehaviour
{
    private Mesh mesh;
    private RaycastHit hit;
    private Vector2 coord;

    private void Awake()
    {
    }

    private void Update()
    {
    }

    public void Play(List<Vector2> colorCoords)
    {
    }

    private void SetColor(List<Vector2> colorCoords)
    {

    }

    private Vector2[] CalcUV(Vector2 coord, int count)
    {
        // Returns count default zero vectors regardless of coord; a negative count throws.
        return new Vector2[count];
    }

    IEnumerator Raycast()
    {
        // Yields a single frame and then ends.
        yield return null;
    }

    public void Complete()
    {

    }
}
