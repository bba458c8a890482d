/*
 * The settings wizard toggles music, sound effects and live messages, opens the credits and
 * handles Facebook logout. Each toggle reads the stored preference, stores the flipped value as 1
 * or 0, and for audio applies it to the AudioManager before redrawing the button sprites. Show
 * hides the background and the three side panels, and closing returns to the ranking wizard.
 * Logout first makes sure Facebook is initialized, then clears the account's Facebook and player
 * IDs. When logged in, it syncs with the server before the local ranking and message records are
 * cleared.
 */
using UnityEngine;
using Facebook;

public class HB_Setting_Wizard : JS_UIControl {
	
	public HB_Credit_Wizard Credit_wizard;

	public GameObject BGM_sprite;				// to move down to compensate lack of msg on/off button
	public GameObject BGM_OnOff_btn;		// ""
	/// <summary>
	/// These sprite names are applied to every object under a toggle button to show its on or off
	/// state.
	/// </summary>
	private const string OnBtnName = "btn_on";
	private const string OffBtnName = "btn_off";
	public GameObject SFX_sprite;				// ""
	public GameObject SFX_OnOff_btn;		// ""
	public GameObject LiveMsg_sprite;		// to hid
	public GameObject LiveMsg_OnOff_btn;// ""
	public GameObject Close_btn;
	public GameObject Logout_btn;
	public GameObject Credit_btn;

