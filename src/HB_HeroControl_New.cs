/*
 * Drives the hero through running, jumping, double jumping, pit falling and dead, and raises a
 * change or keep event on every unpaused frame for listeners such as the sprite animator. Each
 * Update takes grounding from a downward ray, or from a flag that HandleCollision sets after
 * several consecutive ground contacts. It then checks a leftward wall ray, reads jump input and
 * advances the state machine. Battle-center events registered in Start mark death or force the
 * jumping state. The landing after death is reported once, from Update or from a collision,
 * whichever finds ground first.
 */
using UnityEngine;


[System.Serializable]
public class HB_HeroControl_New : MonoBehaviour, IPausable
{
    /// <summary>
    /// Raised from Update when a frame ends with the same status it started with.
    /// </summary>
    public event HB_StatusKeepHandler OnKeepingStatus;

    /// <summary>
    /// Raised with the previous and new status from Update and from Jump.
    /// </summary>
    public event HB_StatusChangeHandler OnChangeStatus;
    
    [SerializeField]
    private HB_HeroStatus _HeroStatus;


    /// <summary>
    /// Whether one more jump in the air is allowed: an air jump from jumping clears it, and it is
    /// set again on landing, on a cat stomp and after crazy-time or boss events.
    /// </summary>
    [SerializeField]
    private bool _AllowDoubleJump = true;

    [SerializeField]
    private float _JumpStartTime = -1;
    public float WallRay = 0.01f;

    // sound
    private AudioManager _AudioManager;
    private AudioClip _JumpSound;

    public Transform HeroRoot;
    public HB_HeroCenter _HeroCenter;
    public HB_GapDetection _GapDetection;
    /// <summary>
    /// Becomes true once the landing after death has been reported, so the report happens only
    /// once.
    /// </summary>
    private bool _Reported = false;

    void Awake()
    {
        // Empty handlers keep both events non-null, so Update and Jump can raise them without
        // checking for listeners.
        OnKeepingStatus += delegate(GameObject sender, HB_HeroStatus cur)
        {
        };
        OnChangeStatus += delegate(GameObject sender, HB_HeroStatus prev, HB_HeroStatus next)
        {
        };
    }

    /// <summary>
    /// True when the hero root is above y = -2.5; for example y = -1 gives true and y = -3 gives
    /// false.
    /// </summary>
    private bool shouldBeOnAir()
    {
        float yPosition = HeroRoot.position.y;
        return yPosition > -2.5;
    }

    /// <summary>
    /// Jump and the crazy-time handlers clear this, but Update overwrites it from the ray before
    /// reading it.
    /// </summary>
    [SerializeField]
    bool _CrashingGroundByRay = true;
    public bool CrashingGroundByRay
    {
        get { return _CrashingGroundByRay;  }
    }

    /// <summary>
    /// The last land found by either ray; Update passes it along when it reports the landing after
    /// death.
    /// </summary>
    private HB_Land _LandOnFeet;
    public Transform WallDetectionSource;
    public Transform GroundDetectionSource;
    public Transform GroundDetectionEnd;

    private bool checkIsGrounded_ByRay()
    {
        bool isGrounded = false;
        Vector3 from = GroundDetectionSource.position;
        float deltaY = from.y - GroundDetectionEnd.position.y;
        // If the end is not at least 0.005 below the source, no ray is cast and the hero counts as
        // airborne; for example source y=1.0 and end y=1.002 gives deltaY -0.002.
        if (deltaY < 0.005)
        {
            Debug.Log(deltaY + "  <0.005f");
            return false;
        }
        RaycastHit[] hitList = Physics.RaycastAll(from, Vector3.down, deltaY);
        Debug.DrawLine(from, from + Vector3.down * deltaY, Color.red);

        HB_Land land = null;
        // Every hit is scanned rather than only the first, so land is found even behind other
        // colliders; when several land hits exist, the last one in the array becomes _LandOnFeet.
        foreach (RaycastHit hit in hitList)
        {
            land = hit.collider.GetComponent<HB_Land>();
            if (land != null)
            {
                _LandOnFeet = land;
                isGrounded = true;
            }
        }
        return isGrounded;
    }

