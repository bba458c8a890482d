/*
 * Turns obstacles and mini cats touched by the hero into coins for a set time. Start_Special
 * enables the component, creates the chest effect once and hands off to the base. Perform_Special
 * does nothing, so all work happens in OnTriggerStay. CheckComplete returns true once Duration
 * seconds pass since _StartTime, and ResetOnComplete disables it and schedules the effect's
 * removal.
 */
using UnityEngine;

public class HB_MagicWand_PowerUp : HB_HeroAbility 
{
	public void Start_Special(CallbackHandler callback, float duration)
	{
		enabled = true;
		Duration = duration;
	
		if (runtimeEffect == null)
		{
			Transform arm = HeroRoot.GetComponent<HB_HeroRoot>().getChestLocation();
			runtimeEffect = Instantiate(Effect,arm.position, Quaternion.identity) as GameObject;
			runtimeEffect.transform.parent = arm;
		}
		Start_Special(callback, null, null);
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
		// Do nothing BTW
	}
	
	protected override void ResetOnComplete ()
	{
		enabled = false;
		CustomExtension.DestroyDelay(this, runtimeEffect, 0.2f);
	}
	
	void OnTriggerStay(Collider other)
	{
		
		if (this.enabled == false) return;
		
		// Contacts are skipped whenever NeedTo_Work is false, even while enabled.
		if (NeedTo_Work == false)
			return;
		
		if (PauseResumeControl.Instance.Paused)
			return;
		
		HB_BattleObject battleObj = other.GetComponent<HB_BattleObject>();
		if (battleObj != null && battleObj.CrashedBefore == false)
		{
			switch (battleObj.BattleObjectType)
			{
			// Projectiles are listed but left unchanged.
			case HB_BattleObjectType.Projectile: // BadItem
				break;
			
			// Only objects not yet marked CrashedBefore reach this conversion.
			case HB_BattleObjectType.Obstacle:
				battleObj.ConvertToCoin();
				break;
				
			case HB_BattleObjectType.MiniCat: // other catch
				battleObj.ConvertToCoin();
				break;
			}
		}
	}
}
