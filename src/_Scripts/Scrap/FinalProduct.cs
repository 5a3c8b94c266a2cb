/*
 * Holds a product's cost and stage; Collected asks GameManager to pay out, then destroys this
 * object.
 */
using UnityEngine;

public class FinalProduct : MonoBehaviour
{
    [SerializeField] private int cost;
    [SerializeField] private int stage;

    public int Cost => cost;
    public int Stage => stage;

    public void Collected()
    {
        GameManager.Instance.GetMoneyFromFinalProductCounter();
        Destroy(gameObject);
    }
}
