/*
 * Pre-game shop screen where the player picks power-ups, buys them or uses them, and starts a
 * battle. Show closes the right side panel, hides the wizard background, opens the top bar and
 * heart panels, refreshes every power-up button and selects the default one. UpdatePowerUp fills
 * the preview, name, description and price from tables indexed by the ShopPowerUpType value. It
 * also remembers the selection, which Buy and Use then act on. Start checks hearts, spends one
 * when the session requires it, spends each power-up marked BeingUsed and loads the battle behind
 * the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroBouncerV3;

public class HB_Redeem_Wizard : JS_UIControl {

    /// <summary>
    /// Every entry needs an HB_ShopPowerupButtonControl, which Show and Start_btn_Click fetch and
    /// call without a null check.
    /// </summary>
    public List<GameObject> PowerUp_btns = new List<GameObject>();

    public GameObject Preview_sprite;
    public GameObject PowerupName_text;
    public GameObject PowerupPrice_text;
    public GameObject PowerupDesc_text;
    public GameObject DefaultPowerup_btn;

    /// <summary>
    /// Null until the first UpdatePowerUp. Use_btn_Click returns while it is null, but
    /// Buy_btn_Click calls it directly.
    /// </summary>
    private HB_ShopPowerupButtonControl _CurrentSelectedPowerup;

    public GameObject Close_btn;
    public GameObject Start_btn;
    public GameObject Buy_btn;
    public GameObject Use_btn;

    void Awake()
    {
        // All four handlers are found by their method name strings, so renaming one breaks its
        // button.
        NGUI_Extension.RegButtonEvent(
            Close_btn, 
            this.gameObject, 
            UIButtonMessage.Trigger.OnClick, 
            "Close_btn_Click");

        NGUI_Extension.RegButtonEvent(
            Buy_btn, 
            this.gameObject, 
            UIButtonMessage.Trigger.OnClick, 
            "Buy_btn_Click");

        NGUI_Extension.RegButtonEvent(
            Start_btn, 
            this.gameObject, 
            UIButtonMessage.Trigger.OnClick, 
            "Start_btn_Click");


		NGUI_Extension.RegButtonEvent(
			Use_btn,
			this.gameObject, 
			UIButtonMessage.Trigger.OnClick, 
			"Use_btn_Click");
    }

    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);

        HB_ManagementUI.Instance.RightSidePanel_wizard.Close(true);

        NGUI_Extension.SetSpriteOnOff(HB_ManagementUI.Instance.WizardBackground_sprite, false);

        // Heart related
        OpenChildWizard(
            HB_ManagementUI.Instance.TopBarPanel_wizard, null, null);

        OpenChildWizard(
            HB_ManagementUI.Instance.HeartPanel_wizard, null, null);

        foreach (GameObject obj in PowerUp_btns)
        {
            HB_ShopPowerupButtonControl control = obj.GetComponent<HB_ShopPowerupButtonControl>();
            control.RefreshDisplay();
        }

        UpdatePowerUp(DefaultPowerup_btn.GetComponent<HB_ShopPowerupButtonControl>());
    }

    public void UpdatePowerUp(HB_ShopPowerupButtonControl caller)
    {
        // Choosing the button that is already selected returns early. On a repeat Show with the
        // default still selected, nothing below is redrawn.
        if (caller == _CurrentSelectedPowerup)
            return;

        _CurrentSelectedPowerup = caller;

        ShopPowerUpType powerupType = caller._PowerupType;

		// The Gift type hides the Use button; every other type shows it.
		if(powerupType == ShopPowerUpType.Gift)
		{
            Use_btn.SetActive(false);
		}
		else
		{
            Use_btn.SetActive(true);
        }
        
        
        // The enum value indexes the sprite map, the display-content table and the price table, so
        // all three must be ordered like ShopPowerUpType.
        string spriteName = ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[(int)powerupType];
        NGUI_Extension.SelectSpriteTexture(Preview_sprite, spriteName, false);

        NGUI_Extension.SetLabel(PowerupName_text, UIDisplayContent.Instance.ShopPowerUpDisplayContents[(int)powerupType].Name);
        NGUI_Extension.SetLabel(PowerupDesc_text, UIDisplayContent.Instance.ShopPowerUpDisplayContents[(int)powerupType].Descriptions);

        int priceOfThisPower = HB_UserAccount.Instance.data.StaticData.PowerupPrice[(int)powerupType];
        NGUI_Extension.SetLabel(PowerupPrice_text, priceOfThisPower.ToString());
    }
	
    void Close_btn_Click()
    {
        this.Close(false);

        JS_UIControl _wizard = HB_ManagementUI.Instance.Ranking_wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(_wizard);

        this.OpenChildWizard(
            HB_ManagementUI.Instance.Ranking_wizard, null, null);

        Debug.Log("Close_btn_Click");
    }

    void Start_btn_Click()
    {
        Debug.Log(base.name + " - Start_btn_Click");

        // Blocks only when no hearts remain and this game still needs one. With
        // NeedToComsumeHeartOnNextGame false, the game starts even at zero hearts.
        if (HB_UserAccount.Instance.data.numberOfHearts() <= 0 && HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame)
        {
            Debug.Log("Not enough heart");

            this.OpenChildWizard(
                HB_ManagementUI.Instance.Info_wizard,
                (parent, arg, result) =>
                {
                    Debug.Log("Info Wizard Closed");
                }, new Info_WizardArgs("You have no enough heart", true));

            return;
        }

        if (!HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame)
        {
            Debug.Log("Do not need to spend heart");
        }
        else
        {
            HB_UserAccount.Instance.data.useHeart();
            // Clearing the flag means a further Start press spends no heart while the flag stays
            // false.
            HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame = false;
        }

        AudioManager.Instance.StopMusic();

        // Check if the powerup is being used.
        foreach (GameObject btn in PowerUp_btns)
        {
            HB_ShopPowerupButtonControl control = btn.GetComponent<HB_ShopPowerupButtonControl>();
            // Each power-up marked BeingUsed is taken from the account and flagged in ShopItemUsed
            // under its type index for the coming battle.
            if (control.BeingUsed)
            {
                Debug.Log(control._PowerupType.ToString() + " is being used");
                HB_UserAccount.Instance.data.usePowerupItem(control._PowerupType);
                HB_CurrentSession.Instance.ShopItemUsed[(int)control._PowerupType] = true;
            }
        }

        // Loads the battle scene with the loading scene in between, using indices from SceneMap.
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading, null);
    }


    void Buy_btn_Click()
    {
        Debug.Log(base.name + " - Buy_btn_Click");

        // Buy returns whether the purchase went through. Only then is the top bar refreshed and,
        // for a Gift, the lucky wheel wizard opened.
        if (_CurrentSelectedPowerup.Buy())
        {
            HB_TopBarPanel_Wizard topBarPanel = (HB_ManagementUI.Instance as HB_ManagementUI).TopBarPanel_wizard as HB_TopBarPanel_Wizard;
            topBarPanel.RefreshDisplay();

            if (_CurrentSelectedPowerup._PowerupType == ShopPowerUpType.Gift)
            {
                JS_UIControl wizard = (HB_ManagementUI.Instance as HB_ManagementUI).LuckyWheel_wizard;
                (HB_ManagementUI.Instance as HB_ManagementUI).SwitchCurrentWizard(wizard);
                this.OpenChildWizard(wizard,
                    (parent, args, result) =>
                    {
                    }, null);
            }
        }
    }

    void Use_btn_Click()
	{
		if(_CurrentSelectedPowerup == null)
		{
			return;
		}

		// ShapeSwift needs a chosen teammate. Without TeamMember, a dialog asks the player to
		// choose one and Use is not called.
		if(_CurrentSelectedPowerup._PowerupType == ShopPowerUpType.ShapeSwift)
		{
			if(HB_UserAccount.Instance.data.TeamMember.HasValue == false)
			{
				this.OpenChildWizard(
					HB_ManagementUI.Instance.Info_wizard,
					(parent, arg, result) =>
					{
						Debug.Log("Info Wizard Closed");
					}, new Info_WizardArgs("Please choose your teammate first.", true));
				return;
			}
		}
		
		_CurrentSelectedPowerup.Use();
	}
}
