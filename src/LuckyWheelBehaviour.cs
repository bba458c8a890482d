/*
 * Spins a wheel about its axes and reports which region it stops in. StartRotate resets the
 * velocity, schedules a random start time for deceleration or for the curve, and flags the spin.
 * Each Update then either finishes the spin or rotates it, and slows the velocity once that time
 * has passed. Velocity mode integrates per-axis speed until every axis falls within an epsilon of
 * zero. Curve mode sets z directly from the curve until its last key time. On completion, z is
 * nudged inside its region, and LuckyResult maps the final z angle to a value through
 * RegionSeparation.
 */
using UnityEngine;

public class LuckyWheelBehaviour : MonoBehaviour {

	public AnimationCurve Curve = new AnimationCurve ();
	public bool UseCurve = true;
	public Vector3 InitialRotationVelocity = new Vector3 (0, 0, 0);

	public Vector3 RotationAcceleraion = new Vector3 (0, 0, 0);

	/// <summary>
	/// This is the random delay range in seconds before deceleration begins in velocity mode, or
	/// before the curve's time zero in curve mode.
	/// </summary>
	public float RanMin = 1;
	public float RanMax = 3;

	public float CompleteCorrectionAmount = 3;

	[SerializeField]
	protected bool _NeedToRatate;

	[SerializeField]
	protected float _StopSpeedEpsilon = 0.5f;

	[SerializeField]
	protected float _AccelerateStartTime;

	[SerializeField]
	protected Vector3 CurrentRotationVelocity = new Vector3 (0, 0, 0);
	[SerializeField]
	protected bool _RotationComplete;
	public bool RotationComplete {
		get {
			return _RotationComplete;
		}
	}

    public KeyValueTable RegionSeparation;

	[ContextMenu ("StartRotate")]
	public void StartRotate (){
		this.CurrentRotationVelocity = this.InitialRotationVelocity;

		// For example, a start at time 10 with a range of 1 to 3 gives a start time between 11 and
		// 13; the float Random.Range includes both ends.
		this._AccelerateStartTime = Time.time + Random.Range (RanMin, RanMax);

		this._RotationComplete = false;
		this._NeedToRatate = true;
	}

	protected bool CheckNeedToAccelerate () {
		return Time.time > _AccelerateStartTime;
	}

	/// <summary>
	/// In curve mode the spin is done once the time passes the curve's last key.
	/// </summary>
	bool CheckRotateComplete () {

		if (!UseCurve) {
			float x = this.CurrentRotationVelocity.x;
			float y = this.CurrentRotationVelocity.y;
			float z = this.CurrentRotationVelocity.z;

			bool xStopped = (Mathf.Abs (x) <= this._StopSpeedEpsilon);
			bool yStopped = (Mathf.Abs (y) <= this._StopSpeedEpsilon);
			bool zStopped = (Mathf.Abs (z) <= this._StopSpeedEpsilon);

			return xStopped && yStopped && zStopped; 
		}
		else {
			Keyframe[] keys = this.Curve.keys;
			// An empty curve counts as done at once. Otherwise, with the last key at 4 and a start
			// time of 12, the spin is done at time 16.
			return keys.Length == 0 || Time.time - _AccelerateStartTime >= keys [keys.Length - 1].time;
		}
	}

	protected void PerformRotate () {
		
		if (!UseCurve) {
			// Each axis advances by velocity times frame time, wrapped with % 360.
			float newX = (this.transform.eulerAngles.x + this.CurrentRotationVelocity.x * Time.deltaTime) % 360;
			float newY = (this.transform.eulerAngles.y + this.CurrentRotationVelocity.y * Time.deltaTime) % 360;
			float newZ = (this.transform.eulerAngles.z + this.CurrentRotationVelocity.z * Time.deltaTime) % 360;

			this.transform.eulerAngles = new Vector3 (newX, newY, newZ);
		}else {

			float t = Time.time - _AccelerateStartTime;

			// Curve mode writes only z and resets x and y to 0. Before the start time, t is
			// negative and the clamped curve holds its first key's value.
			this.transform.eulerAngles = new Vector3(0,0,this.Curve.Evaluate(t));
		}
	}

