/*
 * Base class for timed special behaviours driven by per-frame polling. Start_Special stores the
 * callback and arguments, and Update then calls Perform_Special each unpaused frame until
 * CheckComplete returns true. On completion the callback fires, ResetOnComplete runs and the
 * callback is cleared. A second Start_Special during work calls Stack instead. On resume,
 * _StartTime is shifted by the paused time.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Special_Behaviour : MonoBehaviour , IPausable 
{
	#region Abstract
	[SerializeField] bool _NeedTo_Work = false;
	[SerializeField] protected bool NeedTo_Work
	{ get{ return _NeedTo_Work; }}
	
	[SerializeField] CallbackHandler OnComplete;
	
	public string Special_ = "Special";
	protected float _StartTime = float.MaxValue;
	
	CallbackArg _CallbackArg;
	ActionArg _BehaviourArg;
	
	
	
	public void Start_Special(CallbackHandler callback , ActionArg bArg , CallbackArg cArg){

		// Only an idle behaviour takes the new callback and callback argument. During work, later
		// ones are dropped and Stack receives only bArg, which by default restarts the timer.
		if (!_NeedTo_Work) {
			_StartTime = Time.time;
			
			_CallbackArg = cArg;
			_BehaviourArg = bArg;
			
			ReadArg(bArg);
			_NeedTo_Work = true;
			OnComplete = callback;
		} else {
			Stack(bArg);
		}
	}
	
	protected virtual void Stack(ActionArg bArg){_StartTime = Time.time;}
	
	protected abstract void ReadArg(ActionArg bArg);
	protected virtual void Perform_Special(){
		Debug.Log(name + " - Perform_" + Special_);
	}
	
	protected abstract bool CheckComplete();
	
	protected virtual void ResetOnComplete(){
		Debug.Log(name + " - Perform_" + Special_);
	}
	
	/// <summary>
	/// Unlike Update, this resets before firing the callback, and it can skip the callback
	/// entirely.
	/// </summary>
	public void ForceComplete(bool fireCallback){
		_NeedTo_Work = false;
		ResetOnComplete();
		if(fireCallback)
		{
			if(OnComplete != null){
				OnComplete(gameObject, _CallbackArg);
			}
		}
		OnComplete = null;
	}
	#endregion
	
	protected virtual void Initialize()
	{}
	
	void Start()
	{
		RegPausableEvent();
		Initialize();
	}
	
	void Update()
	{
		if(PauseResumeControl.Instance.Paused){ return; }
		if(_NeedTo_Work){
			if(CheckComplete()){
				if(OnComplete != null){
					OnComplete(gameObject, _CallbackArg);
				}
				
				ResetOnComplete();
				
				_NeedTo_Work = false;
				OnComplete = null;
			}else{
				Perform_Special();
			}
		}
	}
	
	public void RegPausableEvent(){
		PauseResumeControl.Instance.OnPause += new PauseEventHandler(OnPause);
		PauseResumeControl.Instance.OnResume += new ResumeEventHandler(OnResume);
	}
	void OnDestroy(){
		PauseResumeControl.RemoveHandlers(OnPause, OnResume);
	}
	public virtual void OnPause(){
		//Your "Pausable" Implement Here.
		
		/*
		 * If this object can TemporarilyFreeze, it must override this method
		 */
	}
	public virtual void OnResume(PauseResumeArgs args){
		// Adding the suspended time keeps Time.time minus _StartTime equal to the unpaused elapsed
		// time.
		float suspendTime = args.ElapseTime;
		//Your "Resume Implement Here.
		
		_StartTime += suspendTime;
		/*
		 * If this object can TemporarilyFreeze, it must override this method
		 */
	}
		
}
