/*
 * Shows the powerup won on the lucky wheel. When shown, it takes the result from the argument,
 * adds that item to the account data, and sets the item's sprite and display name. Pressing OK
 * closes it and opens the redeem wizard as the current wizard.
 */
using UnityEngine;

public class JS_LuckyWheelResult_Wizard : JS_UIControl {

	private HB_LuckyWheelResultArg _LuckyArg;

	public GameObject PowerUp_Sprite;
	public GameObject PowerUp_text;

	public GameObject Ok_btn;

	public override void Show (WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
	{
		base.Show (callback, parent, arg);

		// This requires an HB_LuckyWheelResultArg. Any other argument casts to null, and the next
		// line throws.
		this._LuckyArg = arg as HB_LuckyWheelResultArg;
		// The wheel result value is used directly as the powerup type and as the index into both
		// lookup tables.
		ShopPowerUpType powerType = (ShopPowerUpType)this._LuckyArg.Result;

		// add powerup
		HB_UserAccount.Instance.data.getPowerupItemDrawn (powerType);

		// set image
		string spriteName = ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map [(int)powerType];
		Debug.Log ("spriteName = " + spriteName.ToString());
		PowerUp_Sprite.SelectSpriteTexture (spriteName);

		// set name
		PowerUp_text.SetLabel (UIDisplayContent.Instance.ShopPowerUpDisplayContents [(int)powerType].Name);        
	}

	// Use this for initialization
	void Awake () {

		Ok_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Ok_btn_Click");
	}
	
	void Ok_btn_Click () {
		Debug.Log (name + " - Ok_btn_Click");
		Close (false);

		JS_UIControl wizard = HB_ManagementUI.Instance.Redeem_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		WizardResultCallback Callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
			
		};	
		OpenChildWizard (wizard, Callback, null);
	}

}
