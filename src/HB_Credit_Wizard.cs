/*
 * A credits panel that closes when its close button is clicked or Escape is pressed, and
 * reactivates its parent wizard's object as it does.
 */
using UnityEngine;

public class HB_Credit_Wizard : JS_UIControl {

	public GameObject Close_btn;

	// Use this for initialization
	void Awake () {
		Close_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Close_btn_Click");
	}

	protected override void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The return skips base.Update on the frame this panel closes itself.
			Close_btn_Click();
			return;
		}

		base.Update ();
	}

	void Close_btn_Click () {
		Debug.Log ("Close_btn_Click");
		
		(this._ParentWizard).gameObject.SetActive (true);
		this.Close (false);
	}
}
