/*
 * Shows the player's hearts as up to five sprites, plus either a countdown to the next heart or an
 * excess count. On every frame, Update reads the heart count and countdown from the account data
 * and asks it to grant hearts from the system when fewer than five remain and no countdown string
 * is returned; it then redraws. The add button swaps the ranking view for the heart purchase
 * wizard.
 */
using UnityEngine;
using System;

public class HB_HeartPanel_Wizard : JS_UIControl {
	public GameObject Heart_1_sprite;
	public GameObject Heart_2_sprite;
	public GameObject Heart_3_sprite;
	public GameObject Heart_4_sprite;
	public GameObject Heart_5_sprite;
	public GameObject HeartClock_sprite;
	public GameObject HeartTime_text;
	public GameObject HeartExcess_text;
	public GameObject HeartAdd_btn;

	// Use this for initialization
	void Awake () {

		HeartAdd_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "HeartAdd_btn_Click");

		// store, currently put in HeartPanel
		HB_UserAccount.Instance.data.updateHeartAtStartUp ();
	}

	protected virtual void HeartAdd_btn_Click () {
		
		HB_ManagementUI.Instance.Ranking_wizard.Close (true);

		Debug.Log (name + " - HeartAdd_btn_Click");	

		// The heart purchase wizard becomes the current wizard and opens as a child of this panel,
		// with an empty result callback.
		JS_UIControl wizard = HB_ManagementUI.Instance.IAP_BuyHeart_ip5_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		WizardResultCallback Callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
			
		};	
		OpenChildWizard (wizard, Callback, null);
	}

	[ContextMenu ("resetHeartCountDown")]
	void resetHeartCountDown (){
		// Sets the next-heart time to one tick after DateTime.MinValue, a moment far in the past.
		HB_UserAccount.Instance.data.NextHeartTime = new DateTime (1);
	}

	// Update is called once per frame
	protected override void Update () {
		// This override does not call base.Update. Its only per-frame work is the refresh.
		RefreshHeartAmount ();
	}

	[ContextMenu ("RefreshHeartAmount")]
	public void RefreshHeartAmount () {
		int currentHeart = HB_UserAccount.Instance.data.numberOfHearts ();

		string remainTime = this.GetHeartRemainTime ();

		// A null countdown string is the only case that triggers a grant. At five or more hearts,
		// nothing is requested.
		if (currentHeart < 5 && remainTime == null) {
			HB_UserAccount.Instance.data.receiveHeartFromSystem ();
		}

		// display
		DisplayHeartAmount ();
	}

	public void DisplayHeartAmount () {
		int currentHeart = HB_UserAccount.Instance.data.numberOfHearts ();

		Heart_1_sprite.SetActive(true);
		Heart_2_sprite.SetActive(true);
		Heart_3_sprite.SetActive(true);
		Heart_4_sprite.SetActive(true);
		Heart_5_sprite.SetActive(true);

		// Sprites are switched off from the top down. With 3 hearts, sprites 5 and 4 hide and
		// sprites 1 to 3 stay on. With 0, all five hide.
		if (currentHeart < 5) {
			Heart_5_sprite.SetActive(false);
		}
		if (currentHeart < 4) {
			Heart_4_sprite.SetActive(false);
		}
		if (currentHeart < 3) {
			Heart_3_sprite.SetActive(false);
		}
		if (currentHeart < 2) {
			Heart_2_sprite.SetActive(false);
		}
		if (currentHeart < 1) {
			Heart_1_sprite.SetActive(false);
		}

		// At five or more, the clock and timer hide and the excess shows; for example, 7 hearts
		// displays "+ 2". Below five, the countdown string shows instead.
		if (currentHeart >= 5) {
			HeartClock_sprite.SetSpriteOnOff (false);
			this.HeartTime_text.SetActive (false);
			HeartExcess_text.SetLabel ("+ " + (currentHeart - 5).ToString ());
			this.HeartExcess_text.SetActive (true);
		} else {
			this.HeartClock_sprite.SetSpriteOnOff (true);
			this.HeartTime_text.SetActive (true);
			HeartTime_text.SetLabel (this.GetHeartRemainTime ());
			this.HeartExcess_text.SetActive (false);
		}
	}

	public string GetHeartRemainTime () {

		string time = 	HB_UserAccount.Instance.data.heartCountDownString ();
		
		return time;
	}

	public void HeartIncrement () {

		
	}
	public void HeartDecrement  () {

		
	}
}
