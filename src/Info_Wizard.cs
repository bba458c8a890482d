/*
 * Displays a modal message box. Show takes an Info_WizardArgs, picks the title sprite, sets the
 * message, and decides which of OK and Cancel are visible and where they sit. Each button stores
 * its WizardResult before closing, so the result is in place for whoever opened the box.
 * Cancel_btn and Title_sprite are optional in the prefab.
 */
using UnityEngine;

public class Info_Wizard : JS_UIControl {

    #region constants
    public const string CONN_SERVER = "Connecting to server. Please wait.";
    public const string MSG_PROCESSED = "A message is processed.";
    public const string SENT_HEART = "A message is sent.";
    public const string REQUEST_HEART = "You have sent message(s) \nto request hearts.";
    public const string ALL_MSG_PROCESSED = "All messages are processed.";
    public const string PLEASE_WAIT = "You cannot send message so frequently. \nPlease wait and try again later.";
    public const string LOGIN = "Success to login.";
    public const string LOGOUT = "Success to logout";
    public const string CONN_ERROR = "Network connection is unstable. \nPlease try again later.";
    public const string QUIT = "Do you want to quit the game?";
    #endregion
    #region public handle
    public GameObject Title_sprite;
    public GameObject Message_text;
    
    /// <summary>
    /// Layout positions captured in Awake from the prefab, used to restore the side-by-side layout
    /// after a single-button message has centred the buttons.
    /// </summary>
    private float Ok_btn_Local_x;
    private float Cancel_btn_Local_x;

    public GameObject Ok_btn;
    public GameObject Cancel_btn;
    #endregion
    #region Event handler
    void Awake()
    {
        Ok_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Ok_btn_Click");
        if(Cancel_btn)
        {
            Cancel_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Cancel_btn_Click");
        }

        // Read before any Show moves the buttons, so these are the designer's original positions.
        Ok_btn_Local_x = Ok_btn.transform.localPosition.x;
        if (Cancel_btn)
        {
            Cancel_btn_Local_x = Cancel_btn.transform.localPosition.x;
        }
    }

    void Ok_btn_Click()
    {
        Debug.Log("Ok_btn_Click");
        // Result is set before Close so it is already in place when Close runs.
        Result = WizardResult.OK;
        Close();
    }

    void Cancel_btn_Click()
    {
        Debug.Log("Cancel_btn_Click");
        Result = WizardResult.Cancel;
        Close();
    }
    #endregion
    #region Wizard Override
    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);

        // arg is expected to be an Info_WizardArgs; every member below is read from it.
        Info_WizardArgs theArg = arg as Info_WizardArgs;

        if (Title_sprite)
        {
            switch(theArg.MessageTitle)
            {
                case Info_WizardArgs.TitleType.Info:
                    Title_sprite.SelectSpriteTexture("title_info");
                    break;
                case Info_WizardArgs.TitleType.Quit:
                    Title_sprite.SelectSpriteTexture("title_quit");
                    break;
            }
        }

        string message = theArg.Message;
        DisplayMessage(message);

        Ok_btn.SetActive(theArg.OkButton);
        if (Cancel_btn)
        {
            Cancel_btn.SetActive(theArg.CancelButton);
        }

        // With both buttons on, each returns to its recorded x. Otherwise both go to x 0, so for
        // example Info_WizardArgs(msg, true) shows OK alone, centred.
        if (theArg.OkButton && theArg.CancelButton)
        {
            Ok_btn.transform.SetLocal_X(Ok_btn_Local_x);
            if (Cancel_btn)
            {
                Cancel_btn.transform.SetLocal_X(Cancel_btn_Local_x);
            }
        }
        else
        {
            Ok_btn.transform.SetLocal_X(0.0f);
            if (Cancel_btn)
            {
                Cancel_btn.transform.SetLocal_X(0.0f);
            }
        }
    }
    #endregion
    #region Information wizard
    public void DisplayMessage(string text)
    {
        Message_text.SetLabel(text);
    }
    #endregion
}
