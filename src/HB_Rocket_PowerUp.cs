/*
 * Speeds the hero up by a factor, then eases back to normal. Start_Special writes speedUpFactor
 * into _HeroAction._InGameItemSpeedFactor and derives a deceleration rate. After Duration,
 * Perform_Special lowers the factor until it reaches 1, which ends the power-up. ResetOnComplete
 * forces the factor back to 1 and clears both phase flags.
 */
using UnityEngine;
using System.Collections;

public delegate void PowerUpHandler();

public class HB_Rocket_PowerUp : HB_HeroAbility, IPausable
{
	public HB_HeroAction _HeroAction;
	bool _StartToDecelerate;
	bool _CompleteDeceleration = false;
	[HideInInspector]public float SpeedUpFactor = 10;
	float _DecelerationRate = 1;
	  
	public event PowerUpHandler OnPowerUpEnd;
	
	public void Start_Special(CallbackHandler callback, float duration, float speedUpFactor)
	{
		enabled = true;
		Duration = duration;
		// Half the boost above 1 per second, so the ease-out lasts about two seconds: factor 10
		// gives 4.5 per second, 10 to 1.
		_DecelerationRate = (speedUpFactor - 1) / 2;
		
		_HeroAction._InGameItemSpeedFactor = speedUpFactor;
		
		if (runtimeEffect == null)
		{
			Transform arm = HeroRoot.GetComponent<HB_HeroRoot>().getChestLocation();
			runtimeEffect = Instantiate(Effect,arm.position, Quaternion.identity) as GameObject;
			runtimeEffect.transform.parent = arm;
		}
		
		Start_Special(callback, null, null);
	}
	
	/// <summary>
	/// Clearing both flags puts the rocket back in its boosted phase until Time.time again reaches
	/// _StartTime + Duration.
	/// </summary>
	protected override void Stack (ActionArg bArg)
	{
		base.Stack (bArg);
		_StartToDecelerate = false;
		_CompleteDeceleration = false;
	}
	
	protected override void Initialize ()
	{
		base.Initialize ();
		if (_HeroAction == null)
		{
			_HeroAction = HeroBody.GetComponent<HB_HeroAction>();
		}
	}
	
	protected override void ReadArg (ActionArg bArg)
	{
		
	}
	
	protected override bool CheckComplete()
	{
		return _CompleteDeceleration;
	}
	
	protected override void Perform_Special ()
	{
		if (Time.time >= _StartTime + Duration)
		{
			_StartToDecelerate = true;
		}
		
		if (_StartToDecelerate && !_CompleteDeceleration)
		{
			_HeroAction._InGameItemSpeedFactor -= _DecelerationRate * Time.deltaTime;
			// Clamped at exactly 1 so the hero never ends slower than normal.
			if (_HeroAction._InGameItemSpeedFactor <= 1)
			{
				_HeroAction._InGameItemSpeedFactor = 1;
				_CompleteDeceleration = true;
			}
		}
	}
	
	protected override void ResetOnComplete ()
	{
		enabled = false;
		_StartToDecelerate = false;
		_CompleteDeceleration = false;
		_HeroAction._InGameItemSpeedFactor = 1;
		CustomExtension.DestroyDelay(this, runtimeEffect, 0.2f);
	}
	
}
