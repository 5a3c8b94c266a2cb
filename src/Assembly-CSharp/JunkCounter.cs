/*
 * Component whose weight query reports zero weight and count; other methods have empty bodies.
 */
using UnityEngine;


public class JunkCounter : MonoBehaviour
{
	public void CalculateWeight(out float weight, out int count)
	{
		weight = 0f;
		count = 0;
	}

	public void DestroyRigidbodys()
	{

	}

	public void DestroyFallenObjects()
	{

	}

	public void CalculateWeightByType()
	{

	}
}
