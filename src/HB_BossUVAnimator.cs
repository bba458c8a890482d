/*
 * Drives the boss's sprite-sheet frames in place of an Animation component. While the boss is
 * alive, TextureAnimator.Update plays the normal animation. After OnDefected, it plays one cycle
 * of a three-frame death loop and reports the end to HB_BattleCenter. _BossCenter must already be
 * assigned when Awake runs, because the handlers are added there.
 */
using UnityEngine;

public class HB_BossUVAnimator : TextureAnimator,IPausable
{
	public HB_BossCenter _BossCenter;
	
	//=========================================
	// Replacing Animation component by codes
	//=========================================
	public float WalkFrameRate = 10f;
	public float IdleFrameRate = 10f;
	private float _WalkStartTime = -1;
	private float _IdleStartTime = -1;
	
	private bool _NeedToPlayDieAnim;
	private bool _CompleteDieAnim;
	
	private float _DeadStartTime  = -1;
	public float DieFrameRate = 10f;
	
	bool _DieAnimFlag = false;
	
	// Monobehaviour methods
	//=========================================
	void Awake()
	{
		RegPausableEvent();
		SetSprite();
		
		this._BossCenter.OnDefected += this._OnDefected;
		this._BossCenter.OnPassCheckPoint += this._OnPassCheckPoint;
	}
	
	protected override void Update()
	{
	    
	    
		if(PauseResumeControl.Instance.Paused) { return; }
		
	    if(!this._BossCenter.Dead)
	    {
		    base.Update();
	    }
		else if(this._NeedToPlayDieAnim == true && this._CompleteDieAnim==false)
		{
			AnimateForDie(this._DeadStartTime, this.DieFrameRate);
		}
	}
	
	public void _OnPassCheckPoint(GameObject sender, BossEventArg arg)
	{
		this.CurrentRow = 0;
	}
	
	public void _OnDefected(GameObject sender, BossEventArg arg)
	{
		// prepare to perform DieAnimation
		this._DieAnimFlag = false;
		// Resetting these fields makes the death sequence start from its first frame at the moment
		// of defeat.
		this._CompleteDieAnim = false;
		this._DeadStartTime = Time.time;
	    this._NeedToPlayDieAnim = true;
	}
	
	//=========================================
	
	
	// Anomation Methods
	//=========================================
	protected void AnimateForDie(float timeShift, float fps)
	{
		// prevent from reporting the completed die animation more than once
		if(this._CompleteDieAnim == true)
		{
		    return;
		}
		
		// Frames cycle 1, 2, 3. At 10 fps the index is 1 for the first 0.1 s, 2 until 0.2 s, 3
		// until 0.3 s, then 1 again.
		int frameIndex = (int)((Time.time - timeShift) * fps);
	    frameIndex = frameIndex%3 + 1;
	    
		// The death animation ends on the first frame 1 seen after frame 3 has been shown, so one
		// full cycle plays. If a slow frame skips 3, the cycle repeats until 3 appears.
		if(this._DieAnimFlag ==  true && frameIndex == 1)
		{
			_CompleteDieAnim = true;
			HB_BattleCenter.Instance.ReportBossDieAnimComplete();
		}
		
		if (frameIndex == 3 && this._DieAnimFlag == false) 
		{
			this._DieAnimFlag = true;
		}
		
		if(_CompleteDieAnim == false)
		{
		    // Once the animation is complete, no further sprite change is made, so the last death
		    // frame drawn stays on screen.
		    this.ChangeSprite(frameIndex, 2, xCount, yCount);
		}
		
	}
	//=========================================
	
	// Pausable methods
	//=========================================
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
	//=========================================
}
