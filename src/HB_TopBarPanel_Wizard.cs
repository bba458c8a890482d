/*
 * Runs the top bar of the management screen: it shows the account's eggs, coins, current level and
 * level progress, and opens the settings or shop wizards. RefreshDisplay reads all four values
 * fresh from HB_UserAccount each time; Start, every Show, and other panels after a purchase or
 * upgrade call it so the numbers follow the account. Each button that opens another panel first
 * makes it the current wizard in HB_ManagementUI and then opens it as a child with an empty result
 * callback.
 */
using UnityEngine;


public class HB_TopBarPanel_Wizard : JS_UIControl
{
    #region UIControls
    public GameObject Back_btn;
    public GameObject Setting_btn;
    public GameObject Level_text;
    public HB_BarControl Percent_Bar;
    public GameObject Percent_text;
    public GameObject Egg_text;
    public GameObject EggAdd_btn;
    public GameObject Coin_text;
    public GameObject CoinAdd_btn;
    #endregion

    /// <summary>
    /// Buttons are bound to handlers by method-name strings, so the names of the click methods must
    /// stay as they are.
    /// </summary>
    void Awake()
    {
        NGUI_Extension.RegButtonEvent(Back_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Back_btn_Click");
        NGUI_Extension.RegButtonEvent(Setting_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Setting_btn_Click");
        NGUI_Extension.RegButtonEvent(CoinAdd_btn, gameObject, UIButtonMessage.Trigger.OnClick, "CoinAdd_btn_Click");
        NGUI_Extension.RegButtonEvent(EggAdd_btn, gameObject, UIButtonMessage.Trigger.OnClick, "EggAdd_btn_Click");

    }

    void Start()
    {

        RefreshDisplay();
    }

    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);
        // Refreshing after base.Show means values changed while the bar was hidden are shown when
        // it opens again.
        RefreshDisplay();
    }


    #region program
    public void RefreshDisplay()
    {
        int egg = HB_UserAccount.Instance.data.numberOfEggs();
        int coin = HB_UserAccount.Instance.data.numberOfCoins();
        int level = HB_UserAccount.Instance.data.LevelNumber;  //正在進行中的關卡
        int percent = HB_UserAccount.Instance.data.levelProgress();

        DisplayEgg(egg);
        DisplayCoin(coin);
        DisplayLevel(level);
        DisplayPercent(percent); 
    }

    void Back_btn_Click()
    {
        Debug.Log("Back_btn_Click");

        // Music is stopped before the stage-selection scene is loaded through the loading scene.
        AudioManager.Instance.StopMusic();
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.StageSelection, (int)SceneMap.Loading);
    }

    void Setting_btn_Click()
    {
        Debug.Log("Setting_btn_Click");

        // The settings wizard is made current before it is opened as a child; the same order is
        // used for both shop buttons.
        JS_UIControl settingWizard = HB_ManagementUI.Instance.Setting_wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(settingWizard);

        WizardResultCallback callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result)
        {
        };
        OpenChildWizard(settingWizard, callback, null);
    }

    void DisplayLevel(int level)
    {
        Level_text.SetLabel(level.ToString());
    }

    [SerializeField]
    void DisplayPercent(int percent)
    {
        // The label and the bar show the same integer, e.g. 40 as "40%" and a bar set to 40.
        Percent_text.SetLabel(percent.ToString() + "%");
        Percent_Bar.SetBarPrecentage(percent);
    }

    void EggAdd_btn_Click()
    {
        Debug.Log(name + " - EggAdd_btn_Click");
        
        JS_UIControl buyEgg = HB_ManagementUI.Instance.IAP_BuyEgg_ip5_wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(buyEgg);
        
        WizardResultCallback callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result)
        {
        };
        OpenChildWizard(buyEgg, callback, null);
    }

    void DisplayEgg(int egg)
    {
        Egg_text.SetLabel(egg.ToString("N0"));
    }

    void CoinAdd_btn_Click()
    {
        Debug.Log(name + " - CoinAdd_btn_Click");

                
        JS_UIControl buyCoin = HB_ManagementUI.Instance.IAP_BuyCoin_ip5_wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(buyCoin);
        
        WizardResultCallback callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result)
        {
        };
        OpenChildWizard(buyCoin, callback, null);
    }

    void DisplayCoin(int coin)
    {
        Coin_text.SetLabel(coin.ToString("N0"));
    }
    #endregion
}
