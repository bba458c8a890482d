/*
 * Steers a spawned bullet toward a target transform and reports the mini cat it hits.
 * Start_Special stores the hit callback and target, enables the component and hands off to the
 * base three-argument Start_Special. Perform_Special then turns the sprite to face the target and
 * moves the bullet's grandparent object along the offset. CheckComplete turns true after a hit or
 * once lifeTime seconds pass since _StartTime. ResetOnComplete then hides the renderer and
 * destroys the root object.
 */
using UnityEngine;
public class HB_AutoBullet : Special_Behaviour
{
	[SerializeField]private Transform _CurrentTarget;
	bool _CrashedToTarget = false;
	public float TurnSpeed = 0.5f;
	public float Speed = 10;
	public float lifeTime = 5.0f;
	
	CallbackHandler HitCatCallback = null;
	
	
	public void Start_Special(CallbackHandler callback, Transform currentTarget)
	{
		enabled = true;
		HitCatCallback = callback;
		_CurrentTarget = currentTarget;
		Start_Special(null, null, null);
	}
	
	protected override void ReadArg (ActionArg bArg)
	{
		
	}
	
	protected override bool CheckComplete()
	{
		bool checkTimeOut = Time.time >= _StartTime + lifeTime;
		return _CrashedToTarget || checkTimeOut;
	}
	
	protected override void Perform_Special ()
	{
		if (PauseResumeControl.Instance.Paused)
			return;
		
		if (_CurrentTarget != null)
		{
			Vector3 direction = _CurrentTarget.position - transform.position;
			
			// Within 0.001 units the bullet neither turns nor moves, so it waits here until the
			// lifetime runs out or a trigger hit lands.
			if (direction.magnitude <= 0.001f) // if it is too close
				return;
			
			// The direction's angle in the 2D plane, so the sprite turns about z to face the target.
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0, 0, angle);
			// The offset is not normalized, so the step grows with distance: with a 4-unit offset,
			// Speed 10 and deltaTime 0.02, the object moves 0.8 units.
			transform.parent.parent.Translate( direction * Speed * Time.deltaTime );
		}
		// My target is dead
		else
		{
			// A null target means the bullet's grandparent is deactivated and destroyed at once.
			transform.parent.parent.gameObject.SetActive(false);
			Destroy(transform.parent.parent.gameObject);
		}
	}
	
	protected override void ResetOnComplete ()
	{
		renderer.enabled = false;
		Destroy(transform.root.gameObject);
	}
	
	void OnTriggerEnter(Collider other)
	{ 
		if (this.enabled == false) return;
		
		HB_MiniCat cat = other.GetComponent<HB_MiniCat>();
		if (cat != null && cat.CrashedBefore == false) 
		{
			// If the upper part is hit, it is marked and the callback gets AnotherPart, which is
			// also marked, so neither part counts twice.
			if (cat.Up) 
			{
				cat.CrashedBefore = true;
				cat = cat.AnotherPart;
			} 
			
			if (HitCatCallback != null)
				HitCatCallback(cat.gameObject, null);
			cat.CrashedBefore = true;
			
			_CrashedToTarget = true;
			renderer.enabled = false;
		}
	} 
}
