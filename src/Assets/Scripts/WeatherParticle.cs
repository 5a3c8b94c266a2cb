/*
 * Keeps a follow target and offset, but SetFollowTransform and Update have empty bodies.
 */
using UnityEngine;

public class WeatherParticle : MonoBehaviour
{
    private Transform _follow;

    private Vector3 _offset;

    public void SetFollowTransform(Transform follow)
    {
    }

    private void Update()
    {
    }
}
