/*
 * Grows the hero to a larger scale for a set time, then shrinks it back. Start_Special sets the
 * target scale and a growth velocity and hands off to the base. Perform_Special grows HeroRoot
 * until its scale magnitude reaches the target. After Duration it flips the velocity and shrinks
 * until the original magnitude is reached. CheckComplete needs both the shrink to have begun and
 * the original scale restored, and ResetOnComplete snaps the scale back. Meanwhile its trigger
 * makes the hero crash through Sky land.
 */
using UnityEngine;
using System.Collections;

public class HB_MagicHerb_PowerUp : HB_HeroAbility
{
	bool _StartToBecomeSmall;
	bool _CompleteReturnToOriginal = false;
	public float EnlargeScale = 1.5f;
	public float EnlargeSpeed = 1.0f;
	
	/// <summary>
	/// The scale to return to; Initialize seeds it from the hero's lossyScale and Start_Special
	/// replaces it.
	/// </summary>
	[SerializeField]private Vector3 _OriginalScale = Vector3.one;
	[SerializeField]private Vector3 _TargetLocalScale = Vector3.zero;
	/// <summary>
	/// Used both ways: positive toward the target while growing, negated while shrinking.
	/// </summary>
	[SerializeField]private Vector3 _ShrinkVelocity = Vector3.zero;
	
	
	protected override void Initialize ()
	{
		base.Initialize ();
		_OriginalScale = HeroRoot.transform.lossyScale;
		transform.localScale = Vector3.one * 1.2f;
		enabled = false;
	}
	
	protected override void Stack(ActionArg bArg)
	{
		base.Stack (bArg);
		// Stacking cancels a shrink already in progress so the hero grows again, at the growing
		// speed.
		_StartToBecomeSmall = false;
		_ShrinkVelocity = (_TargetLocalScale - _OriginalScale).normalized * EnlargeSpeed;
	}
	
	public void Start_Special(CallbackHandler callback, Vector3 originalScale, float duration, float enlargeScale, float enlargeSpeed)
	{
		enabled = true;
		Duration = duration;
		this.EnlargeScale = enlargeScale;
		this.EnlargeSpeed = enlargeSpeed;
		_OriginalScale = originalScale;
		// With originalScale (1,1,1) and enlargeScale 1.5 the target is (1.5,1.5,1.5).
		_TargetLocalScale = _OriginalScale * enlargeScale;
		// Only the direction comes from the scale gap; each axis moves about 0.577 of enlargeSpeed
		// per second for a uniform scale.
		_ShrinkVelocity = (_TargetLocalScale - _OriginalScale).normalized * enlargeSpeed;
		
		_CompleteReturnToOriginal = false;
		
		if (runtimeEffect == null)
		{
			Transform arm = HeroRoot.GetComponent<HB_HeroRoot>().getChestLocation();
			runtimeEffect = Instantiate(Effect,arm.position, Quaternion.identity) as GameObject;
			runtimeEffect.transform.parent = arm;
		}
		
		Start_Special(callback, null, null);
	}
	
	protected override void ReadArg (ActionArg bArg)
	{
		
	}
	
	protected override bool CheckComplete()
	{
		// Both flags are needed, so the power-up cannot end during the growing phase.
		return _StartToBecomeSmall && _CompleteReturnToOriginal;
	}
	
	protected override void Perform_Special ()
	{
		if (PauseResumeControl.Instance.Paused)
			return;
		
		// While the hero is dead or the game is over, the scale is frozen, even past the duration.
		if (_HeroCenter.Dead || HB_BattleCenter.Instance.GameOver)
			return;
		
		// Enlarge self
		if (!_StartToBecomeSmall && _HeroCenter.Dead == false)
		{
			Vector3 heroScale = HeroRoot.transform.localScale;
			// Compared by magnitude, so a uniform target of 1.5 means about 2.6; reaching it snaps
			// to the exact target.
			if (heroScale.magnitude >= _TargetLocalScale.magnitude)
			{
				HeroRoot.localScale = _TargetLocalScale;
			}
			else
			{
				Vector3 newScale = heroScale + _ShrinkVelocity * Time.deltaTime;
				HeroRoot.localScale = newScale;
			}
		}
		
		// To the end
		if (Time.time >= _StartTime + Duration)
		{
			_StartToBecomeSmall = true;
			// The same speed, reversed; this runs on each call after the duration, so the velocity
			// stays negative.
			_ShrinkVelocity = (_TargetLocalScale - _OriginalScale).normalized * EnlargeSpeed * -1.0f;
		}
		
		// Shrinking
		if (_StartToBecomeSmall && _CompleteReturnToOriginal == false)
		{
			Vector3 heroScale = HeroRoot.localScale;
			// Once the magnitude drops to the original, the scale snaps back and the completion
			// flag is set.
			if (heroScale.magnitude <= _OriginalScale.magnitude)
			{
				HeroRoot.transform.localScale = _OriginalScale;
				_CompleteReturnToOriginal = true;				
			}
			else
			{
				Vector3 newScale = heroScale + _ShrinkVelocity * Time.deltaTime;
				HeroRoot.transform.localScale = newScale;
			}
		}
	}
	
	protected override void ResetOnComplete()
	{
		// Restores the scale even if the shrink was cut short.
		HeroRoot.localScale = _OriginalScale;
		
		_CompleteReturnToOriginal = false;
		_StartToBecomeSmall = false;
		CustomExtension.DestroyDelay(this, runtimeEffect, 0.2f);
		enabled = false;
	}
	
	/// <summary>
	/// Runs even when the component is disabled, since it does not check enabled.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (_HeroCenter.Dead)
			return;
		
		HB_Land land = other.GetComponent<HB_Land>();
		if (land != null && land.LandType == HB_LandType.Sky)
		{
			_HeroCenter.CrashWithLand(land);
			land.CrashedBefore = true;
		}
	}
	
	/// <summary>
	/// Editor menu action that replaces this object's capsule with a trigger copy of the sensor's
	/// capsule shape.
	/// </summary>
	[ContextMenu("UpdateCollider")]
	void UpdateCollider()
	{
		CapsuleCollider oldCollider = collider as CapsuleCollider;
		if (oldCollider != null)
			DestroyImmediate(oldCollider);
		
		CapsuleCollider newCollider = gameObject.AddComponent<CapsuleCollider>();
		CapsuleCollider refCollider = _HeroSensor.collider as CapsuleCollider;
		newCollider.sharedMaterial = null;
		newCollider.center = refCollider.center;
		newCollider.radius = refCollider.radius;
		newCollider.height = refCollider.height;
		newCollider.direction = refCollider.direction;
		newCollider.isTrigger = true;
		
	}
}
