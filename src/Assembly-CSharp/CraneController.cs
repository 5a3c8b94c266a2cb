/*
 * Turns drag input into crane handling. Start hooks the input handler: a press records a start
 * point, each update passes the drag offset to UpdateState, release starts a brake tilt through
 * SlowDown, and input end sets StrongPowerState through ForceBreak. UpdateState ramps speeds
 * toward the handling targets and, outside the final mission, scales them by the weight carried on
 * the sibling CraneModel. It then tilts the body and runs PreBreak, which turns the car model
 * until it passes 34 degrees and marks the brake done. While the press trigger is entered, a
 * coroutine keeps turning the magnet toward the magnet trigger's point, and flags stop overlapping
 * DOTween tweens.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CraneController : VehicleController
{
	/// <summary>
	/// Runs base setup first, then replaces wheelVisauls with the two front wheels, so any array
	/// set in the Inspector is overwritten.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.wheelVisauls = new Transform[]
		{
			this.wheelF1,
			this.wheelF2
		};
		this.inputHandler.OnInputDown += delegate(Vector3 point)
		{
			this.inputStartPoint = point;
		};
		this.inputHandler.OnInputUpdate += delegate(Vector3 point)
		{
			// Input is relative to the press point: start (100,200,0) and current (100,150,0) give
			// a delta y of -50, which UpdateState treats as forward.
			this.UpdateState(point - this.inputStartPoint);
		};
		this.inputHandler.OnInputUp += delegate()
		{
			this.SlowDown(this.slowDownSpeed);
		};
		this.inputHandler.OnInputEnd += this.ForceBreak;
	}

	protected override void UpdateState(Vector3 inputDelta)
	{
		// Each point of acceleration adds 40 to both targets, so acceleration 0.5 with a
		// forwardSpeed of 10 gives a target of 30.
		float accelerationBonus = this.acceleration * 40f;
		this.inputHandler.SetActive(true);
		// MoveTowards moves at most horsePower units per second, so speed ramps up to the target
		// and never overshoots it.
		this.localForwardSpeed = Mathf.MoveTowards(this.localForwardSpeed, this.handlingData.forwardSpeed + accelerationBonus, this.horsePower * Time.deltaTime);
		this.localBackwardSpeed = Mathf.MoveTowards(this.localBackwardSpeed, this.handlingData.backwardSpeed + accelerationBonus, this.horsePower * Time.deltaTime);
		float loadedForwardSpeed = this.localForwardSpeed;
		float loadedBackwardSpeed = this.localBackwardSpeed;
		// In the final mission the load is ignored and the ramped speeds are used as they are.
		if (GameSessionController.Instance.CurrentGameMode != GameMode.finalMission)
		{
			float currentWeight = base.GetComponent<CraneModel>().currentWeight;
			// The ratio is applied once per unit of weight. With a ratio of 0.99 and a weight of
			// 50, speed is scaled by about 0.605. A ratio of 1 leaves speed unchanged.
			loadedForwardSpeed = this.localForwardSpeed * Mathf.Pow(this.forwardSpeedRatio, currentWeight);
			loadedBackwardSpeed = this.localBackwardSpeed * Mathf.Pow(this.backwardSpeedRatio, currentWeight);
		}
		// A downward or zero drag (y <= 0) picks the forward speed, and an upward drag picks the
		// backward speed.
		this.onlyLocalSpeed = ((inputDelta.y <= 0f) ? loadedForwardSpeed : loadedBackwardSpeed);
		// InverseLerp gives |speed| as a 0..1 share of onlyLocalSpeed. A speed of 5 of 10 with a
		// maximum of 8 tilts the body by 4 degrees. When onlyLocalSpeed is 0, InverseLerp returns
		// 0 and the body stays level.
		float z = this.speedMaxCaterpillarRotateValue * Mathf.InverseLerp(0f, this.onlyLocalSpeed, Mathf.Abs(this.speed));
		this.craneBody.localEulerAngles = new Vector3(0f, 0f, -z);
		// PreBreak runs before the drift step, so a brake that completes this frame (IsBreak)
		// already stops drift from easing in the same frame.
		this.PreBreak();
		if (!this.IsBreak)
		{
			this.drift = Mathf.MoveTowards(this.drift, this.MultiplyDurift, 8f * Time.deltaTime);
		}
		if (!this.PreBreakState)
		{
			// StrongPowerState is kept only while a pre-brake is running. Once the pre-brake ends,
			// the flag is cleared here on the next update.
			this.StrongPowerState = false;
		}
		// The sign of the drag's y sets the direction of wheel spin, scaled by
		// wheelVisualRotateSide.
		this.wheelVisual = ((inputDelta.y >= 0f) ? (this.wheelRotateAxis * this.wheelVisualRotateSide) : (this.wheelRotateAxis * -this.wheelVisualRotateSide));
	}

	protected override void Move(float speedInput, float slowDown)
	{
	}

	protected override void Steer(Vector3 inputVector)
	{
	}

	public override void SlowDown(float s)
	{
		// While a pre-brake is already running, further releases return here and do not stack
		// tweens.
		if (this.PreBreakState)
		{
			return;
		}
		// This arms PreBreak for the following UpdateState calls. The sequence tilts trChild 20
		// degrees on X over 0.2 s, then back to zero over 0.3 s.
		this.PreBreakState = true;
		this.carBreakAnim = true;
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this.trChild.DOLocalRotate(new Vector3(20f, 0f, 0f), 0.2f, RotateMode.Fast).SetEase(this.driftTweenCurve));
		sequence.Append(this.trChild.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast).SetEase(this.driftTweenCurve));
	}

	public override void ForceBreak()
	{
		this.StrongPowerState = true;
	}

	/// <summary>
	/// Does work only while PreBreakState is set. X and Z ease back toward the saved angles while Y
	/// turns toward -rotationAngle * MultiplyDurift. Each axis moves at up to 50 degrees per
	/// second.
	/// </summary>
	private void PreBreak()
	{
		if (!this.PreBreakState)
		{
			return;
		}
		// A saved Y of exactly 0 counts as not yet captured, so the angles are captured again on
		// every frame in which the model's Y is 0.
		if (this.localEulerAnglesBeforeBreak.y == 0f)
		{
			this.localEulerAnglesBeforeBreak = this.carModel.transform.localEulerAngles;
		}
		Vector3 newEulerAngles = new Vector3(Mathf.MoveTowardsAngle(this.carModel.transform.localEulerAngles.x, this.localEulerAnglesBeforeBreak.x, 50f * Time.deltaTime), Mathf.MoveTowardsAngle(this.carModel.transform.localEulerAngles.y, -this.rotationAngle * this.MultiplyDurift, 50f * Time.deltaTime), Mathf.MoveTowardsAngle(this.carModel.transform.localEulerAngles.z, this.localEulerAnglesBeforeBreak.z, 50f * Time.deltaTime));
		this.carModel.transform.localEulerAngles = newEulerAngles;
		if (this.StrongPowerState)
		{
			this.forwardSpeed = 1f;
		}
		else
		{
			this.forwardSpeed = 0f;
		}
		// DeltaAngle maps Y into -180..180, so 330 degrees counts as -30. Past 34 degrees in
		// either direction the pre-brake ends and IsBreak freezes drift in UpdateState.
		if (Mathf.Abs(Mathf.DeltaAngle(0f, newEulerAngles.y)) > 34f)
		{
			this.PreBreakState = false;
			this.IsBreak = true;
		}
		else
		{
			this.BreakAnim();
		}
	}

	private void BreakAnim()
	{
		// SlowDown also sets carBreakAnim. During a pre-brake started by SlowDown this tilt
		// therefore plays only if AccelerationAnim has cleared the flag.
		if (!this.carBreakAnim)
		{
			this.carBreakAnim = true;
			this.trChild.DOLocalRotate(new Vector3(20f, 0f, 0f), 0.1f, RotateMode.Fast).SetEase(Ease.OutSine);
		}
	}

	private void AccelerationAnim()
	{
		if (this.carBreakAnim)
		{
			this.carBreakAnim = false;
			this.trChild.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).SetEase(Ease.OutSine);
		}
	}

	private void UpdateWheels()
	{
		float steerAngle;
		// Sideways motion above 0.1 steers from acceleration.x, with the side sign applied.
		// Otherwise motion on z is used, so z = 0.5 gives -15 degrees.
		if (Mathf.Abs(this.carControllerVisual.acceleration.x) > 0.1f)
		{
			steerAngle = 30f * this.carControllerVisual.acceleration.x * this.wheelVisualRotateSide;
		}
		else
		{
			steerAngle = 30f * -this.carControllerVisual.acceleration.z;
		}
		// Steering angles within 0.1 degrees are snapped to zero.
		if (Mathf.Abs(steerAngle) > 0.1f)
		{
			this.wheelSteer.y = steerAngle;
		}
		else
		{
			this.wheelSteer.y = 0f;
		}
		// The first front wheel gets 1.2 times the spin plus the steering. The main arm follows a
		// fifth of the spin, and the bar bone turns opposite to the steering.
		this.wheelF1.transform.localRotation = Quaternion.Euler(this.wheelVisual * 1.2f + this.wheelSteer);
		this.mainArm.transform.localRotation = Quaternion.Euler(this.wheelVisual * 0.2f);
		this.barBone.transform.localRotation = Quaternion.Euler(-this.wheelSteer);
		foreach (Transform wheel in this.wheelVisauls)
		{
			wheel.localRotation = Quaternion.Euler(this.wheelVisual);
		}
	}

	private void UpdateCaterpillar(float speedInput)
	{
		// The track texture scrolls 0.03 per call in the direction of speedInput, and a zero input
		// leaves it still. Z roll is applied only while |speed| is at least 0.1.
		if (speedInput > 0f)
		{
			this.wheelMaterial.mainTextureOffset -= new Vector2(0f, 0.03f);
		}
		else if (speedInput < 0f)
		{
			this.wheelMaterial.mainTextureOffset -= new Vector2(0f, -0.03f);
		}
		this.craneBody.localRotation = Quaternion.Euler(this.carControllerVisual.RollAxis.x * 10f, this.carControllerVisual.RollAxis.y * 10f, (Mathf.Abs(this.speed) >= 0.1f) ? this.carControllerVisual.RollAxis.z : 0f);
	}

	public void PressTriggerEnter(Transform pressTransform)
	{
		this.pressTriggered = true;
		// Unity cannot start a coroutine on an inactive object, so the coroutine is started only
		// when active, while the flag is set in either case.
		if (base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.LookAtPress(pressTransform));
		}
	}

	public void PressTriggerExit()
	{
		this.pressTriggered = false;
	}

	private IEnumerator LookAtPress(Transform pressTransform)
	{
		// Turns the magnet once per frame until PressTriggerExit clears pressTriggered.
		while (this.pressTriggered)
		{
			this.MagnetRotateX();
			yield return null;
		}
	}

	private void MagnetRotateX()
	{
		// The magnet's forward is flattened to the horizontal plane. The cross product with the
		// direction to the trigger point gives the turn axis, and Vector3.Angle gives an unsigned
		// angle of 0..180.
		Vector3 forward = this.magnetTransform.forward;
		forward.y = 0f;
		Vector3 toTrigger = this.magnetTrigger.TriggerPoint - this.magnetTransform.position;
		Vector3 axis = Vector3.Cross(forward, toTrigger);
		float angle = Vector3.Angle(forward, toTrigger);
		Vector3 rhs = Vector3.Cross(forward, toTrigger);
		if (Vector3.Dot(axis, rhs) < 0f)
		{
			this.MagnetAccAnim(this.cranePrefab.MagnetTransform, axis, -angle);
		}
		else
		{
			this.MagnetAccAnim(this.cranePrefab.MagnetTransform, axis, angle);
		}
	}

	/// <summary>
	/// While magnetXAnim is set, new calls do nothing. The chain tilts magnetTr to 10 degrees on X
	/// over 0.1 s, then turns magnetTransform by signedAngle about axis over 0.2 s, and only then
	/// clears the flag. Called every frame, this starts at most one turn about every 0.3 s.
	/// </summary>
	private void MagnetAccAnim(Transform magnetTr, Vector3 axis, float signedAngle)
	{
		if (!this.magnetXAnim)
		{
			this.magnetXAnim = true;
			magnetTr.DOLocalRotate(new Vector3(10f, 0f, 0f), 0.1f, RotateMode.Fast).SetEase(Ease.OutSine).OnComplete(delegate
			{
				this.magnetTransform.DORotateQuaternion(Quaternion.AngleAxis(signedAngle, axis) * this.magnetTransform.rotation, 0.2f).SetEase(Ease.OutSine).OnComplete(delegate
				{
					this.magnetXAnim = false;
				});
			});
		}
	}

	private void MagnetBreakAnim(Transform magnetTr, Vector3 axis)
	{
		if (!this.magnetXAnim)
		{
			this.magnetXAnim = true;
			magnetTr.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f, RotateMode.Fast).SetEase(Ease.OutSine).OnComplete(delegate
			{
				this.magnetXAnim = false;
			});
		}
	}

	public int CraneID
	{
		get
		{
			return this.craneID;
		}
	}

	public CraneSoundObject CraneSoundObject
	{
		get
		{
			return this.craneSoundObject;
		}
	}

	/// <summary>
	/// Writes the limit that CraneModel's AddNewItem divides by and CanTakeItem compares against.
	/// </summary>
	public void onMagnetPowerChanged(int maxWeight)
	{
		base.GetComponent<CraneModel>().maxKgLimit = maxWeight;
	}

	private void OnDestroy()
	{
		// Puts the track texture offset back to zero, so scrolling from UpdateCaterpillar does not
		// stay on the material.
		this.wheelMaterial.mainTextureOffset = new Vector2(0f, 0f);
	}

	[SerializeField]
	[Header("Controls:")]
	private CarInputHandler inputHandler;

	[SerializeField]
	private Transform trChild;

	[SerializeField]
	private Transform craneBody;

	[SerializeField]
	private AnimationCurve driftTweenCurve;

	[SerializeField]
	private Transform magnetTransform;

	[SerializeField]
	private MagnetTrigger magnetTrigger;

	[SerializeField]
	[Header("Wheels:")]
	private Material wheelMaterial;

	/// <summary>
	/// Multiplies wheel spin and sideways steering, and its sign sets their direction.
	/// </summary>
	[SerializeField]
	private int wheelVisualRotateSide;

	[SerializeField]
	private Vector3 wheelRotateAxis;

	[SerializeField]
	private Transform wheelF1;

	[SerializeField]
	private Transform wheelF2;

	[SerializeField]
	private Transform[] wheelVisauls;

	[SerializeField]
	[Header("Drive:")]
	private int craneID;

	[SerializeField]
	private CraneSoundObject craneSoundObject;

	[SerializeField]
	private Crane cranePrefab;

	[SerializeField]
	private HandlingData handlingData;

	[SerializeField]
	private float acceleration;

	[SerializeField]
	private float horsePower;

	/// <summary>
	/// Speed multiplier per unit of weight, used as the base of a power in UpdateState.
	/// </summary>
	[SerializeField]
	private float forwardSpeedRatio;

	[SerializeField]
	private float backwardSpeedRatio;

	[SerializeField]
	private float speedMaxCaterpillarRotateValue;

	[SerializeField]
	private float MultiplyDurift;

	[SerializeField]
	private float rotationAngle;

	[SerializeField]
	private Transform carModel;

	[SerializeField]
	private Transform mainArm;

	[SerializeField]
	private Transform barBone;

	[SerializeField]
	private CarControllerVisual carControllerVisual;

	private float localForwardSpeed;

	private float localBackwardSpeed;

	private float onlyLocalSpeed;

	private float speed;

	private float forwardSpeed;

	private float drift;

	/// <summary>
	/// Set once a pre-brake turns past 34 degrees, and it stops drift from easing.
	/// </summary>
	private bool IsBreak;

	/// <summary>
	/// True from SlowDown until PreBreak finishes. It blocks SlowDown from running again and
	/// enables PreBreak.
	/// </summary>
	private bool PreBreakState;

	private bool StrongPowerState;

	private Vector3 wheelVisual;

	/// <summary>
	/// Model angles captured at the start of a pre-brake, where a Y of 0 means not yet captured.
	/// </summary>
	private Vector3 localEulerAnglesBeforeBreak;

	private Vector3 wheelSteer;

	private Vector3 inputStartPoint;

	private bool carBreakAnim;

	private bool pressTriggered;

	private bool magnetXAnim;
}
