/*
 * Shrinks a tile's height by a given amount and deactivates its parent once the height would fall
 * below 0.1.
 */
using UnityEngine;

public class DiggingTile : MonoBehaviour
{
    private void Start()
    {
    }

    public void Cut(float amount)
    {
        float limit = 0.1f;

        // For example, y scale 0.35 cut by 0.3 leaves 0.05, so the parent is hidden; from 1.0 the
        // scale becomes 0.7.
        if(transform.localScale.y - amount < limit)
        {
            transform.parent.gameObject.SetActive(false);
            return;
        }

        transform.localScale -= new Vector3(0, amount, 0);
    }
}
