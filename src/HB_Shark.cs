/*
 * Shark that plays its animation once its parent passes the shark-jump offset from the hero. The
 * offset is computed in Start and shared through a static field. Pause sets every animation
 * state's speed to 0 and resume sets it to 1. The handlers are registered in Start and removed in
 * OnDestroy.
 */
using UnityEngine;



public class HB_Shark : HB_BattleObject, IPausable 
{
    private const string C_SharkJumpAnim = "shark";
    protected static float _SharkJumpFlag;

    #region MonoBehaviour

    protected override void Start()
    {
        base.Start();
        _SharkJumpFlag = HB_HeroFollower.Instance.SharkJumpLocation.position.x - HB_HeroFollower.Instance.HeroLocation.position.x;
        TriggerEventCollection.Add(new HB_BattleObjectTriggerEventRecord(_SharkJumpFlag, SharkJump));
        RegPausableEvent();
    }

    void SharkJump(GameObject sender, object arg)
    {
        Debug.Log("SharkJump");
        if (_Animation != null)
        {
            // Play with no clip name plays the default clip.
            _Animation.Play();
        }
    }

    #endregion

    #region IPausable

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    void OnDestroy()
    {
        PauseResumeControl.RemoveHandlers(OnPause, OnResume);
    }

    public void OnPause()
    {
        if (_Animation != null)
        {
            foreach (AnimationState state in _Animation)
            {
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
