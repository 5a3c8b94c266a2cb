using System;
using System.Collections.Generic;
using Deform;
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
}
