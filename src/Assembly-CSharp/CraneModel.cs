/*
 * Tracks the crane's carried weight against a kilogram limit and shows it on the model. AddNewItem
 * adds an item's weight, then updates the bar, cable offset, bone angles and head-arm tilt, and
 * sets the state to full from 80% of the limit. Upgrade and Reset both return the bar to green and
 * zero the arm angles. Upgrade also reads the limit from the saved crane data and starts looping
 * idle tweens, while Reset clears the weight and kills every DOTween tween. Particle sets are
 * chosen by game mode, device quality and car type, and CraneController reads currentWeight and
 * writes maxKgLimit.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CraneModel : MonoBehaviour
{
	public Transform CraneUpgradeTransform
	{
		get
		{
			return this.mainArm;
		}
	}

	public Hook Hook
	{
		get
		{
			return this.hook;
		}
	}

	public List<Transform> ItemSlots
	{
		get
		{
			return this.itemSlots;
		}
	}

	/// <summary>
	/// Returns one null entry per item slot, so the list length matches itemSlots.
	/// </summary>
	public List<ICollectable> GetOccupiedCounters()
	{
		return this.itemSlots.ConvertAll((Transform slot) => (ICollectable)null);
	}

	/// <summary>
	/// Stores the callback and hides every broken part. State goes back to normal, but
	/// currentWeight is left as it is.
	/// </summary>
	public void Init(Action gameOver)
	{
		this._gameOverAction = gameOver;
		this.barValue = 0.5f;
		this.state = CraneModel.State.normal;
		this.brokenParts.ForEach(delegate(GameObject part)
		{
			part.SetActive(false);
		});
	}

	private void Awake()
	{
		// The final mission and devices that are not low quality pass true (snow). Low-quality
		// devices pass false, which in Story mode shows dust instead.
		if (GameSessionController.Instance.CurrentGameMode == GameMode.finalMission || !DeviceInfoController.Instance.IsLowQ)
		{
			this.EnableParticles(true);
		}
		else
		{
			this.EnableParticles(false);
		}
	}

	public void Upgrade(CraneUpgrade upgrade)
	{
		this.UpgradeBar(0.5f);
		this.rootBarRenderer.material = this._greenMaterial;
		this._barColor = Color.white;
		this.barRenderer.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		this.headArm.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.mainArm.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.cables.material.mainTextureOffset = new Vector2(0f, this.cables.material.mainTextureOffset.y);
		this.barRenderer.material.mainTextureOffset = new Vector2(0f, this.barRenderer.material.mainTextureOffset.y);
		// The saved limit is rounded to whole kilograms, so 149.6 becomes 150. maxAngle comes from
		// the upgrade data.
		float limit = DataController.Instance.GetCraneSave().Limit;
		Debug.LogFormat("limit: {0}", new object[]
		{
			limit
		});
		this.maxKgLimit = Mathf.RoundToInt(limit);
		this.maxAngle = upgrade.DataInfo.HeadMaxAngle;
		// Each call adds more looping tweens, and only Reset's KillAll stops them.
		this.IdleAnimation();
		this.GenerateWeightUI(Mathf.RoundToInt(limit));
		this.state = CraneModel.State.normal;
	}

	public void AddNewItem(ICollectable item)
	{
		// The new weight is added before the ratio is taken. With a limit of 200, a current weight
		// of 120 and a 40 kg item, the ratio is 160 / 200 = 0.8.
		this.currentWeight += item.Weight;
		Debug.LogFormat("add weight: {0}", new object[]
		{
			item.Weight
		});
		Debug.LogFormat("current weight: {0} maxWeight: {1}", new object[]
		{
			this.currentWeight,
			this.maxKgLimit
		});
		float fillRatio = this.currentWeight / this.maxKgLimit;
		// item as ActivatedItem is null for other types, and NeedToActivate returns false for
		// null. Only items that are an ActivatedItem and one of the listed kinds add to
		// activatedItemWeight.
		if (this.NeedToActivate(item as ActivatedItem))
		{
			this.activatedItemWeight += item.Weight;
		}
		this.UpdateBar(fillRatio);
		((GameplayPanel)UIManager.Instance.GetPanelOfType(UIPanelType.GAMEPLAY)).ProgressBarUI.UpdateFill(fillRatio);
		// UpdateBar has already set overload at a ratio of 1 or more, so this check applies the
		// red material, bar and indicator even when the 80% branch set full earlier.
		if (fillRatio >= 1f)
		{
			if (this.state != CraneModel.State.full)
			{
				this.state = CraneModel.State.full;
				this.rootBarRenderer.material = this._redMaterial;
				this.barRenderer.gameObject.SetActive(true);
				this.headArm.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f, RotateMode.Fast).SetEase(Ease.OutSine);
				UIManager.Instance.ShowFullIndicator();
			}
		}
		else if (fillRatio >= 0.8f && this.state != CraneModel.State.full)
		{
			this.state = CraneModel.State.full;
			this.headArm.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f, RotateMode.Fast).SetEase(Ease.OutSine);
		}
	}

	/// <summary>
	/// Both checks keep a 20 kg margin. With a limit of 200, Overload is true from 180 kg and
	/// CanTakeItem is true up to 180 kg, so at exactly 180 both are true.
	/// </summary>
	public bool Overload()
	{
		return this.currentWeight + 20f >= this.maxKgLimit;
	}

	public bool CanTakeItem(ICollectable item)
	{
		// The item's own weight is not part of this check.
		return this.currentWeight + 20f <= this.maxKgLimit;
	}

	public bool NeedToActivate(ICollectable item)
	{
		// Returns false for null and for any type not listed.
		return item != null && (item is GasCannistr || item is Stone || item is Cristal || item is BuildBlock || item is Preference || item is Bomb);
	}

	public void Reset()
	{
		this.UpgradeBar(0.5f);
		this.rootBarRenderer.material = this._greenMaterial;
		DOTween.Kill(this);
		// KillAll stops every tween in the game, not just this crane's, including the idle loops
		// and the tweens CraneController starts.
		DOTween.KillAll();
		this.barRenderer.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		this.headArm.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.mainArm.localEulerAngles = new Vector3(0f, 0f, 0f);
		this.state = CraneModel.State.normal;
		// currentWeight returns to 0, while maxKgLimit and activatedItemWeight keep their values.
		this.currentWeight = 0f;
		this.brokenParts.ForEach(delegate(GameObject part)
		{
			part.SetActive(false);
		});
	}

	private void UpgradeBar(float value)
	{
		this.barRenderer.material.mainTextureOffset = new Vector2(0.6f, 0f);
	}

	private void UpdateBar(float value)
	{
		this.cables.material.mainTextureOffset = new Vector2(0f * value, this.cables.material.mainTextureOffset.y);
		// The bones bend from 60 by 2.6 degrees per kg plus 2 per activated kg. With 20 kg, 10 of
		// them activated, Z is 60 - 52 - 20 = -12.
		this.boneMinPoint.eulerAngles = new Vector3(this.boneMinPoint.eulerAngles.x, this.boneMinPoint.eulerAngles.y, 60f - 2.6f * this.currentWeight - this.activatedItemWeight * 2f);
		this.boneMaxPoint.eulerAngles = new Vector3(this.boneMaxPoint.eulerAngles.x, this.boneMaxPoint.eulerAngles.y, 60f - 2.6f * this.currentWeight - this.activatedItemWeight * 2f);
		// (weight - 100) / limit * maxAngle, capped at maxAngle. 160 kg of 200 with a maxAngle of
		// 30 gives 9 degrees, and below 100 kg the angle is negative.
		this.headArm.localEulerAngles = new Vector3(0f, 0f, Mathf.Min(this.maxAngle, (this.currentWeight - 100f) / this.maxKgLimit * this.maxAngle));
		// At 100% or more the state becomes overload, which AddNewItem then switches to full. From
		// 80% the bar turns red, and below that the offset shows the fill and the colour is
		// blended by band.
		if (value >= 1f)
		{
			this._barColor = Color.red;
			this.barRenderer.material = this._redMaterial;
			this.state = CraneModel.State.overload;
		}
		else if (value >= 0.8f)
		{
			this._barColor = Color.red;
			this.barRenderer.material = this._redMaterial;
		}
		else
		{
			// (0.6 - value) * 3 gives 0.3 for a value of 0.5, passed through CastLimit(0, 1).
			this.barRenderer.material.mainTextureOffset = new Vector2(((0.6f - value) * 3f).CastLimit(0f, 1f), 0f);
			if (value > 0.277f)
			{
				this._barColor = Color.Lerp(Color.Lerp(Color.white, Color.yellow, (value - 0.277f) * 2.84f), Color.Lerp(Color.white, Color.yellow, (0.8f - value) * 1.951f), value * 5f - 0f);
				this.barRenderer.material = this._greenMaterial;
			}
			else if (value < 0.172f)
			{
				this._barColor = Color.Lerp(Color.Lerp(Color.white, Color.red, (0.172f - value) * 11.62f), Color.Lerp(Color.white, Color.white, (0f - value) * 5.81f), 1f - value * 5.814f);
				this.barRenderer.material = this._orangeMaterial;
			}
			// This second chain overrides the first below 0.277: 0.172 to 0.277 is green, 0.121 to
			// 0.172 is orange, and below 0.121 is red. At exactly 0.277 neither chain sets colour
			// or material, so the previous ones stay.
			if (value > 0.172f)
			{
				if (value < 0.277f)
				{
					this._barColor = Color.Lerp(Color.Lerp(Color.white, Color.yellow, (value - 0.172f) * 9.26f), Color.Lerp(Color.white, Color.white, (0.277f - value) * 9.26f), value * 5f - 0.86f);
					this.barRenderer.material = this._greenMaterial;
				}
			}
			else if (value < 0.121f)
			{
				this._barColor = Color.Lerp(Color.Lerp(Color.white, Color.red, (0.121f - value) * 16.39f), Color.Lerp(Color.white, Color.red, (0.172f - value) * 11.62f), value * 10.3f - 1.25f);
				this.barRenderer.material = this._redMaterial;
			}
			else
			{
				this._barColor = Color.Lerp(Color.Lerp(Color.white, Color.red, (0.172f - value) * 11.62f), Color.Lerp(Color.white, Color.white, (0f - value) * 5.81f), 1f - value * 5.814f);
				this.barRenderer.material = this._orangeMaterial;
			}
		}
		// Only the root bar is tinted, while the bar renderer only switches material.
		this.rootBarRenderer.material.color = this._barColor;
	}

	private void RotateArms(float value)
	{
		this.headArm.localEulerAngles = new Vector3(0f, 0f, Mathf.Min(this.maxAngle, value / this.maxKgLimit * this.maxAngle));
	}

	/// <summary>
	/// Starts four yoyo loops of 0.1 degree after a delay of 2 s or 2.1 s, and they repeat until
	/// killed.
	/// </summary>
	private void IdleAnimation()
	{
		this.mainArm.DOLocalRotate(new Vector3(0f, 0.1f, 0f), 0.06f, RotateMode.Fast).SetDelay(2f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
		this.mainArm.DOLocalRotate(new Vector3(0f, 0f, -0.1f), 0.07f, RotateMode.Fast).SetDelay(2f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
		this.barBone.DOLocalRotate(new Vector3(0.1f, 0f, 0f), 0.04f, RotateMode.Fast).SetDelay(2.1f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
		this.barBone.DOLocalRotate(new Vector3(0f, 0f, -0.1f), 0.05f, RotateMode.Fast).SetDelay(2.1f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
	}

	private void GenerateWeightUI(int weight)
	{
	}

	private void GameOver()
	{
		UIManager.Instance.ShowGameOverPanel();
	}

	public void OnEngineStart()
	{
		this.trails.ForEach(delegate(TrailRenderer x)
		{
			x.enabled = true;
		});
	}

	public void OnEngineStop()
	{
		this.trails.ForEach(delegate(TrailRenderer x)
		{
			x.enabled = false;
		});
	}

	/// <summary>
	/// Snow and dust are toggled opposite to each other only in Story mode. Light and engine smoke
	/// turn on only when snow is false, outside the final mission, and the current car is MCKUB.
	/// </summary>
	public void EnableParticles(bool snow)
	{
		if (GameSessionController.Instance.CurrentGameMode == GameMode.Story)
		{
			this.snowParticle.ForEach(delegate(ParticleSystem x)
			{
				x.gameObject.SetActive(snow);
			});
			this.dustparticle.ForEach(delegate(ParticleSystem x)
			{
				x.gameObject.SetActive(!snow);
			});
		}
		if (!snow && GameSessionController.Instance.CurrentGameMode != GameMode.finalMission && DataController.Instance.GetCurrentCarSave().CarType == CarType.MCKUB)
		{
			this.lightSmokeParticle.gameObject.SetActive(true);
			this.engineSmokeParticle.gameObject.SetActive(true);
		}
		else
		{
			this.lightSmokeParticle.gameObject.SetActive(false);
			this.engineSmokeParticle.gameObject.SetActive(false);
		}
		// Runs after the block above, so in the final mission engine smoke ends up on even if it
		// was just turned off.
		if (GameSessionController.Instance.CurrentGameMode == GameMode.finalMission)
		{
			this.middleSmokeParticle.gameObject.SetActive(true);
			this.heavySmokeParticle.gameObject.SetActive(true);
			this.engineSmokeParticle.gameObject.SetActive(true);
		}
	}

	[SerializeField]
	[Header("Crane Parts")]
	private GameObject driver;

	[SerializeField]
	[Header("Lose Bone Props:")]
	private Transform glassBone;

	[SerializeField]
	private Transform boneMaxPoint;

	[SerializeField]
	private Transform boneMinPoint;

	[SerializeField]
	private Transform barBone;

	[SerializeField]
	private SkinnedMeshRenderer barRenderer;

	[SerializeField]
	private MeshRenderer rootBarRenderer;

	[SerializeField]
	[Header("TopCraneProps:")]
	private Transform mainArm;

	[SerializeField]
	private Transform headArm;

	/// <summary>
	/// Upper bound in degrees for the head-arm tilt, replaced by HeadMaxAngle in Upgrade.
	/// </summary>
	private float maxAngle = 30f;

	[SerializeField]
	[Header("Carbody Props:")]
	private Transform craneBody;

	[SerializeField]
	[Header("Visual Particle:")]
	private List<TrailRenderer> trails;

	[SerializeField]
	private List<ParticleSystem> snowParticle;

	[SerializeField]
	private List<ParticleSystem> dustparticle;

	[SerializeField]
	private ParticleSystem lightSmokeParticle;

	[SerializeField]
	private ParticleSystem middleSmokeParticle;

	[SerializeField]
	private ParticleSystem heavySmokeParticle;

	[SerializeField]
	private ParticleSystem engineSmokeParticle;

	[SerializeField]
	[Header("cables Props:")]
	private MeshRenderer cables;

	[SerializeField]
	private List<GameObject> brokenParts;

	[SerializeField]
	private Hook hook;

	[SerializeField]
	private List<Transform> itemSlots;

	/// <summary>
	/// Capacity in kilograms, set from the save in Upgrade and by
	/// CraneController.onMagnetPowerChanged.
	/// </summary>
	public float maxKgLimit;

	/// <summary>
	/// Running total of carried weight, which CraneController reads to slow the crane.
	/// </summary>
	public float currentWeight;

	private float barValue;

	private Material _greenMaterial;

	private Material _orangeMaterial;

	private Material _redMaterial;

	private Color _barColor;

	private Action _gameOverAction;

	/// <summary>
	/// Becomes full from 80% of the limit. UpdateBar sets overload at 100%, just before AddNewItem
	/// turns it to full.
	/// </summary>
	private CraneModel.State state;

	public float activatedItemWeight;

	private enum State
	{
		normal,
		full,
		overload
	}
}
