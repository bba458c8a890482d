/*
 * Projectile that starts flying once its parent passes the projectile-start offset from the hero,
 * and scores points when it passes the scoring offset unless it has crashed. On launch it spawns a
 * warning sign, which is destroyed after 1.5 seconds. While _Flying is set, Update moves the
 * grandparent transform each frame. Battle-center events switch _Flying off and on, and those
 * subscriptions are removed in OnDestroy.
 */
using UnityEngine;

public class HB_Projectile : HB_BattleObject
{
    protected float _JustOutScreen;        
    protected float _JustBeforeShowOnScreen;

    bool _Flying;
    /// <summary>
    /// Stays 3 until the launch trigger loads the level's ProjectileSpeed.
    /// </summary>
    float _FlyingSpeed = 3;
    Vector3 _FlyingDirection = Vector3.right;

    void StartProjectileBehaviour(GameObject sender, object arg)
    {
        _FlyingSpeed = HB_LevelParameterCenter.Instance.AppliedParamter.ProjectileSpeed;
        // Setting _Flying here starts the motion, and no separate start call is needed.
        _Flying = true;
        ProduceWarningSign(this.gameObject, null);
    }

    #region MonoBehaviour

    protected override void Start()
    {
        BattleObjectType = HB_BattleObjectType.Projectile;
        _JustOutScreen = HB_HeroFollower.Instance.ScoreCalLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        // The scoring record is added before the launch record, so when both pass in the same
        // frame, scoring runs first.
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_JustOutScreen, CalculatePoint)); 

        _JustBeforeShowOnScreen = HB_HeroFollower.Instance.ProjectileStartingLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_JustBeforeShowOnScreen, StartProjectileBehaviour));

        // Unsubscribed again in OnDestroy.
        HB_BattleCenter.Instance.OnCrazyTimePreparationStart += _OnCrazyTimePreparationStart;
        // Game over and hero death stop the flight, and relife sets it going again.
        HB_BattleCenter.Instance.OnGameOver += StopFlying;
        HB_BattleCenter.Instance.OnHeroDie += StopFlying;
        HB_BattleCenter.Instance.OnHeroRelife += StartFlying;
    }

    void OnDestroy()
    {
        // Found, not made: in a scene's teardown the center may already be gone.
        HB_BattleCenter center = FindObjectOfType(typeof(HB_BattleCenter)) as HB_BattleCenter;
        if (center != null)
        {
            center.OnCrazyTimePreparationStart -= _OnCrazyTimePreparationStart;
            center.OnGameOver -= StopFlying;
            center.OnHeroDie -= StopFlying;
            center.OnHeroRelife -= StartFlying;
        }
    }

    void ProduceWarningSign(GameObject sender, object arg)
    {
        // The warning takes the warning location's x and this projectile's height and depth.
        Vector3 spawnAt = new Vector3(
                        HB_HeroFollower.Instance.WarningLocation.position.x,
                        transform.position.y, transform.position.z);
        if (HB_EffectCollection.Instance.WarningSign != null)
        {
            GameObject warning = Instantiate(HB_EffectCollection.Instance.WarningSign, spawnAt, Quaternion.identity) as GameObject;
            // As a child of the warning location, the sign follows that transform after spawning.
            warning.transform.parent = HB_HeroFollower.Instance.WarningLocation; 
            warning.name = "warningG_" + LocalRoot.name;
            AudioManager.Instance.PlaySoundEffect(AudioManager.Instance.Warning_SoundEffect);
            // The sound and the timed removal happen only when a warning prefab is set.
            CustomExtension.DestroyDelay(this, warning, 1.5f);
        }
    }

    void CalculatePoint(GameObject sender, object arg)
    {
        if(CrashedBefore) return;

        int point = HB_LevelParameterCenter.Instance.AppliedParamter.Projectile_Points;
        HB_BattleResult.Instance.AddPoint(point);
    }

    protected override void Update()
    {
        // Paused frames skip both the trigger checks in base.Update and the movement.
        if(PauseResumeControl.Instance.Paused) return;

        base.Update();

        if (_Flying)
        {
            // Moves the grandparent, so the whole container moves. The pass check reads the
            // parent's x, which moves with it.
            transform.parent.parent.Translate(_FlyingDirection * _FlyingSpeed * Time.deltaTime);
        }           
    }

    void StopFlying()
    {
        _Flying = false;
    }

    void StartFlying()
    {
        _Flying = true;
    }

    void _OnCrazyTimePreparationStart()
    {
        // If this projectile already been removed by other reason. It will no long entitled to receive the event.
        // But it still may recieve the event that was sent before destroying. In this case, please prevent accessing a destroied object.
        // Check first. It needs to be checked on the fire.
        if (this != null && this._Flying == true && transform != null)
        {
            Debug.Log(this.name + " _OnCrazyTimePreparationStart");
            RendererOff();
            // Only projectiles already in flight are hidden and marked crashed, which stops them
            // from scoring later.
            _CrashedBefore = true;
        }       
    }
    #endregion

    #region IPausable

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    public void OnPause()
    {
        // Pause and resume share the same _Flying flag as the battle-center events.
        StopFlying();
    }

    public void OnResume(PauseResumeArgs args)
    {
        float elapseTime = args.ElapseTime;
        StartFlying();
    }
    #endregion
}
