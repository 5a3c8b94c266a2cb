/*
 * A pickable cube that adds its weight to LevelProgress's junk counter when it starts, and reports
 * the weight to LevelProgress again when it is marked collected. It exposes its id, weight, icon
 * and scrap colour coordinates through the ICollectable members. Several members return the same
 * values: Weight, weight and GetItemWeight all return _weight, while ID and junkTypeIndex both
 * return id. Callers drive its state: QueuedToCollect sets the prepared flag, SetAsCollected marks
 * it collected, and MoveItemToSlot or SetAsUncollectable reparent it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
public  class CollactableCube: MonoBehaviour, ICollectable {
	[SerializeField]
	private int _identifier;

	[SerializeField]
	private int id;

	[SerializeField]
	private float _weight;

	[SerializeField]
	private List<Vector2> scrapColorCoords;

	[SerializeField]
	private List<MeshRenderer> _meshRenderers;

	[SerializeField]
	private Sprite _icon;

	private PressCollector _pressCollector;

	private const int IgnoreMagnetTriggerLayer = 8;

	private const int PassiveJunkLayer = 14;

	private const int ActiveJunkLayer = 15;

	private bool collectProcessIsStarted;

	private bool invisibleForCollectors;

	private bool grindStarted;

	private bool collected;

	private bool preperedToCollect;

	private GameObject magnetDef;

	private void Start()
	{
		LevelProgress.AddToJunkCounter(_weight);
	}

	public Sprite Icon
	{
		get { return _icon; }
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public float GetItemWeight()
	{
		return _weight;
	}

	public List<Vector2> ScrapColorCoords()
	{
		return scrapColorCoords;
	}

	public int ID()
	{
		return id;
	}

	public bool Collected()
	{
		return collected;
	}

	public bool PreperedToCollect()
	{
		return preperedToCollect;
	}

	public void QueuedToCollect()
	{
		preperedToCollect = true;
	}

	public void Collect(ICollector collector, Action<ICollectable> callback)
	{
	}

	public void Drop()
	{
	}

	public void Drop(PressCollector pressCollector)
	{
	}

	public float Weight => _weight;

	public float weight => _weight;

	public int junkTypeIndex => id;

	/// <summary>
	/// Builds a new ScrapContainerParameters on every read, named from id, so an id of 3 gives the
	/// name "scrap3".
	/// </summary>
	public ScrapContainerParameters Parameters => new ScrapContainerParameters(id, _weight, scrapColorCoords) { name = "scrap" + id };

	public bool IsCollected => collected;

	public void SetAsCollected()
	{
		// Sets both flags together, so a collected cube also reads as being in process until
		// SetAsProcessed clears collectProcessIsStarted.
		collected = true;
		collectProcessIsStarted = true;
		// Reports the same _weight that Start already added to the junk counter, so LevelProgress
		// sees this cube once on spawn and once on collection.
		LevelProgress.OnCollected(_weight);
	}

	public void MoveItemToSlot(Transform slot)
	{
		transform.SetParent(slot);
		// Zeroing the local position after reparenting places the cube exactly on the slot's
		// origin, while its local rotation is left as it was.
		transform.localPosition = Vector3.zero;
	}

	public void SetAsProcessed()
	{
		collectProcessIsStarted = false;
	}

	public void SetUnvisible()
	{
		// Only the renderers in _meshRenderers are disabled, so the collider and Rigidbody stay
		// active.
		_meshRenderers.ForEach(x => x.enabled = false);
	}

	public void SetAsUncollectable(Transform notCollectedItemsParent)
	{
		// Flags the cube as invisible to collectors and moves it under the given parent without
		// changing its position.
		invisibleForCollectors = true;
		transform.SetParent(notCollectedItemsParent);
	}
}
