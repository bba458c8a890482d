/*
 * Polls a predicate every frame on its own GameObject and runs a callback once the predicate turns
 * true. It then disables itself and schedules the object's destruction.
 */
using UnityEngine;

public class WaitHandle : MonoBehaviour {

    #region Delegates
    public delegate bool WaitHandlePredicate();
    public delegate void WaitHandleCallback();
    #endregion

    #region Data
    private bool _Terminated = false;
    private WaitHandlePredicate _Condition;
    private WaitHandleCallback _Callback;
    private WaitHandlePredicate _Timeout;
    private WaitHandleCallback _TimeoutCallback;
    #endregion

    #region Getter Setter
    public bool Terminated
    {
        get { return _Terminated; }
    }
    #endregion

    /// <summary>
    /// Stops the wait early; with triggerCallback true the callback runs as if the condition had
    /// been met, and disabling the component stops Update from polling.
    /// </summary>
    public void Terminate(bool triggerCallback)
    {
        _Terminated = true;
        enabled = false;
        if (triggerCallback && _Callback != null)
        {
            _Callback();
        }
        _Callback = null;
        _Condition = null;
        enabled = false;

        // The object is removed one second later through DestroyDelay, not at once.
        this.DestroyDelay(gameObject, 1f);
    }

    public static WaitHandle WaitFor(WaitHandlePredicate condition, WaitHandleCallback callback)
    {
        // Each call makes its own GameObject, so any number of waits can run side by side.
        var obj = new GameObject("WaitHandle", typeof(WaitHandle));
        var handle = obj.GetComponent<WaitHandle>();
        handle.enabled = true;
        handle._Condition = condition;
        handle._Callback = callback;
        return handle;
    }

    private void Update()
    {
        // A null condition destroys the object without running the callback.
        if (_Condition == null)
        {
            Destroy(gameObject);
            return;
        }

        if (_Condition() && _Terminated == false)
        {
            if (_Callback != null)
            {
                _Callback();
            }
            // Clearing both delegates and disabling the component makes the callback run at most
            // once.
            _Callback = null;
            _Condition = null;
            enabled = false;
            this.DestroyDelay(gameObject, 1f);
        }
    }
}