    bool _CrashingWall_ByRay = false;

    /// <summary>
    /// Casts WallRay units to the left from WallDetectionSource and records any land it hits.
    /// </summary>
    private bool checkCrashingWall_ByRay()
    {
        bool isCrashing = false;
        Vector3 from = WallDetectionSource.position;
        RaycastHit[] hitList = Physics.RaycastAll(from, Vector3.left, WallRay);
        Debug.DrawLine(from, from + Vector3.left * WallRay, Color.red);

        HB_Land land = null;
        foreach (RaycastHit hit in hitList)
        {
            land = hit.collider.gameObject.GetComponent<HB_Land>();
            if (land != null)
            {
                // Only x and z speed are zeroed; keeping y lets a fall or rise go on against the
                // wall.
                rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
                _LandOnFeet = land;
                isCrashing = true;
            }
        }
        return isCrashing;
    }

    bool _Jumping = false;
    /// <summary>
    /// Tracks the arc in two steps: first an upward speed above 5, then a speed at or below -0.05.
    /// For example, speeds 8, 3, 0, -0.2 set the first flag at 8 and the apex flag at -0.2. A jump
    /// that never goes above 5 never sets the apex flag, so ground alone does not end it.
    /// </summary>
    private void UpdateApexStatus()
    {
        if (_Jumping == false)
            return;

        float ySpeed = this.rigidbody.velocity.y;

        if (ySpeed > 5)
            _SpeedEverPositiveAfterJump = true;

        if (_SpeedEverPositiveAfterJump == false)
            return;

        if (ySpeed <= -0.05f)
            _ReachApexAfterJump = true;

    }


    [SerializeField]
    bool _SpeedEverPositiveAfterJump = false;


    [SerializeField]
    bool _ReachApexAfterJump = false;

    /// <summary>
    /// Called on every landing, so the next jump tracks its arc from scratch.
    /// </summary>
    private void ResetApexStatus()
    {
        _Jumping = false;
        _SpeedEverPositiveAfterJump = false;
        _ReachApexAfterJump = false;
    }

    /// <summary>
    /// Starts a jump without input: from running it enters jumping, from any other status double
    /// jumping, and it raises the change event at once. Unlike the input path, it plays no sound
    /// and leaves _AllowDoubleJump as it is.
    /// </summary>
    public void Jump()
    {
        _JumpStartTime = Time.time;
        _CrashingGroundByRay = false;
        _Jumping = true;

        HB_HeroStatus previous = _HeroStatus;
        _HeroStatus = HB_HeroStatus.S2_Jumping;

        if (previous == HB_HeroStatus.S1_Running)
        {
            _HeroStatus = HB_HeroStatus.S2_Jumping;
        }
        else
        {
            _HeroStatus = HB_HeroStatus.S3_DoubleJumping;
        }

        OnChangeStatus(gameObject, previous, _HeroStatus);
    }
    /// <summary>
    /// The grounding this frame's state machine uses: the ray result, or true if the collision flag
    /// was set since the last frame.
    /// </summary>
    public bool _IsGrounded = false;
    [SerializeField]
    private float _PrevTimeOfLeavingGround;
    /// <summary>
    /// HandleCollision sets this once enough consecutive ground contacts are counted; Update reads
    /// it and clears it each frame.
    /// </summary>
    public bool _CrashingGround_ByCollision = false;
    public bool _CrashingGround_ByNormal = false;
    public bool _CrashingWall_ByNormal = false;
    /// <summary>
    /// Needs HB_BattleCenter.Instance and AudioManager.Instance to exist already. The status starts
    /// at running.
    /// </summary>
    void Start()
    {
        _HeroCenter.OnCat += new HB_HeroActionEvent(_OnCat);


        _HeroStatus = HB_HeroStatus.S1_Running;

        HB_BattleCenter.Instance.OnCrazyTimePreparationStart += new BattleEventHandler(_OnTriggerCrazyTimePreperationStart);
        HB_BattleCenter.Instance.OnCrazyTimePreparationComplete += new BattleEventHandler(_OnTriggerCrazyTimePreperationComplete);
        HB_BattleCenter.Instance.OnCrazyTimeTerminationStart += new BattleEventHandler(_OnCrazyTimeTerminationStart);
        HB_BattleCenter.Instance.OnCrazyTimeTerminationComplete += new BattleEventHandler(_OnCrazyTimeTerminationComplete);
        HB_BattleCenter.Instance.OnBossTransitionComplete += new BattleEventHandler(_OnBossTransitionComplete);
        HB_BattleCenter.Instance.OnFallToPit += new BattleEventHandler(_OnFallToPit);
        HB_BattleCenter.Instance.OnHeroDie += new BattleEventHandler(_OnHeroDie);
        HB_BattleCenter.Instance.OnTutorialPointResume += new BattleEventHandler(_OnTutorialPointResume);

        _AudioManager = AudioManager.Instance;
        _JumpSound = _AudioManager.HeroJump_SoundEffect;

        _Dead = false;
    }

