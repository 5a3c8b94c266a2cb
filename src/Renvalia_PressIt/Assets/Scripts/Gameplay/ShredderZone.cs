/*
 * Links collectables to the shredding flow. Entering the trigger hooks the drop point and shredder
 * onto their signals and dispatches CollectableAddedSignal with 0.5. Leaving unhooks them,
 * disables the drop point and calls shredder.Walls(true).
 */
using UnityEngine;
using Supyrb;

public class ShredderZone : MonoBehaviour
{
    [SerializeField] private Shredder shredder;
    [SerializeField] private PressDropPoint pressDropPoint;
    private CraneController craneController;

    private void OnTriggerEnter(Collider other)
    {
        // Any collider for which Cache returns no ICollectable is ignored.
        var collectable = Cache.Get<ICollectable>(other.gameObject);
        if (collectable != null)
        {
            Signals.Get<CollectableInShredderSignal>().AddListener(pressDropPoint.Enable);
            Signals.Get<PressCubiesSignal>().AddListener(shredder.AddCollactableQueue);
            Signals.Get<CollectableAddedSignal>().Dispatch(0.5f);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var collectable = Cache.Get<ICollectable>(other.gameObject);
        if (collectable != null)
        {
            Signals.Get<CollectableInShredderSignal>().RemoveListener(pressDropPoint.Enable);
            Signals.Get<PressCubiesSignal>().RemoveListener(shredder.AddCollactableQueue);
            // This removes every CollectableAddedSignal listener, including ones registered
            // outside this zone.
            Signals.Get<CollectableAddedSignal>().RemoveAllListeners();
            pressDropPoint.Disable();
            shredder.Walls(true);
        }
    }
}
