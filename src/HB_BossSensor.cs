/*
 * Turns trigger contacts on the boss into HB_BossCenter reports. Each collider is checked
 * independently for an auto bullet, a checkpoint and a big-bullet trigger, so a collider carrying
 * more than one of these components gets each response.
 */
using UnityEngine;

public class HB_BossSensor : MonoBehaviour 
{
	public HB_BossCenter _BossCenter;
	
	// Monobehaviour Methods
	void Awake()
	{
     
	}
	
	void OnTriggerEnter( Collider other )
	{
		HB_AutoBullet _AutoBullet  = other.GetComponent<HB_AutoBullet>();
		if(_AutoBullet != null) 
		{
		    _AutoBullet.ForceComplete(false);
		    _BossCenter.ReportBeingShot();
		}
		
		HB_CheckPoint _CheckPoint = other.GetComponent<HB_CheckPoint>();
		// CrashedBefore makes each checkpoint act only once, even if the boss enters it again.
		if(_CheckPoint != null && ! _CheckPoint.CrashedBefore)
		{
		    switch(_CheckPoint._CheckPointType)
		    {
		        case HB_CheckPointType.StartEscape:
		            _BossCenter.ReportPassingCheckPoint();
		            break;
		        
		        case HB_CheckPointType.FinalStand:
		            _BossCenter.ReportReachingFinalStand();
		            
		            // After the final stand is reported, the boss center is snapped to the
		            // checkpoint's x while keeping its own y and z.
		            float TargetX =  _CheckPoint.transform.position.x;
		            float CurrentPositionY = _BossCenter.transform.position.y;
		            float CurrentPositionZ = _BossCenter.transform.position.z;
		            _BossCenter.transform.position = new Vector3(TargetX, CurrentPositionY, CurrentPositionZ);
		            break;
		    }
		    
		    _CheckPoint.CrashedBefore = true;
		}
		
		if( other.GetComponent<BigBulletTrigger>() != null )
		{
			_BossCenter.ReportBulletTrigger(other.gameObject);
		}
	}
}