    /// <summary>
    /// With the default of 5, the fifth qualifying enter or stay call sets
    /// _CrashingGround_ByCollision. The count then stays at 5, so each later call sets it again.
    /// </summary>
    public int _CollisionGroundContinuousCount = 0;
    public int GroundCollisionRequirement = 5;

    /// <summary>
    /// The hero-die and fall-to-pit handlers set this; Update turns it into the dead status.
    /// </summary>
    bool _Dead = false;
    public bool _Pausing = false;
    /// <summary>
    /// Each frame: refresh ground and wall checks, apply death, read input, then advance the status
    /// state machine and raise one status event; on the frame of death the change to dead comes
    /// first and the state machine goes on from the dead state.
    /// </summary>
    void Update()
    {
        // While paused nothing is checked or raised, so listeners get no keep event either.
        if (PauseResumeControl.Instance.Paused == true)
            return;

        // cur is the status at frame start; comparing it with the final status decides which event
        // is raised.
        HB_HeroStatus cur = this._HeroStatus;
        _CrashingGroundByRay = checkIsGrounded_ByRay();
        _IsGrounded = _CrashingGroundByRay;
        // The collision flag counts for this frame only and is cleared here, so ground contact
        // must keep being reported to keep the hero grounded without the ray.
        if (_CrashingGround_ByCollision)
        {
            _IsGrounded = true;
            _CrashingGround_ByCollision = false;
        }

        _CrashingWall_ByRay = checkCrashingWall_ByRay();

        if (_Dead == true)
        {
            _HeroStatus = HB_HeroStatus.S5_Dead;
            if (cur != _HeroStatus)
                OnChangeStatus(gameObject, cur, _HeroStatus);
            cur = _HeroStatus;

            // The child HB_HeroSensor is disabled again on every frame while dead.
            HB_HeroSensor sensor = GetComponentInChildren<HB_HeroSensor>();
            sensor.enabled = false;

        }

        bool jumpDown = false;
        // Input is read only when a jump could follow: while running, or whenever a double jump is
        // still allowed.
        if (cur == HB_HeroStatus.S1_Running || _AllowDoubleJump == true)
            jumpDown = ControlInputManager.Instance.CheckJumpInputWithoutHittingPauseButton();

        switch (cur)
        {
            case HB_HeroStatus.S0_Idle: break;

            case HB_HeroStatus.S1_Running:
                if (jumpDown == true)
                {
                    // A jump from running only sets flags and plays the sound; the change event is
                    // raised after the switch.
                    _JumpStartTime = Time.time;
                    _IsGrounded = false;
                    _Jumping = true;

                    _AudioManager.PlaySoundEffect(_JumpSound);
                    _HeroStatus = HB_HeroStatus.S2_Jumping;
                }
                else if (_IsGrounded == false)
                {
                    // Leaving the ground without jumping becomes pit falling only once downward
                    // speed passes 0.5; a y speed of -0.3 keeps running, while -0.8 switches.
                    if (this.rigidbody.velocity.y < -0.5f)
                    {
                        _HeroStatus = HB_HeroStatus.S4_PitFalling;
                    }
                }
                break;

            case HB_HeroStatus.S2_Jumping:
                UpdateApexStatus();
                _CrashingWall_ByNormal = false;

                // Landing needs both ground and the apex flag, so ground seen while still rising
                // just after takeoff does not end the jump.
                if (_IsGrounded == true && _ReachApexAfterJump == true)
                {
                    _AllowDoubleJump = true ;
                    ResetApexStatus();
                    _HeroStatus = HB_HeroStatus.S1_Running;
                }
                else if (jumpDown == true && _AllowDoubleJump == true)
                {
                    _IsGrounded = false;

                    // Spends the double jump; landing restores it.
                    _AllowDoubleJump = false;
                    _AudioManager.PlaySoundEffect(_JumpSound);
                    _HeroStatus = HB_HeroStatus.S3_DoubleJumping;
                }
                break;

            // If _AllowDoubleJump is still true here (the pit-fall jump and Jump leave it set),
            // each further press plays the sound but keeps this status, so a keep event is raised
            // instead of a change.
            case HB_HeroStatus.S3_DoubleJumping:
                UpdateApexStatus();
                if (_IsGrounded == true && _ReachApexAfterJump == true)
                {
                    _AllowDoubleJump = true;
                    ResetApexStatus();
                    _HeroStatus = HB_HeroStatus.S1_Running;
                }
                else if (jumpDown == true && _AllowDoubleJump == true)
                {
                    _IsGrounded = false;

                    _AudioManager.PlaySoundEffect(_JumpSound);
                    _HeroStatus = HB_HeroStatus.S3_DoubleJumping;
                }
                break;

            case HB_HeroStatus.S4_PitFalling:
                if (_IsGrounded == true)
                {
                    _AllowDoubleJump = true;
                    ResetApexStatus();
                    _HeroStatus = HB_HeroStatus.S1_Running;
                }
                else if (jumpDown == true && _AllowDoubleJump == true)
                {
                    _IsGrounded = false;
                    // A jump from a fall counts as a double jump and sets _Jumping so its arc is
                    // tracked; landing from the fall itself needs only ground.
                    _Jumping = true;
                    _AudioManager.PlaySoundEffect(_JumpSound);
                    _HeroStatus = HB_HeroStatus.S3_DoubleJumping;
                }
                break;

            case HB_HeroStatus.S5_Dead:
                // The fall after death is reported once, on the first frame the ray finds ground
                // unless a ground contact reported it first; _Reported blocks repeats.
                if (_CrashingGroundByRay == true && _Reported == false)
                {
                    _Reported = true;
                    HB_BattleCenter.Instance.ReportCompleteFallToGroundAfterDeath(this.transform.position.x, _LandOnFeet);
                    // The body is stopped where it landed, unless it is kinematic.
                    if (this.rigidbody != null && this.rigidbody.isKinematic == false)
                        this.rigidbody.velocity = Vector3.zero;

                }
                break;

        }


        // Listeners, e.g. the animator, get either a change or a keep event here; a change to
        // dead was already raised above.
        if (cur != _HeroStatus)
            OnChangeStatus(gameObject, cur, _HeroStatus);
        else
            OnKeepingStatus(gameObject, _HeroStatus);

    }

