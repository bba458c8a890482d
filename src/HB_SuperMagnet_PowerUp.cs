/*
 * Pulls items and power-up items toward the hero while the magnet lasts. Start_Special sets the
 * duration and pull speed, creates the chest effect once and hands off to the base. All pulling
 * happens in OnTriggerStay, and it ends once Duration seconds pass since _StartTime.
 */
using UnityEngine;
using System.Collections;

public class HB_SuperMagnet_PowerUp : HB_HeroAbility 
{
	public Transform target;
	
	public float AttractionSpeed = 5.0f;
	
	public void Start_Special(CallbackHandler callback, float duration, float attractionSpeed)
	{
		enabled = true;
		Duration = duration;
		AttractionSpeed = attractionSpeed;
		
		if (runtimeEffect == null)
		{
			Transform arm = HeroRoot.GetComponent<HB_HeroRoot>().getChestLocation();
			runtimeEffect = Instantiate(Effect,arm.position, Quaternion.identity) as GameObject;
			runtimeEffect.transform.parent = arm;
		}
		
		Start_Special(callback, null, null);
	}
	
	/// <summary>
	/// Empty, so a repeated pickup does nothing beyond what the caller does.
	/// </summary>
	protected override void Stack (ActionArg bArg)
	{
	}
	
	protected override void Initialize ()
	{
		base.Initialize ();
		enabled = false;
	}
	
	protected override void ReadArg (ActionArg bArg)
	{
		
	}
	
	protected override bool CheckComplete()
	{
		float extinctTime = _StartTime + Duration;
		bool checkExtinct = Time.time >= extinctTime;
		return checkExtinct;
	}
	
	protected override void Perform_Special ()
	{
		// Do nothing for now. 
	}
	
	protected override void ResetOnComplete()
	{
		CustomExtension.DestroyDelay(this, runtimeEffect, 0.2f);
		enabled = false;
	}
	
	void OnTriggerStay(Collider other)
	{				
		if (!this.enabled) return;
		if (NeedTo_Work == false) return;
		if (_HeroCenter.Dead) return;
		if (PauseResumeControl.Instance.Paused) return;
		
		HB_BattleObject battleObj = other.GetComponent<HB_BattleObject>();
		bool isAttractive = false;
		if (battleObj != null && battleObj.CrashedBefore == false)
		{
			switch (battleObj.BattleObjectType)
			{
			case HB_BattleObjectType.Item:
			case HB_BattleObjectType.PowerUpItem:
				isAttractive = true;
				break;
			}
		}
		if (isAttractive)
		{
			float heroX = HeroBody.position.x;
			// Measured on the item's grandparent, the object that is moved below.
			float itemX = other.transform.parent.parent.position.x;
			// Skip and do Nothing to the item after hero's position
			if (itemX > heroX + 0.2f)
				return;
			
			Vector3 heroPos = HeroBody.position;
			Vector3 itemPos = other.transform.position;			
			Vector3 attractDir = (heroPos - itemPos).normalized;
			// The direction is normalized, so the pull is steady: AttractionSpeed 5 and deltaTime
			// 0.02 move the item 0.1 units.
			other.transform.parent.parent.Translate( attractDir * Time.deltaTime * AttractionSpeed);
		}
	}
	
}
