/*
 * Obstacle that registers two position triggers in Start. One plays its animation when the parent
 * passes the activation offset from the hero. The other adds points by size when the parent passes
 * the scoring offset, unless the obstacle has crashed. Pausing freezes the animation by setting
 * every state's speed to zero.
 */
using UnityEngine;

public class HB_Obstacle : HB_BattleObject
{
    public HB_ObstacleType ObstacleType;
    /// <summary>
    /// Static, so each obstacle's Start rewrites the shared value. The records keep the float
    /// copied in when they were created.
    /// </summary>
    protected static float _JustOutScreen;
    protected static float _ObstacleActivationFlag;

    protected override void Awake()
    {
        name = BattleObjectType.ToString() + "_" + ObstacleType.ToString(); 
    }

    protected override void Start()
    {
        // Does not call base.Start. The type set here comes after Awake used the serialized type
        // for the name.
        BattleObjectType = HB_BattleObjectType.Obstacle;
        _ObstacleActivationFlag = HB_HeroFollower.Instance.ObstacleActivationLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_ObstacleActivationFlag, ObstacleActivation));      
        _JustOutScreen = HB_HeroFollower.Instance.ScoreCalLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_JustOutScreen, CalculatePoint));
        RegPausableEvent();
    }

    void ObstacleActivation(GameObject sender, object arg)
    {
        if (_Animation != null)
        {
            _Animation.Play();
        }
     }

    void CalculatePoint(GameObject sender, object arg)
    {
        // Crashed obstacles score nothing, and sizes other than Small and Large add 0 points.
        if (CrashedBefore) { return;}
        int point = 0;
        switch (ObstacleType)
        {
            case HB_ObstacleType.Small:
                point = HB_LevelParameterCenter.Instance.AppliedParamter.Small_Obstacle_Points;
                break;
            case HB_ObstacleType.Large:
                point = HB_LevelParameterCenter.Instance.AppliedParamter.Large_Obstacle_Points;
                break;
        }
        HB_BattleResult.Instance.AddPoint(point);
    }

    #region IPausable

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    public void OnPause()
    {
        if (_Animation != null)
        {
            foreach (AnimationState state in _Animation)
            {
                // Speed 0 holds every clip in place. OnResume sets the speed to 1, so any other
                // playback speed is lost.
                state.speed = 0.0f;
            }
        }
    }

    public void OnResume(PauseResumeArgs args)
    {
        if (_Animation != null)
        {
            foreach (AnimationState state in _Animation)
            {
                state.speed = 1.0f;
            }
        }
    }
    #endregion
}
