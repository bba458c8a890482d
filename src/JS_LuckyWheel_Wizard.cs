/*
 * Runs a lucky wheel spin and then hands over to the result wizard. The spin button blocks itself
 * and starts the wheel. Update polls the wheel until its rotation is complete, then starts a
 * coroutine and disables itself. The coroutine reads the result at once, waits two seconds, closes
 * this wizard, opens the result wizard with that value, and unblocks the spin button.
 */
using UnityEngine;
using System.Collections;

public class JS_LuckyWheel_Wizard : JS_UIControl {

	public LuckyWheelBehaviour LuckyWheel;

	public GameObject Spin_btn;

	// Use this for initialization
	void Awake () {

		this.Spin_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Spin_btn_Click");
	}

	public override void Show (WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
	{
		base.Show (callback, parent, arg);

		//hidden panels
		HB_ManagementUI.Instance.HeartPanel_wizard.Close (true);
		HB_ManagementUI.Instance.RightSidePanel_wizard.Close (true);
		HB_ManagementUI.Instance.TopBarPanel_wizard.Close (true);

		// Re-enabling lets Update poll again after an earlier spin disabled it.
		this.enabled = true;
	}

	/// <summary>
	/// This override does not call base.Update.
	/// </summary>
	protected override void Update () {
	
		if (LuckyWheel.RotationComplete) {
			StartCoroutine (OpenResultWizard_Co (2)); 
			// Disabling the component stops further polling, so the result coroutine starts only
			// once per completed spin.
			this.enabled = false;
		}

	}

	IEnumerator OpenResultWizard_Co (float delay) {

		HB_LuckyWheelResultArg arg = new HB_LuckyWheelResultArg ();
		// The result is read before the delay, from the wheel's resting angle after its final
		// correction.
		arg.Result = LuckyWheel.LuckyResult ();

		yield return new WaitForSeconds (delay);

		Close (false);

		JS_UIControl wizard = HB_ManagementUI.Instance.LuckyResult_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		WizardResultCallback callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
			
		};
		OpenChildWizard (wizard, callback, arg);

		this.Spin_btn.SetBlockButtonEvent (false);

	}
	
	[ContextMenu ("Spin_btn_Click")]
	void Spin_btn_Click () {

		Debug.Log (name + " - Spin_btn_Click");

		this.Spin_btn.SetBlockButtonEvent (true);
		this.LuckyWheel.StartRotate ();
	}

}