	void Awake () {
		// btn
		this.Logout_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Logout_btn_Click");
		this.Credit_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Credit_btn_Click");
		this.Close_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Close_btn_Click");
		this.BGM_OnOff_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "BGM_OnOff_btn_Click");
		this.SFX_OnOff_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "SFX_OnOff_btn_Click");
		this.LiveMsg_OnOff_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "LiveMsg_OnOff_btn_Click");

		// This layout change runs in Awake only, so the 80-unit downward shift is applied once per
		// instance.
		this.LiveMsg_sprite.SetActive (false);
		this.LiveMsg_OnOff_btn.SetActive (false);
		this.BGM_sprite.transform.ShiftLocal_Y (-80);
		this.BGM_OnOff_btn.transform.ShiftLocal_Y (-80);
		this.SFX_sprite.transform.ShiftLocal_Y (-80);
		this.SFX_OnOff_btn.transform.ShiftLocal_Y (-80);


		// Without a Facebook binding, the logout button hides and the credit button moves to x =
		// 0, keeping its y and z.
		if (!HB_UserAccount.Instance.HasFacebookBinding) {
			this.Logout_btn.SetActive (false);
			this.Credit_btn.transform.localPosition = new Vector3 (0, this.Credit_btn.transform.localPosition.y, this.Credit_btn.transform.localPosition.z);	
		}
	}

	public override void Show (WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
	{
		base.Show(callback, parent, arg);

		// The background and panels are hidden after base.Show, then the buttons are redrawn from
		// the stored preferences.
		HB_ManagementUI.Instance.WizardBackground_sprite.SetSpriteOnOff (false);

		//hidden panels
		HB_ManagementUI.Instance.HeartPanel_wizard.Close (true);
		HB_ManagementUI.Instance.RightSidePanel_wizard.Close (true);
		HB_ManagementUI.Instance.TopBarPanel_wizard.Close (true);

		this.RefreshDisplay ();
	}

	void RefreshDisplay() {
		// A preference counts as on only when it equals 1; any other stored value reads as off.
		bool bgm = (HB_UserPreference.Instance.Get_BGM() == 1);
		bool sfx = (HB_UserPreference.Instance.Get_SoundFX() == 1);
		bool msgFromOthers = (HB_UserPreference.Instance.Get_LiveMessage() == 1);

		this.SetButtonOnOff (BGM_OnOff_btn, bgm);
		this.SetButtonOnOff (SFX_OnOff_btn, sfx);
		this.SetButtonOnOff (LiveMsg_OnOff_btn, msgFromOthers);
	}

	void SetButtonOnOff (GameObject btn, bool onOff) {
		// The on or off sprite is applied to the button and to each object beneath it through a
		// depth-first walk.
		btn.transform.DepthFirstSearch((gObj, depth, index) => {
			if (onOff) {
				gObj.SelectSpriteTexture(OnBtnName);
			}
			else {
				gObj.SelectSpriteTexture(OffBtnName);
			}
		});
	}

	void BGM_OnOff_btn_Click () {
		// read current setting
		bool bgm = (HB_UserPreference.Instance.Get_BGM() == 1);

		// Set new setting
		bool switchedState = !bgm;

		// The new state is stored before it is applied, so the button always mirrors what was
		// saved. For example, a stored 1 becomes 0, music is disabled, and the off sprite is
		// shown.
		int soundParamValue = switchedState ? 1 : 0;
		HB_UserPreference.Instance.Set_BGM (soundParamValue);

		// Service
		AudioManager.Instance.SetMusicEnable (switchedState);

		// display
		this.SetButtonOnOff (this.BGM_OnOff_btn, switchedState);

	}

	void SFX_OnOff_btn_Click () {
		Debug.Log ("SFX_OnOff_btn_Click");


		// read current setting
		bool switchOption = (HB_UserPreference.Instance.Get_SoundFX() == 1);

		// Set new setting
		bool switchedState = !switchOption;

		int soundParamValue = switchedState ? 1 : 0;
		HB_UserPreference.Instance.Set_SoundFX (soundParamValue);

		// Service
		AudioManager.Instance.SetSoundEffectEnable (switchedState);

		// display
		this.SetButtonOnOff (this.SFX_OnOff_btn, switchedState);

	}

	/// <summary>
	/// Unlike BGM and SFX, this toggle only stores the preference and redraws; no service is
	/// notified.
	/// </summary>
	void LiveMsg_OnOff_btn_Click () {
		Debug.Log ("LiveMsg_OnOff_btn_Click");
		// read current setting
		bool switchOption = (HB_UserPreference.Instance.Get_LiveMessage() == 1);

		// Set new setting
		bool switchedState = !switchOption;
		int soundParamValue = switchedState ? 1 : 0;
		HB_UserPreference.Instance.Set_LiveMessage (soundParamValue);

		// display
		this.SetButtonOnOff (this.LiveMsg_OnOff_btn, switchedState);
	}

	void Close_btn_Click () {
		Debug.Log ("Close_btn_Click");

		// This panel closes before the ranking wizard becomes current and opens as its child.
		this.Close (false);

		JS_UIControl wizard = HB_ManagementUI.Instance.Ranking_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		this.OpenChildWizard (wizard, null, null);
	}

	void Logout_btn_Click () {
		Debug.Log ("Logout_btn_Click");

		// A waiting message opens first. If Facebook is not yet initialized, FB.Init calls
		// TryToLogout once it finishes.
		this.OpenChildWizard (HB_ManagementUI.Instance.Info_wizard, null, new Info_WizardArgs("Connecting to server. Please wait.", false));

		if (HB_UserAccount.Instance.FacebookInitialized == true) {
			TryToLogout ();
		}
		else{
			
			FB.Init (TryToLogout, null, null);
		}
	}

	void TryToLogout () {
		// The flag is set here because this method runs either directly or as the FB.Init
		// callback.
		HB_UserAccount.Instance.FacebookInitialized = true;

		// This callback is handed only to the success messages, so pressing OK loads the main menu
		// scene behind the loading scene.
		WizardResultCallback on_Ok_btn_Click = delegate (JS_UIControl parent, JS_WizardArg arg, WizardResult result) {
			// Pressing OK after a logout loads the main menu under a loading background.
			LoadingControl.Instance.LoadLevelWithLoadingBackground ((int)SceneMap.MainMenu, (int)SceneMap.Loading, null);
		};

		// When logged in, the IDs are cleared before the server sync. The ranking and message
		// records, the logout button and the credit position change only if the sync succeeds. On
		// failure, the IDs stay cleared and a retry message is shown without the menu reload.
		if (FB.IsLoggedIn) {
			FB.Logout ();
			HB_UserAccount.Instance.data.FacebookID = null;
			HB_UserAccount.Instance.data.PlayerID = -1;
			HB_UserAccount.Instance.TryToSyncServer (
				(GameObject sender, RequestArgs a, RequestResult result) => {			// this is the same method as new user registration
					if (result.Success) {
						RankingServices.Instance.ClearRecord();
						MessageServices.Instance.RemoveAllMessageRecords ();
						Logout_btn.SetActive (false);
						Credit_btn.transform.localPosition = new Vector3 (0, Credit_btn.transform.localPosition.y, Credit_btn.transform.localPosition.z);
						this.OpenChildWizard (HB_ManagementUI.Instance.Info_wizard, on_Ok_btn_Click, new Info_WizardArgs("Success to logout", true));
					}
					else{
						this.OpenChildWizard (HB_ManagementUI.Instance.Info_wizard, null, new Info_WizardArgs("Network connection is unstable. \nPlease try again later.", true));
					}
				}
			);
		}
		else{
			// When not logged in, records and IDs are cleared at once with no server sync. The
			// logout button is not hidden on this path.
			RankingServices.Instance.ClearRecord();
			MessageServices.Instance.RemoveAllMessageRecords ();
			HB_UserAccount.Instance.data.FacebookID = null;
			HB_UserAccount.Instance.data.PlayerID = -1;
			this.OpenChildWizard (HB_ManagementUI.Instance.Info_wizard, on_Ok_btn_Click, new Info_WizardArgs("Success to logout", true));

		}
	}

	void Credit_btn_Click () {
	
		Debug.Log ("Credit_btn_Click");

		// The credit wizard reactivates this wizard's object when it closes.
		this.OpenChildWizard (this.Credit_wizard, null, null);
	}

}
