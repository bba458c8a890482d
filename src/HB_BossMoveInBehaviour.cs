/*
 * As a Special_Behaviour, slides the boss horizontally from InitPos to TargetPos over
 * TimeToComplete seconds while keeping its current y and z.
 */
using UnityEngine;

public class HB_BossMoveInBehaviour : Special_Behaviour
{
	public Transform InitPos;			//start position
	public Transform TargetPos;		//Destination
	
	[SerializeField] 
	public float Speed = 10f ;
	
	// time from InitPos to TargetPos
	public float TimeToComplete = 3f;
	
	public void Start_Special( CallbackHandler callback, Transform initPos,  Transform targetPos, float speed  )
	{
	    transform.position = InitPos.position;
	}
	
	protected override void ReadArg(ActionArg bArg) { }
	
	protected override bool CheckComplete()  
	{
	    bool OnTarget = Mathf.Abs(TargetPos.position.x - transform.position.x) <= .15f;
	    bool OverTime = (_StartTime + TimeToComplete) < Time.time;
	    // Completion is decided by elapsed time. ResetOnComplete then snaps the boss to TargetPos,
	    // so any overshoot from progress going past 1 does not remain.
	    return OverTime;
	}
	
	protected override void Perform_Special() 
	{
	    float DeltaTime = Time.time - _StartTime;
	    // Movement is linear in time: with x going from 0 to 30 over 3 s, the boss is at x = 15
	    // when 1.5 s have passed since _StartTime.
	    float progress = DeltaTime / TimeToComplete;
	    
	    float x_TargetPos = TargetPos.position.x;
	    float x_InitPos = InitPos.position.x;
	    float DeltaX = (x_TargetPos - x_InitPos) * progress;
	    float x = x_InitPos + DeltaX;
	    
	    Vector3 pos = new Vector3(x, transform.position.y, transform.position.z);
	    
	    transform.position = pos;
	}
	
	protected override void ResetOnComplete() 
	{
	    transform.position = TargetPos.position;
	}
}
