/*
 * Moves a boss projectile through four phases in Update. First it turns toward the heading set by
 * init, then flies along that heading until it crosses the target's height, then turns to face +x,
 * and finally flies right until lifeTime runs out. init must run before the first Update, because
 * it sets startTime, targetY and the heading. The state field starts at ROTATE, the first enum
 * value. Update tests each state with a separate if, so a state change takes effect in the same
 * frame. OnResume adds the paused span to startTime, so paused time counts toward neither the
 * first-rotation window nor the lifetime.
 */
using System;
using UnityEngine;

public class BigBullet : MonoBehaviour
{

	public const float timeForFirstRotation = 0.5f;
	public float speed = 15;
	public float angularSpeed = 6;
	public float rotationThreshold = 0.15f;
	public float lifeTime = 5f;

	[SerializeField]
	private States state;
	private float targetY;
	private Vector3 myDirection;
	
	private float startTime;
	
	public void init(GameObject target)
	{
		this.targetY = target.transform.position.y;
		this.startTime = Time.time;
		
		// The heading is the vertical gap to the target plus a small x term. With the defaults,
		// cos(0.15 × 15) = cos(2.25 rad) ≈ -0.63, so the x part is about -0.063 before
		// normalising.
		this.myDirection = Vector3.Normalize(new Vector3(0, this.targetY - this.transform.position.y, 0) +
		                                     Vector3.right * 0.1f * Mathf.Cos(this.rotationThreshold * this.speed));
	}
	
	void rotate(Quaternion q)
	{
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, q , this.angularSpeed * Time.deltaTime);
		// Only the z euler angle is kept, so a LookRotation target cannot tilt the bullet out of
		// the 2D plane.
		this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z);
	}
	void charge(Vector3 direction)
	{
		this.transform.Translate(direction * this.speed * Time.deltaTime, Space.World);
	}

	void Update()
	{
		if(PauseResumeControl.Instance.Paused)
			return;
		if(Time.time >= this.startTime + lifeTime)
		{
			Destroy(this.gameObject);
			return ;
		}
		
		if(this.state == BigBullet.States.ROTATE)
		{
			Quaternion q = Quaternion.LookRotation(this.myDirection);
			rotate(q);
			if(Time.time >= startTime + timeForFirstRotation)
			{
				this.state = BigBullet.States.CHASE;
			}
		}
		if(this.state == States.CHASE)
		{
			charge(myDirection);
			// CHASE ends once the bullet reaches or passes targetY in the direction it was moving;
			// after that the heading becomes +x.
			if(myDirection.y >= 0 && this.transform.position.y - this.targetY >= 0 ||
			   myDirection.y < 0 && this.transform.position.y - this.targetY < 0)
			{
				this.state = States.LOCK;
				this.myDirection = Vector3.right;
			}
		}
		if(state == States.LOCK)
		{
			Quaternion q = Quaternion.LookRotation(Vector3.right);
			rotate(q);
			// Euler z is reported in 0–360, so an angle near zero can read just under 360; both
			// ends are tested against rotationThreshold.
			if( Mathf.Abs(this.transform.eulerAngles.z) < this.rotationThreshold ||
				Mathf.Abs(this.transform.eulerAngles.z - 360) < this.rotationThreshold)
			{
				state = States.CHARGE;
			}
		}
		if(state == States.CHARGE)
		{
			charge(Vector3.right);
		}
	}
	
	private enum States:int {ROTATE, CHASE,LOCK, CHARGE};
	
	public void RegPausableEvent()
	{
			PauseResumeControl.Instance.OnPause += OnPause;
			PauseResumeControl.Instance.OnResume += OnResume;
	}
	
	void OnDestroy()
	{
		PauseResumeControl.RemoveHandlers(OnPause, OnResume);
	}
	
	public void OnPause()
	{
		
	}
	public void OnResume(PauseResumeArgs args)
	{
		this.startTime += args.ElapseTime;
	}
}
