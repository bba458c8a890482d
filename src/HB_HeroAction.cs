using UnityEngine;

/// <summary>
/// Hero movement, with the speed factor that in-game items change.
/// </summary>
public class HB_HeroAction : MonoBehaviour, IPausable
{
    public HB_HeroCenter _HeroCenter;
    public HB_HeroSensor _HeroSensor;
    public HB_HeroControl_New _HeroControl;
    public Transform HeroRoot;
    public Transform HeroBody;

    public float _InGameItemSpeedFactor = 1;
    /// <summary>
    /// Upward speeds given by a jump, a double jump and a bounce on a cat; the control sees a jump
    /// only above 5.
    /// </summary>
    public float JumpSpeed = 7;
    public float DoubleJumpSpeed = 7;

    private bool _Frozen;
    private bool _WasKinematic;
    private Vector3 _FrozenVelocity;

    void Awake()
    {
        RegPausableEvent();
    }

    void Start()
    {
        _HeroControl.OnChangeStatus += new HB_StatusChangeHandler(_OnChangeStatus);
        _HeroCenter.OnCat += new HB_HeroActionEvent(_OnCat);
    }

    /// <summary>
    /// Runs toward -x, since the play area runs with X reversed; a dead hero only falls.
    /// </summary>
    void FixedUpdate()
    {
        if (PauseResumeControl.Instance.Paused)
            return;

        HB_LevelParameter param = HB_LevelParameterCenter.Instance.AppliedParamter;
        float speed = param.RunningBaseSpeed * _InGameItemSpeedFactor;
        if (HB_BattleCenter.Instance.FightingBoss)
            speed += param.BossChasingAdditionalSpeed;
        if (_HeroCenter.Dead)
            speed = 0;

        Rigidbody body = HeroRoot.rigidbody;
        body.velocity = new Vector3(-speed, body.velocity.y, 0);
    }

    private void Launch(float upwardSpeed)
    {
        if (_HeroCenter.Dead)
            return;
        Rigidbody body = HeroRoot.rigidbody;
        body.velocity = new Vector3(body.velocity.x, upwardSpeed, 0);
    }

    private void _OnChangeStatus(GameObject sender, HB_HeroStatus prev, HB_HeroStatus next)
    {
        if (next == HB_HeroStatus.S2_Jumping)
            Launch(JumpSpeed);
        else if (next == HB_HeroStatus.S3_DoubleJumping)
            Launch(DoubleJumpSpeed);
    }

    private void _OnCat(GameObject sender, HeroEventArg arg)
    {
        Launch(JumpSpeed);
    }

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    /// <summary>
    /// The body is held still while paused and gets its motion back on resume.
    /// </summary>
    public void OnPause()
    {
        if (_Frozen)
            return;
        Rigidbody body = HeroRoot.rigidbody;
        _Frozen = true;
        _WasKinematic = body.isKinematic;
        _FrozenVelocity = body.velocity;
        body.isKinematic = true;
    }

    public void OnResume(PauseResumeArgs args)
    {
        if (!_Frozen)
            return;
        Rigidbody body = HeroRoot.rigidbody;
        _Frozen = false;
        body.isKinematic = _WasKinematic;
        if (!_WasKinematic)
            body.velocity = _FrozenVelocity;
    }
}