    /// <summary>
    /// Enter and stay both go through HandleCollision, so each physics step of resting contact adds
    /// to the ground counter.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        HandleCollision(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        HandleCollision(collision);
    }

    private void HandleCollision(Collision collision)
    {
        HB_Land land = collision.collider.GetComponent<HB_Land>();
        if (land != null)
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                float xNormal = contact.normal.x;
                float yNormal = contact.normal.y;
                // Both flags are reset for each contact, so the last contact point decides them;
                // normals (0,1,0) then (1,0,0) leave _CrashingGround_ByNormal false.
                _CrashingWall_ByNormal = false;
                _CrashingGround_ByNormal = false;

                if (xNormal > 0.5f && yNormal < 0.5f && yNormal > -0.5f)
                {
                }

                // A normal that points mostly up, such as (0.2, 0.9, 0), marks ground.
                if (xNormal < 0.5f && yNormal > 0.5f)
                {
                    _CrashingGround_ByNormal = true;
                }
            }

            // Contacts made while IsOnGapRegion is true add nothing to the ground counter.
            if (_GapDetection.IsOnGapRegion() == false)
            {
                if (land.LandType == HB_LandType.Ground)
                {
                    _CrashingWall_ByNormal = false;
                    _CollisionGroundContinuousCount++;
                    // With a requirement of 5, calls 1 to 4 only count, the fifth sets the flag,
                    // and the count is held at 5.
                    if (_CollisionGroundContinuousCount >= this.GroundCollisionRequirement)
                    {
                        _CollisionGroundContinuousCount = GroundCollisionRequirement;
                        _CrashingGround_ByCollision = true;
                    }
                }
            }
            // Sky land goes to the hero center on every contact call, whether or not CrashedBefore
            // was already set.
            if (land.LandType == HB_LandType.Sky)
            {
                _HeroCenter.CrashWithLand(land);
                land.CrashedBefore = true;

            }

            // The fall after death is reported once, here or from Update, whichever comes first.
            if(_HeroStatus == HB_HeroStatus.S5_Dead && _Reported == false)
            {
                _Reported = true;
                HB_BattleCenter.Instance.ReportCompleteFallToGroundAfterDeath(this.transform.position.x, land);
                if (this.rigidbody != null && this.rigidbody.isKinematic == false)
                    this.rigidbody.velocity = Vector3.zero;
                return;
            }
        }
    }

    /// <summary>
    /// Restarts jumping with a fresh double jump and leaves the apex flags as they are. When this
    /// runs outside Update, the next Update starts from jumping, so no change event is raised for
    /// the switch.
    /// </summary>
    private void _OnCat(GameObject sender, HeroEventArg arg)
    {
        _AllowDoubleJump = true;
        _Jumping = true;
        _HeroStatus = HB_HeroStatus.S2_Jumping;
    }

    /// <summary>
    /// Both death handlers only set _Dead; the status changes in the next Update.
    /// </summary>
    private void _OnHeroDie()
    {
        _Dead = true;
    }

    private void _OnFallToPit()
    {
        _Dead = true;
    }

    private void _OnTriggerCrazyTimePreperationStart()
    {


    }

    /// <summary>
    /// Puts the hero in jumping with the apex already counted as reached, so the first frame with
    /// ground lands it. The same steps follow crazy-time termination and boss transitions. No
    /// change event comes from this switch, because Update reads jumping as its starting status.
    /// </summary>
    private void _OnTriggerCrazyTimePreperationComplete()
    {
        HB_HeroStatus cur = this._HeroStatus;
        _HeroStatus = HB_HeroStatus.S2_Jumping; ;
        _ReachApexAfterJump = true;
        _CrashingGroundByRay = false;
        _AllowDoubleJump = true;

    }

    private void _OnCrazyTimeTerminationStart()
    {

    }
    private void _OnCrazyTimeTerminationComplete()
    {
        HB_HeroStatus cur = this._HeroStatus;
        _HeroStatus = HB_HeroStatus.S2_Jumping; 
        _ReachApexAfterJump = true;
        _CrashingGroundByRay = false;
        _AllowDoubleJump = true;
    }

    private void _OnBossTransitionComplete()
    {
        HB_HeroStatus cur = this._HeroStatus;
        _HeroStatus = HB_HeroStatus.S2_Jumping; 
        _ReachApexAfterJump = true;
        _CrashingGroundByRay = false;
        _AllowDoubleJump = true;
    }

    /// <summary>
    /// A resumed tutorial that needs a jump goes through Jump, which raises the change event
    /// itself.
    /// </summary>
    private void _OnTutorialPointResume()
    {
        bool needJump = HB_TutorialCenter.Instance.NeedJump;
        if (needJump)
            this.Jump();
    }

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += new PauseEventHandler(OnPause);
        PauseResumeControl.Instance.OnResume += new ResumeEventHandler(OnResume);
    }

    public void OnPause()
    {
        _Pausing = true;
    }
    public void OnResume(PauseResumeArgs args)
    {
        _Pausing = false;

        float elapsedTime = args.ElapseTime;
    }

}
