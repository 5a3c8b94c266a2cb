/*
 * Builds the visible edge of one ground tile. It finds neighbouring tiles of the same day with a
 * physics overlap, maps them onto eight grid directions, and spawns border pieces, corner columns
 * and an optional fence as children wherever neighbours are missing. Init runs the sequence: it
 * gathers neighbours, rebuilds the direction tables, places borders, columns and fence, and only
 * then applies the environment data (ground material, the _notRespond flag and a random decor
 * child). Create and CreateDefaultBorderItems reuse the same neighbour scan but return BorderItem
 * descriptions instead of spawning objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class GroundTile
	: MonoBehaviour
{
	/// <summary>
	/// Keys for the neighbour slots; none maps to a zero offset, which is the tile's own position.
	/// </summary>
	private enum NeighborPosition
	{
		none,
		leftBack,
		leftForward,
		left,
		rightBack,
		rightForward,
		right,
		back,
		forward
	}

	[SerializeField]
	private List<MeshRenderer> _meshRenderers;
	[SerializeField]
	private List<GameObject> _fencePrefabs;
	[SerializeField]
	private BoxCollider _collider;
	[SerializeField]
	private MeshRenderer _indicatorMesh;
	[SerializeField]
	private bool defaultTile;
	[SerializeField]
	private GameObject _bigBorderPrefab;
	[SerializeField]
	private GameObject _smallBorderPrefab;
	[SerializeField]
	private GameObject _borderColumnPrefab;
	[SerializeField]
	private TextMeshPro _text;
	[SerializeField]
	private int _day;
	private Dictionary<NeighborPosition, GroundTile> _neighborsDictionary;
	/// <summary>
	/// Directions that still have no neighbour. SortNeighbors removes entries from it and
	/// SetBorders consumes it, so it only holds meaningful data right after
	/// InitDirectionsDictionary and SortNeighbors have run.
	/// </summary>
	private Dictionary<NeighborPosition, Vector3> _emptyDirections;
	private Dictionary<NeighborPosition, Vector3> _allDirections;
	private bool _notRespond;
	private int _levelDay;
	private GroundController _groundController;
	private LocationEnvironmentData _locationEnvironmentData;
	private GameObject _envDecor;

	[SerializeField]
	private int _sortOrder;

	public bool IsBorderItemCreated { get; set; }

	public int SortOrder => this._sortOrder;

	public int level;

	public bool DefaultTile
	{
		get
		{
			return this.defaultTile;
		}
	}

	/// <summary>
	/// Unity calls OnValidate in the editor when the component loads or changes, so any serialized
	/// _day is reset to 0 there. OverlapNeighbors only pairs tiles whose _day values match.
	/// </summary>
	private void OnValidate() => this._day = 0;

	/// <summary>
	/// Only stores the data. Nothing is rebuilt until UpdateEnvironment runs, and Init overwrites
	/// this value from the controller anyway.
	/// </summary>
	public void SetEnvironmentData(LocationEnvironmentData locationEnvironmentData)
	{
		this._locationEnvironmentData = locationEnvironmentData;
	}

	/// <summary>
	/// Yields once per remaining frame, then runs the callback. With frameCount 0 the callback runs
	/// at once, inside StartCoroutine.
	/// </summary>
	private IEnumerator Wait(int frameCount, Action callback)
	{
		while (frameCount > 0)
		{
			frameCount--;
			yield return null;
		}
		callback();
	}

	/// <summary>
	/// Borders and the fence are built before UpdateEnvironment, so SetFence reads the _notRespond
	/// value left from the previous environment update (false on the first call).
	/// </summary>
	public void Init(GroundController groundController, int levelDay)
	{
		this._groundController = groundController;
		this._groundController.GetLocationEnvironmentData(levelDay, out this._locationEnvironmentData);
		this._levelDay = levelDay;
		this.UpdateBorders();
		this.UpdateEnvironment();
	}

	private void UpdateBorders()
	{
		List<GroundTile> neighbors = this.OverlapNeighbors();
		this.InitDirectionsDictionary();
		this.SortNeighbors(neighbors);
		this.SetBorders();
		this.SetColumns();
		this.SetFence();
	}

	private void UpdateEnvironment()
	{
		Material groundMaterial;
		List<GameObject> environmentDecor;
		this._locationEnvironmentData.GetGroundData(out groundMaterial, out environmentDecor, out this._notRespond);
		this.SetEnvironment(groundMaterial, environmentDecor);
	}

	/// <summary>
	/// A null decors list becomes three null entries. CreateNewDecor then always picks a null
	/// prefab and spawns nothing, while the material is still applied.
	/// </summary>
	private void SetEnvironment(Material groundMaterial, List<GameObject> decors = null)
	{
		if (decors == null)
		{
			decors = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				decors.Add(null);
			}
		}
		this._meshRenderers.ForEach((MeshRenderer x) => x.material = groundMaterial);
		if (this._notRespond)
		{
			return;
		}
		// Object.Destroy is deferred to the end of the frame, so the old same-named child still
		// exists for a while. The five-frame wait lets it disappear before the replacement is
		// added.
		this.DestroyOldDecor(() => this.CreateNewDecor(decors));
	}

	private void DestroyOldDecor(Action callback = null)
	{
		// The name encodes world X and Z, e.g. a tile at (8, 0, -16) looks for
		// "Environment(X8-Z-16)". This must match the name given in CreateNewDecor.
		Transform oldDecorTransform = base.transform.Find(string.Format("Environment(X{0}-Z{1})", base.transform.position.x, base.transform.position.z));
		GameObject oldDecor = null;
		if (oldDecorTransform != null)
		{
			oldDecor = oldDecorTransform.gameObject;
		}
		if (oldDecor != null)
		{
			UnityEngine.Object.Destroy(oldDecor);
		}
		if (callback != null)
		{
			base.StartCoroutine(this.Wait(5, callback));
		}
	}

	private void CreateNewDecor(List<GameObject> decors)
	{
		if (decors == null || decors.Count == 0)
		{
			return;
		}
		// Random.Range with int arguments excludes the upper bound, so every index 0..Count-1 can
		// be chosen.
		GameObject prefab = decors[UnityEngine.Random.Range(0, decors.Count)];
		if (prefab == null)
		{
			return;
		}
		GameObject decor = Instantiate(prefab);
		decor.transform.position = base.transform.position;
		// SetParent keeps the world position by default; the local rotation is reset afterwards so
		// the decor follows the tile's orientation.
		decor.transform.SetParent(base.transform);
		this._envDecor = decor;
		decor.name = string.Format("Environment(X{0}-Z{1})", base.transform.position.x, base.transform.position.z);
		decor.transform.localRotation = Quaternion.identity;
	}

	private List<GroundTile> OverlapNeighbors()
	{
		List<GroundTile> neighbors = new List<GroundTile>();
		// The sphere only gathers candidates. A tile counts as a neighbour when it is active
		// itself, has the same _day, and the controller reports a distance under 12.
		Collider[] colliders = Physics.OverlapSphere(base.transform.position, 20f);
		foreach (Collider x in colliders)
		{
			GroundTile groundTile;
			float distance;
			if (!x.gameObject.activeSelf || !x.gameObject.TryGetComponent<GroundTile>(out groundTile) || groundTile == this || this._day != groundTile._day || !this._groundController.TryGetDistance(base.transform.position, groundTile.transform.position, out distance) || distance >= 12f)
			{
				continue;
			}
			neighbors.Add(groundTile);
		}
		return neighbors;
	}

	private void InitDirectionsDictionary()
	{
		this._allDirections = new Dictionary<NeighborPosition, Vector3>();
		this._emptyDirections = new Dictionary<NeighborPosition, Vector3>();
		this._allDirections.Add(NeighborPosition.none, Vector3.zero);
		this._allDirections.Add(NeighborPosition.leftBack, new Vector3(-1f, 0f, -1f));
		this._allDirections.Add(NeighborPosition.leftForward, new Vector3(-1f, 0f, 1f));
		this._allDirections.Add(NeighborPosition.left, new Vector3(-1f, 0f, 0f));
		this._allDirections.Add(NeighborPosition.rightBack, new Vector3(1f, 0f, -1f));
		this._allDirections.Add(NeighborPosition.rightForward, new Vector3(1f, 0f, 1f));
		this._allDirections.Add(NeighborPosition.right, new Vector3(1f, 0f, 0f));
		this._allDirections.Add(NeighborPosition.back, new Vector3(0f, 0f, -1f));
		this._allDirections.Add(NeighborPosition.forward, new Vector3(0f, 0f, 1f));
		// The copy starts with all nine entries, including none, so removing keys from
		// _emptyDirections never touches _allDirections.
		this._emptyDirections = this._allDirections.ToDictionary((KeyValuePair<NeighborPosition, Vector3> kv) => kv.Key, (KeyValuePair<NeighborPosition, Vector3> kv) => kv.Value);
	}

	private void SortNeighbors(List<GroundTile> neighbors)
	{
		this._neighborsDictionary = new Dictionary<NeighborPosition, GroundTile>();
		this._neighborsDictionary.Add(NeighborPosition.none, null);
		this._neighborsDictionary.Add(NeighborPosition.leftBack, null);
		this._neighborsDictionary.Add(NeighborPosition.leftForward, null);
		this._neighborsDictionary.Add(NeighborPosition.left, null);
		this._neighborsDictionary.Add(NeighborPosition.rightBack, null);
		this._neighborsDictionary.Add(NeighborPosition.rightForward, null);
		this._neighborsDictionary.Add(NeighborPosition.right, null);
		this._neighborsDictionary.Add(NeighborPosition.back, null);
		this._neighborsDictionary.Add(NeighborPosition.forward, null);
		foreach (GroundTile neighbor in neighbors)
		{
			foreach (KeyValuePair<NeighborPosition, Vector3> keyValuePair in this._allDirections)
			{
				// Matching needs exact Vector3 equality with the tile position plus a unit offset.
				// A tile sitting at the same position fills the none slot.
				if (base.transform.position + keyValuePair.Value == neighbor.transform.position)
				{
					this._neighborsDictionary[keyValuePair.Key] = neighbor;
					this._emptyDirections.Remove(keyValuePair.Key);
				}
			}
		}
	}

	private void SetBorders()
	{
		// Iterating a snapshot lets the loop remove entries from _emptyDirections. Entries removed
		// earlier in this pass are still visited here.
		foreach (KeyValuePair<NeighborPosition, Vector3> keyValuePair in this._emptyDirections.ToList<KeyValuePair<NeighborPosition, Vector3>>())
		{
			if (keyValuePair.Value != Vector3.zero)
			{
				if (keyValuePair.Key == NeighborPosition.left)
				{
					// The diagonal check succeeds when either the diagonal or the side neighbour
					// exists, but it only spawns a small border for the diagonal case. Either way,
					// the diagonal and side directions skip the big-border pass.
					if (this.CheckDiagonalAndCreate(NeighborPosition.leftBack, NeighborPosition.back, new Vector3(0f, 0f, 4f)))
					{
						this._emptyDirections.Remove(NeighborPosition.leftBack);
						this._emptyDirections.Remove(NeighborPosition.back);
						continue;
					}
					if (this.CheckDiagonalAndCreate(NeighborPosition.leftForward, NeighborPosition.forward, new Vector3(0f, 0f, -4f)))
					{
						this._emptyDirections.Remove(NeighborPosition.leftForward);
						this._emptyDirections.Remove(NeighborPosition.forward);
						continue;
					}
				}
				else
				{
					if (keyValuePair.Key == NeighborPosition.right)
					{
						if (this.CheckDiagonalAndCreate(NeighborPosition.rightBack, NeighborPosition.back, new Vector3(0f, 0f, 4f)))
						{
							this._emptyDirections.Remove(NeighborPosition.rightBack);
							this._emptyDirections.Remove(NeighborPosition.back);
							continue;
						}
						if (this.CheckDiagonalAndCreate(NeighborPosition.rightForward, NeighborPosition.forward, new Vector3(0f, 0f, -4f)))
						{
							this._emptyDirections.Remove(NeighborPosition.rightForward);
							this._emptyDirections.Remove(NeighborPosition.forward);
							continue;
						}
					}
					else
					{
						if (keyValuePair.Key == NeighborPosition.leftBack)
						{
							this._emptyDirections.Remove(NeighborPosition.left);
						}
						else
						{
							if (keyValuePair.Key == NeighborPosition.leftForward)
							{
								this._emptyDirections.Remove(NeighborPosition.left);
							}
							else
							{
								if (keyValuePair.Key == NeighborPosition.rightBack)
								{
									this._emptyDirections.Remove(NeighborPosition.right);
								}
								else
								{
									if (keyValuePair.Key == NeighborPosition.rightForward)
									{
										this._emptyDirections.Remove(NeighborPosition.right);
									}
									else
									{
										// Back, forward and any other key get no small border in
										// this pass; if still empty they receive a big border
										// below.
										continue;
									}
								}
							}
						}
					}
				}
				// For left this gives direction (-8, 0, 0) and offset (2.5, 0, 0). Only the
				// direction's angle matters for rotation, so the factor 8 does not change it.
				this.CreateSmallBorder(keyValuePair.Value * 8f, keyValuePair.Value * -2.5f);
			}
		}
		// Every non-zero direction still listed gets a big border, and the list is emptied of
		// them.
		foreach (KeyValuePair<NeighborPosition, Vector3> keyValuePair2 in this._emptyDirections.ToList<KeyValuePair<NeighborPosition, Vector3>>())
		{
			if (keyValuePair2.Value != Vector3.zero)
			{
				this.CreateBigBorder(keyValuePair2.Value * 8f);
				this._emptyDirections.Remove(keyValuePair2.Key);
			}
		}
	}

	/// <summary>
	/// Returns true when either slot has a neighbour; it spawns a small border only when the
	/// diagonal slot is filled.
	/// </summary>
	private bool CheckDiagonalAndCreate(NeighborPosition diaganalPos, NeighborPosition createPos, Vector3 offset)
	{
		bool result;
		if (this._neighborsDictionary[diaganalPos] == null)
		{
			result = (this._neighborsDictionary[createPos] != null);
		}
		else
		{
			this.CreateSmallBorder(this._allDirections[diaganalPos] * 8f, offset);
			result = true;
		}
		return result;
	}

	private void CreateSmallBorder(Vector3 direction, Vector3 offset)
	{
		this.CreateBorder(direction, this._smallBorderPrefab, offset);
	}

	private void CreateBigBorder(Vector3 direction)
	{
		// The offset is always (0, 0, -1.5) whatever the direction; only the rotation varies.
		this.CreateBorder(direction, this._bigBorderPrefab, new Vector3(0f, 0f, -1.5f));
	}

	private void CreateBorder(Vector3 direction, GameObject prefab, Vector3 offset)
	{
		Vector3 position = base.transform.position;
		GameObject border = GameObject.Instantiate<GameObject>(prefab);
		// The Y rotation is the signed angle from +X to the direction. For example, left gives
		// 180° and forward (0, 0, 8) gives -90°.
		border.transform.SetPositionAndRotation(position + offset, Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.right, direction, Vector3.up), Vector3.up));
		border.transform.SetParent(base.transform);
	}

	private void SetColumns()
	{
		List<List<NeighborPosition>> corners = new List<List<NeighborPosition>>
		{
			new List<NeighborPosition>
			{
				NeighborPosition.left,
				NeighborPosition.back,
				NeighborPosition.leftBack
			},
			new List<NeighborPosition>
			{
				NeighborPosition.left,
				NeighborPosition.forward,
				NeighborPosition.leftForward
			},
			new List<NeighborPosition>
			{
				NeighborPosition.right,
				NeighborPosition.back,
				NeighborPosition.rightBack
			},
			new List<NeighborPosition>
			{
				NeighborPosition.right,
				NeighborPosition.forward,
				NeighborPosition.rightForward
			}
		};
		foreach (List<NeighborPosition> pos in corners)
		{
			// A column is placed only at corners where the two sides and the diagonal all lack a
			// neighbour.
			if (!pos.Any((NeighborPosition p) => this._neighborsDictionary[p] != null))
			{
				this.CreateColumn(pos, new Vector3(0f, 3f, 0f));
			}
		}
	}

	private void CreateColumn(List<NeighborPosition> pos, Vector3 offset)
	{
		Vector3 position = base.transform.position;
		GameObject column = UnityEngine.Object.Instantiate<GameObject>(this._borderColumnPrefab);
		Vector3 direction = this._allDirections[pos[0]] + this._allDirections[pos[1]];
		// The Z shift depends only on whether the corner is on the left (+7.45) or right (-7.45).
		// The rotation uses the negated signed angle of the combined direction, e.g. left+back =
		// (-1, 0, -1).
		column.transform.SetPositionAndRotation(position + offset + (Vector3.zero + ((pos[0] == NeighborPosition.left) ? new Vector3(0f, 0f, 7.45f) : new Vector3(0f, 0f, -7.45f))), Quaternion.AngleAxis(-Vector3.SignedAngle(Vector3.right, direction, Vector3.up), Vector3.up));
		column.transform.SetParent(base.transform);
	}

	private void SetFence()
	{
		bool skipFence;
		if (this._notRespond)
		{
			skipFence = true;
		}
		else
		{
			// The own tile fills the none slot, so the check below also compares this tile with
			// itself.
			this._neighborsDictionary[NeighborPosition.none] = this;
			// Any empty slot skips the fence. Otherwise the fence appears only if WichIsBiger
			// returns true for none of the nine slots.
			skipFence = !this._neighborsDictionary.Values.Any(delegate(GroundTile n)
			{
				if (n == null)
				{
					return true;
				}
				bool result;
				if (n.gameObject != null)
				{
					result = this._groundController.WichIsBiger(base.transform.localPosition, n.gameObject.transform.localPosition) == true;
				}
				else
				{
					result = false;
				}
				return result;
			});
		}
		if (skipFence)
		{
			return;
		}
		// One prefab is chosen at random and keeps its own prefab rotation at the tile's position.
		GameObject fencePrefab = this._fencePrefabs[UnityEngine.Random.Range(0, this._fencePrefabs.Count)];
		GameObject fence = UnityEngine.Object.Instantiate<GameObject>(fencePrefab);
		fence.transform.SetPositionAndRotation(base.transform.position, fencePrefab.transform.rotation);
		fence.transform.SetParent(base.transform);
	}

	/// <summary>
	/// Rebuilds the neighbour tables without spawning anything and returns one big-border
	/// description per empty direction. The neighbour scan uses _groundController, so Init must run
	/// first whenever another tile reaches the distance check.
	/// </summary>
	public List<BorderItem> Create()
	{
		this.InitDirectionsDictionary();
		this.SortNeighbors(this.OverlapNeighbors());
		return this._emptyDirections.Where((KeyValuePair<NeighborPosition, Vector3> x) => x.Value != Vector3.zero)
			.Select((KeyValuePair<NeighborPosition, Vector3> x) => (BorderItem)new BorderCreationParameter(this, x.Value, this._bigBorderPrefab, x.Value * 8f))
			.ToList();
	}

	/// <summary>
	/// Always returns exactly one column description, raised by 3 units like the columns from
	/// SetColumns.
	/// </summary>
	public List<BorderItem> CreateDefaultBorderItems()
	{
		return new List<BorderItem>
		{
			new ColumnCreationParameter(this, 0f, this._borderColumnPrefab, new Vector3(0f, 3f, 0f))
		};
	}

	public void Indicator(bool state)
	{
		this._indicatorMesh.enabled = state;
	}
}
