/*
 * Picks the hero's sprite frame from HB_HeroControl_New status events rather than from its own
 * Update. A change event resets per-status timers and flags, and each keep event shows the frame
 * for the current status. Running loops row 1, while the double jump and death each play frames 1
 * to 3 once and then hold a fixed frame. Pause time is added to those start times on resume.
 */
using UnityEngine;

public class HB_HeroUVAnimator : TextureAnimator
{
    public Transform HeroBody;
    public HB_HeroControl_New _HeroControl_New;
    public HB_HeroCenter _HeroCenter ;
    private bool _CompleteDoubleJumpAnim = false;
    private bool _CompleteDieAnim = false;
    private bool _DieAnimFlag = false;
    private bool _DoubleJumpAnimFlag = false;

    public float DamageDuration = 1;
    public float DoubleJumpFrameRate = 10;
    public float DieFrameRate = 10;
    private float _DoubleJumpStartTime = -1;
    private float _DeadStartTime = -1;


    /// <summary>
    /// Subscribes in Awake, so _HeroControl_New and HeroBody must already be assigned, as
    /// LinkUpAllRef does. _HeroCenter is then replaced by the HB_HeroCenter found on HeroBody.
    /// </summary>
    void Awake()
    {
        RegPausableEvent();
        _HeroControl_New.OnKeepingStatus += new HB_StatusKeepHandler(KeepingStatus);
        _HeroControl_New.OnChangeStatus += new HB_StatusChangeHandler(ChangeStatus);

        _HeroCenter = HeroBody.GetComponent<HB_HeroCenter>();
        
        SetSprite();
    }

    /// <summary>
    /// When crazy-time preparation completes, a dead hero's sprite is hidden.
    /// </summary>
    private void _OnTriggerCrazyTimePreperationComplete()
    {
        if (_HeroCenter.Dead == true)
            this.renderer.enabled = false;
    }

    void Start()
    {
        HB_BattleCenter.Instance.OnCrazyTimePreparationComplete += new BattleEventHandler(_OnTriggerCrazyTimePreperationComplete);

    }

	/// <summary>
	/// Frames come only from the status events, so this override leaves the base Update with
	/// nothing to run.
	/// </summary>
	protected override void Update () 
    {
	}

    private void KeepingStatus(GameObject sender, HB_HeroStatus status)
    {
        if (PauseResumeControl.Instance.Paused == true)
            return;

        switch(status)
        {
            case HB_HeroStatus.S0_Idle:
                break;
            case HB_HeroStatus.S1_Running:
                AnimateRow(1, timeShift);
                break;
            case HB_HeroStatus.S2_Jumping:
                // Plain jumping shows one fixed frame. _CompleteDoubleJumpAnim is reset on each
                // change to jumping.
                if (_CompleteDoubleJumpAnim != true)
                    ChangeSprite(1, 0,xCount,yCount);
                
                break;

            case HB_HeroStatus.S3_DoubleJumping:
                if (_CompleteDoubleJumpAnim != true)
                    AnimateForJumping(_DoubleJumpStartTime, DoubleJumpFrameRate);
                else
                    ChangeSprite(0, 1, 4, 3);
                break;
            case HB_HeroStatus.S4_PitFalling:
                break;
            case HB_HeroStatus.S5_Dead:
                if (_CompleteDieAnim != true)
                    AnimateForDie(_DeadStartTime, DieFrameRate);
                else
                    ChangeSprite(3, 2, 4, 3);
                break;
        }
    }

    private void ChangeStatus(GameObject sender, HB_HeroStatus prev, HB_HeroStatus next)
    {
        // Every change first shows a running frame, using the previous running offset, before the
        // new status's timers are set.
        AnimateRow(1, timeShift);
        switch (next)
        {
            case HB_HeroStatus.S0_Idle:

                break;
            case HB_HeroStatus.S1_Running:
                // timeShift marks when running began, and AnimateRow receives it as its offset.
                timeShift = Time.time;
                break;
            case HB_HeroStatus.S2_Jumping:
                _CompleteDoubleJumpAnim = false;

                break;

            case HB_HeroStatus.S3_DoubleJumping:
                _DoubleJumpAnimFlag = false;
                _CompleteDoubleJumpAnim = false;
                // Start time of the single pass; OnResume shifts it by the length of the pause.
                _DoubleJumpStartTime = Time.time;
                
                break;
            case HB_HeroStatus.S4_PitFalling:
                break;
            case HB_HeroStatus.S5_Dead:
                _DieAnimFlag = false;
                _CompleteDieAnim = false;
                _DeadStartTime = Time.time;
                break;
        }
    }

    /// <summary>
    /// Plays frames 1, 2 and 3 once and then stops: id is elapsed time times fps, wrapped into 1 to
    /// 3. At 10 fps, 0.05 s gives 1, 0.15 s gives 2, and 0.25 s gives 3, which sets the flag. At
    /// 0.3 s id is back at 1, so the pass is marked complete and no frame is drawn.
    /// </summary>
    protected void AnimateForJumping(float timeShift, float fps)
    {
        if (_CompleteDoubleJumpAnim == true)
            return;
        int id = (int)((Time.time - timeShift) * fps);
        id = id % 3 + 1;

        // The flag is needed because id is also 1 at the very start; completion only counts once
        // the pass has reached frame 3.
        if(_DoubleJumpAnimFlag == true && id == 1)
            _CompleteDoubleJumpAnim = true;


        // If frames come slowly enough to skip id 3, the pass runs into another cycle until a call
        // lands on 3.
        if (id == 3 && _DoubleJumpAnimFlag == false)
            _DoubleJumpAnimFlag = true;
        if(_CompleteDoubleJumpAnim != true)
            ChangeSprite(id, 1, xCount, yCount);
    }

    /// <summary>
    /// Same single pass as the jump, on row 2, timed from the change to dead plus any pause time
    /// added on resume.
    /// </summary>
    protected void AnimateForDie(float timeShift, float fps)
    {
        if (_CompleteDieAnim == true)
            return;

        int id = (int)((Time.time - timeShift) * fps);
        id = id % 3 + 1;

        // Completion leaves the last drawn frame showing; later keep events then show the held
        // death frame.
        if (_DieAnimFlag == true && id == 1)
            _CompleteDieAnim = true;
        if (id == 3 && _DieAnimFlag == false)
            _DieAnimFlag = true;
        if(_CompleteDieAnim != true)
            ChangeSprite(id, 2, xCount, yCount);
    }

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += new PauseEventHandler(OnPause);
        PauseResumeControl.Instance.OnResume += new ResumeEventHandler(OnResume);
    }

    public void OnPause()
    {
    }
    public void OnResume(PauseResumeArgs args)
    {
        // Shifting both start times by the pause length keeps the elapsed time equal to the time
        // actually played. For example, a double jump started at 10 s, a 4 s pause and a check at
        // 14.1 s gives 0.1 s, not 4.1.
        float elapsedTime = args.ElapseTime;
        _DoubleJumpStartTime += elapsedTime;
        _DeadStartTime += elapsedTime;
    }
}
