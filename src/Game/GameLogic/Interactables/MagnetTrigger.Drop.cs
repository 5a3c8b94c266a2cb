/*
 * Exposes the overlap radius as magnetPower and drops collected items into a press one by one.
 */
using System.Collections;
using UnityEngine;
using Supyrb;

public partial class MagnetTrigger
{
    public float magnetPower
    {
        get => _overlapRadius;
        set => _overlapRadius = value;
    }

    public Vector3 TriggerPoint => transform.position;

    private IEnumerator DropWithParts(PressCollector pressCollector)
    {
        Signals.Get<CollectableInShredderSignal>().Dispatch();
        craneModel.Reset();

        // Items move to the press transform 0.1 seconds apart with one signal each; null entries
        // are skipped without a wait, and DropAllCollected runs after the last.
        foreach (var item in allCollectedItems)
        {
            if (item == null)
                continue;

            item.MoveItemToSlot(pressCollector.GetTransform());
            Signals.Get<PressCubiesSignal>().Dispatch(item);

            yield return new WaitForSeconds(0.1f);
        }

        DropAllCollected();
    }
}
