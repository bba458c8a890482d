/*
 * Pause menu opened by the battle HUD, with buttons registered by message name in Awake. Continue
 * closes the menu and starts the battle center's countdown. Main and Restart stop the music, flag
 * a heart to be consumed and load stage selection or the battle again.
 */
using UnityEngine;

public class HB_Pause_Wizard : JS_UIControl
{
    public GameObject Continue_btn;
    public GameObject Main_btn;
    public GameObject Restart_btn;

	void Awake () {

        Continue_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Continue_btn_Click");
        Main_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Main_btn_Click");
        Restart_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Restart_btn_Click");
	}


    void Start()
    {

    }

    public void Continue_btn_Click()
    {
        Debug.Log("Continue_btn_Click");
        Close(false);

        // Closes first, then hands control back through the countdown.
        HB_BattleCenter.Instance.StartToCountDown(false);  
    }

    public void Main_btn_Click()
    {
        Debug.Log("Main_btn_Click");
        Close(false);

        AudioManager.Instance.StopMusic();
        // Leaving mid-battle counts as a loss, matching the lose path of the end-game wizard.
        HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame = true;     //Exit = Lose.
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.StageSelection, (int)SceneMap.Loading);
    }

    public void Restart_btn_Click()
    {
        Debug.Log("Restart_btn_Click");

        AudioManager.Instance.StopMusic();

        // Unlike the other buttons, Restart does not call Close before loading.
        HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame = true;     //Restart = Lose.
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Battle, (int)SceneMap.Loading);

    }
}
