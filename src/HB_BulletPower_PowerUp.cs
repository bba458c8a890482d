/*
 * Fires homing bullets at a locked target while the power-up lasts. Trigger contacts choose the
 * target: a mini cat locks on its grandparent, and a boss locks on its own transform and is
 * remembered in BossTarget until its collider exits. Perform_Special spawns a CornBullet every
 * reloadTime seconds and starts its HB_AutoBullet with OnHitTarget. That callback clears
 * currentTarget so a new lock can form, then forwards the hit. The power-up ends once Duration
 * seconds pass since _StartTime, and nothing fires while paused or while _HeroCenter.BossDefected
 * is set.
 */
using UnityEngine;

public class HB_BulletPower_PowerUp : HB_HeroAbility
{
	public GameObject CornBullet = null;
	
	
	public GameObject RunTime_Bullet;
	
	
	[SerializeField]private Transform currentTarget;
	
	public float reloadTime = 0.5f;
	/// <summary>
	/// Starting at float.MinValue makes the first reload check pass, so the first shot fires as
	/// soon as a target is locked.
	/// </summary>
	float _PreviousShootTime = float.MinValue;
	
	CallbackHandler HitTargetCallback = null;
	
	Transform BossTarget = null;
	
	/// <summary>
	/// Clearing the target here is what lets OnTriggerStay lock a new one after each hit.
	/// </summary>
	void OnHitTarget(GameObject target, CallbackArg arg)
	{
		currentTarget = null;
		if (HitTargetCallback != null)
			HitTargetCallback(target, null);
	}
	
	protected override void Initialize ()
	{
		base.Initialize ();
		enabled = false;
	}
	
	public void Start_Special(CallbackHandler callback, float duration)
	{
		enabled = true;
		HitTargetCallback = callback;
		Duration = duration;
		
		// The effect is created once, parented to the chest, and reused on later starts until
		// ResetOnComplete schedules its removal.
		if (runtimeEffect == null)
		{
			Transform arm = HeroRoot.GetComponent<HB_HeroRoot>().getChestLocation();
			runtimeEffect = Instantiate(Effect,arm.position, Quaternion.identity) as GameObject;
			runtimeEffect.transform.parent = arm;
		}
		Start_Special(null, null, null);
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
		if (PauseResumeControl.Instance.Paused)
			return;
		
		// If I cannot fire
		if (_HeroCenter.BossDefected)
			return;
		
		// If I catch someone, I fire
		if (currentTarget != null)
		{
			Debug.DrawLine(HeroBody.position, currentTarget.position, Color.blue);
			if (Time.time >= _PreviousShootTime + reloadTime)
			{
				_PreviousShootTime = Time.time;
				RunTime_Bullet = Instantiate(CornBullet , HeroBody.position, Quaternion.identity ) as GameObject;
				// The bullet prefab is expected to hold its HB_AutoBullet under its first child.
				HB_AutoBullet autoBullet = RunTime_Bullet.transform.GetChild(0).GetComponentInChildren<HB_AutoBullet>();
				autoBullet.Start_Special(OnHitTarget, currentTarget);
			}
		}
	}
	
	protected override void ResetOnComplete ()
	{
		currentTarget = null;
		CustomExtension.DestroyDelay(this, runtimeEffect, 0.02f);
		enabled = false;
	}
	
	void OnTriggerStay(Collider other)
	{				
		if (this.enabled == false) return;
		
		if (_HeroCenter.Dead) return;
		HB_BattleObject battleObj = other.GetComponent<HB_BattleObject>();
		if (currentTarget == null)
		{
			
			float diffX = 0;
			// If I have target to lock
			if (battleObj != null && battleObj.CrashedBefore == false)
			{
			 	// Positive when the object is behind the hero on x, negative when it is ahead.
			 	diffX = HeroRoot.position.x - battleObj.transform.position.x;
				switch (battleObj.BattleObjectType)
				{
				// 'Cause I Lock on their parents
				case HB_BattleObjectType.MiniCat:
					HB_MiniCat cat = battleObj as HB_MiniCat;
					if (cat.Up)
						cat = cat.AnotherPart;
					// Lock on Catch
					currentTarget = cat.transform.parent.parent;
					break;
				case HB_BattleObjectType.Boss:
					HB_Boss boss = battleObj as HB_Boss;
					BossTarget = boss.transform;
					currentTarget = boss.transform;
					break;
				}
				// With LeftBoundX -5 and RightBoundX 5 the threshold is -10, so only objects more
				// than 10 units ahead stay locked.
				bool withinLockRange = diffX < HB_GameConfig.Instance.LeftBoundX - HB_GameConfig.Instance.RightBoundX;
				if (withinLockRange == false)
				{
					// Remove current target if I cannot lock him.
					currentTarget = null;
				}
			}
			
			// Only when boss is around area
			if (BossTarget != null)
			{
				// A remembered boss overrides any lock made above whenever no target is held, even
				// after the range check cleared it.
				currentTarget = BossTarget;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (this.enabled == false) return;
		
		if (_HeroCenter.Dead) return;
		
		HB_BattleObject battleObj = other.GetComponent<HB_BattleObject>();
		// Only the boss's own collider leaving forgets it; other exits leave BossTarget set.
		if (BossTarget != null && battleObj != null && BossTarget == battleObj.transform)
		{
			BossTarget = null;
		}
	}
	
	
	public override void OnResume(PauseResumeArgs args)
	{
		base.OnResume (args);
		// PreviousShootTime
		float elapse = args.ElapseTime;
		// Adding ElapseTime moves the last shot forward: a shot at 10.0 with 3.0 elapsed becomes
		// 13.0, so the next shot waits until 13.5.
		_PreviousShootTime += elapse;
		
	}
}
