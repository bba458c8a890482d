/*
 * Holds the boss's hit points and turns sensor reports into events. Checkpoint and final-stand
 * reports raise OnPassCheckPoint and OnReachFinalStand. Hits lower HP and update the LifeBar, and
 * the first hit that empties HP raises OnDefected and tells HB_BattleCenter. Handlers receive this
 * GameObject and a null BossEventArg. Bullet triggers spawn a random BulletSet prefab aimed at the
 * hero's chest.
 */
using UnityEngine;


public class BossEventArg
{
}

public class HB_BossCenter : MonoBehaviour 
{
	//================================
	public event HB_BossActionEvent OnReachFinalStand;
	public event HB_BossActionEvent OnPassCheckPoint;
	public event HB_BossActionEvent OnReceiveDamage;
	public event HB_BossActionEvent OnDefected;
	
	public LifeBar _LifeBar;
	
	//================================
	
	[SerializeField]
	private int _CurrentHp = 100;
	public int MaxHp = 30;

	
	bool _Dead;
	public int CurrentHp
	{
		get { return _CurrentHp;}
	}
	public bool Dead
	{
		get { return _Dead;}
	}
	
	bool _Escaped;
	public bool Escaped
	{
		get { return _Escaped; }
	}
	
	public GameObject[] BulletSet;

	
	//================================
	
    private void Awake()
    {
		// HP always starts at MaxHp, so the serialized _CurrentHp value is replaced in Awake.
		this._CurrentHp = this.MaxHp;
    }   
	//================================
	
	public void ReportReachingFinalStand()
	{
		Debug.Log("ReportReachingFinalStand" );
		if(this.OnReachFinalStand != null)
		{
			Debug.Log( "OnReachFinalStand" );
			this.OnReachFinalStand(this.gameObject, null);
		}
	}
	
	public void ReportPassingCheckPoint()
	{
		this._Escaped = true;
		
		Debug.Log("ReportPassingCheckPoint" );
		if(this.OnPassCheckPoint != null)
		{
			Debug.Log("OnPassCheckPoint" );
			this.OnPassCheckPoint(this.gameObject, null);
		}
	}
	
	public void ReportBeingShot()
	{
		this._CurrentHp -- ;
		
		if(this._CurrentHp < 0)
		{
			this._CurrentHp = 0 ;
		}
		
		// This is the life bar fraction; with MaxHp 30 and 15 HP left it is 0.5. The cast to float
		// comes first so the division is not integer division.
		float percentage = (float)_CurrentHp / MaxHp;

		_LifeBar.setBar(percentage);
		
		// _Dead makes the defeat path run once; later hits keep HP at 0 and only refresh the bar.
		if(this._CurrentHp <= 0 && !this._Dead)
		{
			if(this.OnDefected != null)
			{
			    this.OnDefected(this.gameObject, null);
			}
			this._Dead = true;
			HB_BattleCenter.Instance.ReportBossDefected();
		}
	}
	
	public void ReportBulletTrigger (GameObject trigger){
		
		// The int overload of Random.Range excludes the upper bound, so every index it returns is
		// valid, but BulletSet needs at least one entry.
		int randIdx = Random.Range(0,BulletSet.Length);
		
		GameObject bulletPrefab = BulletSet[randIdx];
		
		GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
		
		Transform target = HB_HeroFollower.Instance.HeroLocation;
		HB_HeroRoot heroRoot = target.GetComponent<HB_HeroRoot>();
		bullet.GetComponent<BigBullet>().init(heroRoot.getChestLocation().gameObject) ;
		// init aims the bullet before its pause handlers are registered.
		bullet.GetComponent<BigBullet>().RegPausableEvent();

			
		Destroy(trigger.gameObject);
	}
	//================================
	
}// class HB_BossCenter : MonoBehaviour 