	protected void UpdateVelocity () {
	
		// For example, with a velocity of 100, an acceleration of -50 and a deltaTime of 0.1, the
		// new speed is 95 and is kept. An acceleration of +50 would give 105, so that axis drops
		// to 0.
		float x = Mathf.Abs (this.CurrentRotationVelocity.x);
		float xNew = Mathf.Abs (this.CurrentRotationVelocity.x + this.RotationAcceleraion.x * Time.deltaTime);
		// Speed only falls. If one step would raise it or carry it past zero, that axis stops at
		// 0. The velocity keeps its sign, so a negative start velocity slows down the same way.
		float xVelocity = (xNew > x ? 0 : xNew) * Mathf.Sign (this.CurrentRotationVelocity.x);

		float y = Mathf.Abs (this.CurrentRotationVelocity.y);
		float yNew = Mathf.Abs (this.CurrentRotationVelocity.y + this.RotationAcceleraion.y * Time.deltaTime);
		float yVelocity = (yNew > y ? 0 : yNew) * Mathf.Sign (this.CurrentRotationVelocity.y);

		float z = Mathf.Abs (this.CurrentRotationVelocity.z);
		float zNew = Mathf.Abs (this.CurrentRotationVelocity.z + this.RotationAcceleraion.z * Time.deltaTime);
		float zVelocity = (zNew > z ? 0 : zNew) * Mathf.Sign (this.CurrentRotationVelocity.z);

		this.CurrentRotationVelocity = new Vector3 (xVelocity, yVelocity, zVelocity);
	}

	void PerformFinalCorrection () {

		// minimum bound
		float rotation = transform.eulerAngles.z;
		// Both checks compare the angle read before any correction. If GetCurrentKey and
		// GetNextKey return 0 and 45 and the amount is 3, a z of 1 becomes 3 and a z of 44 becomes
		// 42.
		float minBound = RegionSeparation.GetCurrentKey (rotation);
		float newMinBound = minBound + this.CompleteCorrectionAmount;

		if (rotation < newMinBound) {
			this.transform.eulerAngles = new Vector3(
				this.transform.eulerAngles.x, 
				this.transform.eulerAngles.y,
				newMinBound
				);
		}

		float maxBound = RegionSeparation.GetNextKey (rotation);
		float newMaxBound = maxBound - this.CompleteCorrectionAmount;

		if (rotation > newMaxBound) {
			this.transform.eulerAngles = new Vector3(
				this.transform.eulerAngles.x, 
				this.transform.eulerAngles.y,
				newMaxBound
				);
		}
	}

	protected void Awake () {

		// Clamp makes the curve hold its end values outside the key range, so z stays fixed after
		// the last key and at the first key before time zero.
		this.Curve.preWrapMode = WrapMode.Clamp;
		this.Curve.postWrapMode = WrapMode.Clamp;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if (this._NeedToRatate) {

			// Completion is checked before rotating, so the frame that detects it applies only the
			// correction.
			if (CheckRotateComplete()) {
				this._RotationComplete = true;
				this._NeedToRatate = false;

				this.PerformFinalCorrection ();

			}
			else {
				this.PerformRotate();

				// In velocity mode, speed stays at InitialRotationVelocity until the random delay
				// passes. In curve mode, the velocity is updated but never read.
				if (this.CheckNeedToAccelerate ()) {
					this.UpdateVelocity ();
				}					
			}
		}
	}

	protected void OnEnable () {
		// Only the completion flag is cleared; a spin still flagged as running carries on when
		// re-enabled.
		_RotationComplete = false;
	}

    [ContextMenu("LuckyResult")]
    public int LuckyResult()
    {
		// The value of the region containing the current z angle is cast to int, and the wizard
		// treats it as a ShopPowerUpType.
		return (int)this.RegionSeparation.GetCurrentValue (this.transform.eulerAngles.z); 
    }
}
