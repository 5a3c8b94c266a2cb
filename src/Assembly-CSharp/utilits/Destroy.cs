/*
 * Exposes a public method that destroys the GameObject this component is on.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public void DestroyThis()
    {
       Destroy(gameObject);
    }
}
