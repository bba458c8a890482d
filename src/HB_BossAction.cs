/*
 * Moves the boss away once it passes the escape checkpoint. The checkpoint event detaches BossRoot
 * from its parent. After that, each unpaused frame of Update shifts it left by RealSpeed ×
 * deltaTime, until the final stand is reached or the game ends. Start must run before either event
 * is raised, because that is where this component subscribes to HB_BossCenter and HB_BattleCenter.
 */
using UnityEngine;

public class HB_BossAction : MonoBehaviour 
{
	
	public Transform BossRoot;
	public HB_BossCenter _BossCenter;
	
	public float _EscapeSpeed = 40;
	
	/// <summary>
	/// The base speed is scaled by the battle-wide factor; at 40 with a factor of 1.5, the boss
	/// covers 60 units per second.
	/// </summary>
	public float RealSpeed { get { return this._EscapeSpeed * HB_BattleCenter.Instance.BattleEventSpeedFactor; } }
	
	public bool _CheckPointPassed;
	public bool _ReachFinal;
	bool _GameOver;
	
	// Monobehaviour Methods
	//================================
	
	private void _OnGameOver()
	{
		this._GameOver = true;
	}
	
	void _OnReachFinalStand (GameObject sender, BossEventArg arg)
	{
		this._ReachFinal = true;
	}
	
	void _OnPassCheckPoint (GameObject sender, BossEventArg arg)
	{
		this._CheckPointPassed = true;
		// After unparenting, the former parent's movement no longer moves the boss, so its motion
		// comes from Update alone.
		BossRoot.parent = null;
	}
	
	void Update () 
	{
	    if(!_CheckPointPassed || _ReachFinal) { return; }
		
	    if(PauseResumeControl.Instance.Paused || _GameOver) { return; }	
			float step = RealSpeed * Time.deltaTime; // calculate distance to move
			Vector3 stepVector = Vector3.left * step;
			// Translate without a Space argument moves along the root's local axes, so "left"
			// depends on the root's rotation.
			BossRoot.transform.Translate( stepVector  );
	}
	
	void Start()
	{
		RegPausableEvent();
		
		HB_BattleCenter.Instance.OnGameOver += this._OnGameOver;
		// The center found on this GameObject replaces any reference that HB_BossRoot linked in.
		_BossCenter = GetComponent<HB_BossCenter>();
		_BossCenter.OnPassCheckPoint += this._OnPassCheckPoint;
		_BossCenter.OnReachFinalStand += this._OnReachFinalStand;
		
	}
	//================================
	
	// Pausable Methods
	//================================	
	public void RegPausableEvent()
	{
			PauseResumeControl.Instance.OnPause += OnPause;
			PauseResumeControl.Instance.OnResume += OnResume;
	}
	
	public void OnPause()
	{
		
	}
	public void OnResume(PauseResumeArgs args)
	{
		float elapse = args.ElapseTime;
	}
	//================================
	
}// class HB_BossAction : MonoBehaviour 
