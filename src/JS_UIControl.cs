/*
 * Links UI panels into a wizard chain. OpenChildWizard stores the child and calls its Show with
 * this control as the parent. Show copies the parent's root, records the parent, callback and
 * argument, unlocks input and activates the object. Close reports Result through the stored
 * callback unless forced, then clears the root, parent, argument and result and hides the object.
 * Locking walks the transform hierarchy and sets the button-event block on each object visited.
 */
using UnityEngine;

public class JS_WizardArg {
	public JS_WizardArg(){
	}
}

public class JS_UIControl : MonoBehaviour {

	protected JS_UIControl 	_RootWizard;
	public JS_UIControl		RootWizard{
		get{
			return _RootWizard;
		}
	}

	protected JS_UIControl	_ParentWizard;
	public JS_UIControl		ParentWizard{
		get{
			return _ParentWizard;
		}
	}


	protected JS_UIControl	_ChildWizard;
	public JS_UIControl	ChildWizard{
		get{
			return _ChildWizard;
		}
	}

	protected JS_WizardArg	_CurrentArg;
	protected WizardResult	Result;



	protected WizardResultCallback _Callback;

	public void SetVisable ( bool onOff ) {
		gameObject.SetActive( onOff );
	}
	
	protected virtual void Lock_Unlock_AllUIEvents(bool locked){
		transform.DepthFirstSearch((GameObject gObj, int depth, int index) => {
			NGUI_Extension.SetBlockButtonEvent(gObj, locked);
		});
	}
	
	public void Unlock_AllUIEvents() {
		Lock_Unlock_AllUIEvents(false);
	}
	
	public void Lock_AllUIEvents() {
		Lock_Unlock_AllUIEvents(true);
	}
	
	public void Close( bool forced){

		// A forced close hides the panel without invoking the callback, so the parent receives no
		// result.
		if( _Callback!=null && !forced ){
			_Callback(_ParentWizard, _CurrentArg, Result);
		}

		_RootWizard 				= null;
		_ParentWizard			= null;
		_CurrentArg				= null;

		Result					= WizardResult.None;
		SetVisable(false);
	}
	public void Close(){
		Close(false);
	}
		
	protected virtual void Update () {
	
	}
	
	public void OpenChildWizard (JS_UIControl child, WizardResultCallback callback, JS_WizardArg arg){
		_ChildWizard			= child;
		child.Show(callback, this, arg);
	}
	public void OpenChildWizard (JS_UIControl child){
		OpenChildWizard(child, null, null);
	}
	
	public virtual void Show( WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg){
		Unlock_AllUIEvents();
		SetVisable(true);		
		_RootWizard				= parent.RootWizard;
		_ParentWizard			= parent;
		_Callback				= callback;
		_CurrentArg				= arg;
	}
    protected virtual void ProcessChildResult(WizardResult reuslt) {

    }

}
