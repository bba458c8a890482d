/*
 * Moves an object along x at a set speed each frame and reports two points in its travel through
 * events. CheckFlyingStatus raises OnSlideCompleteShow once the object's MinSpan edge plus a
 * margin has reached the configured right bound, and it fills FlyingInformation with the
 * positions. When the object passes the left bound, it raises OnFlyOut and destroys the object.
 * Nothing runs while PauseResumeControl reports paused. Pause handlers are registered in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 這個 class 與 HB_BattleObject 不同，這 class 是在字幕前進中，其他 Tiled Objects 都是一成不變的。
/// </summary>
public class HB_FlyingBehaviour : MonoBehaviour, IPausable
{

    public delegate void HB_FlyingObjectEventHandler(GameObject sender, HB_FlyingObjectEventArg arg);
    public event HB_FlyingObjectEventHandler OnFlyOut;
    public event HB_FlyingObjectEventHandler OnSlideCompleteShow;

    float initX;
    float startingTime;
    /// <summary>
    /// Subscribers of OnSlideCompleteShow receive this same instance, with AvailablePoint and
    /// TriggerPoint overwritten.
    /// </summary>
    public HB_FlyingObjectEventArg FlyingInformation = new HB_FlyingObjectEventArg(0, 0, 0);
    float _Speed;
    bool _Shown;
    SpanInfo span;
    /// <summary>
    /// Initialized to 5, but Awake sets it to 2. Only SetMarginDistance called after Awake changes
    /// it.
    /// </summary>
    private float _MarginDistance = 5;

    public void SetMarginDistance(float margin)
    {
        _MarginDistance = margin;
    }

    void Awake()
    {
        initX = transform.position.x;
        startingTime = Time.time;
        _MarginDistance = 2;
        span = this.EnsureCompo<SpanInfo>();
    }

    void Start()
    {
        RegPausableEvent();
    }

    void Update()
    {
        // While paused, neither the edge checks nor the movement run, so no events fire.
        if(PauseResumeControl.Instance.Paused) return;

        CheckFlyingStatus(transform.position.x);

        MoveAlong(); 
    }

    void MoveAlong()
    {
        // Speed is in units per second through deltaTime. _Speed starts at 0, so the object stays
        // still until ChangeSpeed is called.
        transform.Translate(Vector3.right * _Speed * Time.deltaTime);
    }

    void CheckFlyingStatus(float currentX)
    {
        // 計算最右端邊緣
        float threshold = HB_GameConfig.Instance.RightBoundX;

        // （1）根據地形寬度 (span) 判斷地形是否已經完整遷出 (start slide)
        // * shown 表示 shown fully
        if (!_Shown)
        {
            // 檢查地形最小寬度是否都已經遷入頁面
            float remainingWidthToGenerate = currentX + span.MinSpan - threshold + _MarginDistance;
            // Example: with a right bound of 20, MinSpan -3 and margin 2, the event fires once x >
            // 21.
            if (remainingWidthToGenerate > 0)
            {
                // _Shown is set only when a handler is attached. With no handler the test repeats
                // every frame, and the first subscriber to arrive while the condition holds gets
                // the event.
                if (OnSlideCompleteShow != null)
                {
                    _Shown = true;
                    float availablePoint = currentX + span.MinSpan;
                    float triggerPoint = currentX;
                    float timeUsed = Time.time - startingTime;
                    if (FlyingInformation != null)
                    {
                        FlyingInformation.AvailablePoint = availablePoint;
                        FlyingInformation.TriggerPoint = triggerPoint;
                    }
                    else
                    {
                        // Reached only if FlyingInformation was set to null from outside. A new
                        // argument is then built, with MinSpan as PreviousSpan.
                        Debug.Log("Should not be here");
                        FlyingInformation = new HB_FlyingObjectEventArg(availablePoint, triggerPoint, span.MinSpan);
                    }
                    OnSlideCompleteShow(gameObject, FlyingInformation);
                }
            }
        }

        // （2）根據地形資訊  判斷地形位置是否已經遷出 => destroy
        if (currentX > HB_GameConfig.Instance.LeftBoundX - span.MinSpan + 10)
        {
            if (OnFlyOut != null)
            {
                // The fly-out argument carries the MinSpan edge as AvailablePoint, the current x
                // as TriggerPoint, and 0 as PreviousSpan.
                HB_FlyingObjectEventArg arg = new HB_FlyingObjectEventArg(currentX - span.MinSpan, currentX, 0);
                OnFlyOut(gameObject, arg);
            }
            // Destroy takes effect after the frame, so MoveAlong still runs once after this.
            Destroy(gameObject);
        }
    }

    public void ChangeSpeed(float speed)
    {
        _Speed = speed;
    }

    #region IPausable

    public void RegPausableEvent()
    {
        PauseResumeControl.Instance.OnPause += OnPause;
        PauseResumeControl.Instance.OnResume += OnResume;
    }

    void OnDestroy()
    {
        // Removes the handlers added in RegPausableEvent, so a destroyed object is no longer
        // called.
        PauseResumeControl.RemoveHandlers(OnPause, OnResume);
    }

    public void OnPause()
    {
    }

    public void OnResume(PauseResumeArgs args)
    {
        float elapseTime = args.ElapseTime;
    }
    #endregion
}
