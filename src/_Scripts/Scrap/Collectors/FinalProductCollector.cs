/*
 * When a collider with a FinalProduct enters this trigger, adds the product's Cost to the
 * persisted counter and then calls Collected on it.
 */
using UnityEngine;

public class FinalProductCollector : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out FinalProduct finalProduct))
        {
            FinalProductCounter.UpdateCounter(finalProduct.Cost);
            finalProduct.Collected();
        }
    }
}
