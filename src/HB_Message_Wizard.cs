/*
 * Shows the player's pending inbox messages as a list of cloned rows and lets the player accept
 * them one at a time or all at once. Show opens the shared heart, top-bar and side panels. It then
 * calls RefreshDisplay, which fills the list only on the first showing, so later Show calls reuse
 * the rows already built. Each row and its sr_MessageRecord are linked both ways through
 * BindingData and BindingControl, and that link is how ReceiveMessage finds the server fields for
 * a tapped row. Both accept paths put up a waiting dialog and call MessageServices. On success
 * they remove the records from the service and the rows from the panel, then show a result dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroBouncerV3;
using MiniJSON;

public class HB_Message_Wizard : JS_UIControl
{
    public GameObject MessageGrid;
    public GameObject RecordMold;
    public GameObject MessageBottom_sprite;
    public GameObject NoMessage_sprite;
    public GameObject NoMessage_text;
    public GridRecordGenerator MessageList_panel;
    public GameObject AcceptAll_btn;
    public GameObject Close_btn;

    public List<HB_MessageRecordControl> MessageRecords = new List<HB_MessageRecordControl>(0);

    /// <summary>
    /// Set in Awake and cleared after the first DisplayMessageList, so the list is built once per
    /// Awake; later RefreshDisplay calls leave the existing rows as they are.
    /// </summary>
    bool _FirstTime = true;

    void Awake()
    {
        // NGUI routes the click to a method by its name string, so renaming AcceptAll_btn_Click or
        // Close_btn_Click silently breaks the wiring.
        NGUI_Extension.RegButtonEvent(AcceptAll_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "AcceptAll_btn_Click");
        NGUI_Extension.RegButtonEvent(Close_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "Close_btn_Click");

        _FirstTime = true;
    }

    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);

        OpenChildWizard(HB_ManagementUI.Instance.HeartPanel_wizard, null, null);
        OpenChildWizard(HB_ManagementUI.Instance.TopBarPanel_wizard, null, null);
        OpenChildWizard(HB_ManagementUI.Instance.RightSidePanel_wizard, null, null);
        NGUI_Extension.SetSpriteOnOff(HB_ManagementUI.Instance.WizardBackground_sprite, true);

        RefreshDisplay();
    }

    public void RefreshDisplay()
    {
        if (_FirstTime)
        {
            DisplayMessageList();
            _FirstTime = false;
        }
    }

    void DisplayMessageList()
    {
        // A null list and an empty list both count as no messages. The flag picks one of two
        // layouts: the list with its accept-all button and bottom sprite, or the empty-state
        // sprite and text.
        bool hasMessages = MessageServices.Instance.Msg != null && MessageServices.Instance.Msg.Count > 0;

        AcceptAll_btn.SetActive(hasMessages);
        MessageList_panel.gameObject.SetActive(hasMessages);
        MessageBottom_sprite.SetActive(hasMessages);
        NoMessage_sprite.SetActive(!hasMessages);
        NoMessage_text.SetActive(!hasMessages);

        if (hasMessages)
        {
            int times = MessageServices.Instance.Msg.Count;
            // Clones exactly one row per message, so Records[i] lines up with Msg[i] in the loop
            // below.
            MessageList_panel.CloneRecordsFromMold(times);

            for (int i = 0; i < times; ++i)
            {
                HB_MessageRecordControl _control = MessageList_panel.Records[i].GetComponent<HB_MessageRecordControl>();

                sr_MessageRecord _data = MessageServices.Instance.Msg[i];
                _control.DisplayPlayerInfo(_data);
                _control.DisplayProfilePicture(_data);
                // The two-way link lets a row click reach its data, since ReceiveMessage reads
                // BindingData, and lets the data reach its row.
                _control.BindingData = _data;
                _data.BindingControl = _control;
            }
        }
    }

    /// <summary>
    /// Accepts one message. It puts up a waiting dialog, sends the record's facebookID, messageTime
    /// and msgType to the server, and on a "received" reply removes the message from both the
    /// service list and the panel.
    /// </summary>
    public void ReceiveMessage(HB_MessageRecordControl recordControl)
    {
        HB_ManagementUI.Instance.OpenChildWizard(
            HB_ManagementUI.Instance.Info_wizard,
            null,
            new Info_WizardArgs("Connecting to server. Please wait.", false));

        sr_MessageRecord _data = recordControl.BindingData;
        // Without bound data no request is sent.
        if (_data != null)
        {
            // Copied into locals before the request, so the callback works with the values taken
            // at click time.
            string targetID = _data.facebookID;
            string messageTime = _data.messageTime;
            string msgType = _data.msgType;

            MessageServices.Instance.ProcessMessage(
                (obj, args, result) =>
                {
                    if (result.Success)
                    {
                        string message = result.www.text;
                        Debug.Log(message);

                        // The reply body must be exactly a JSON string literal, with its quotes
                        // included; any other successful reply takes none of the steps below.
                        if (message == "\"received\"")
                        {
                            Debug.Log(message);

                            // Add heart if the message is a heart.
                            if (msgType == "0")
                            {
                                HB_UserAccount.Instance.data.addHeart(1);
                            }

                            MessageServices.Instance.RemoveMessageRecord(_data);
                            MessageList_panel.RemoveRecord(recordControl.gameObject);

                            // Once the last row is gone, only the accept-all button is hidden; the
                            // empty-state sprite and text are not switched back on here.
                            if (MessageList_panel.Records != null && MessageList_panel.Records.Count == 0)
                            {
                                AcceptAll_btn.SetActive(false);
                            }

                            HB_ManagementUI.Instance.OpenChildWizard(
                                HB_ManagementUI.Instance.Info_wizard,
                                null,
                                new Info_WizardArgs("A message is processed.", true));
                        }
                    }
                    else
                    {
                        HB_ManagementUI.Instance.OpenChildWizard(
                            HB_ManagementUI.Instance.Info_wizard,
                            null,
                            new Info_WizardArgs("Network connection is unstable. \nPlease try again later.", true));
                    }
                }, targetID, messageTime, msgType);
        }
    }

    /// <summary>
    /// Accepts every pending message in one request. The reply is read as a JSON array whose first
    /// element is the sent count and whose second is the heart count. For a reply of [3,5], the
    /// player gains 5 hearts and sees "You have sent 3 message(s) and received 5 heart(s)."
    /// </summary>
    void ReceiveAllMessage()
    {
        HB_ManagementUI.Instance.OpenChildWizard(
            HB_ManagementUI.Instance.Info_wizard,
            null,
            new Info_WizardArgs("Connecting to server. Please wait.", false));

        MessageServices.Instance.ReceiveAllMessages(
            (obj, args, result) =>
            {
                if (result.Success)
                {
                    string message = result.www.text;
                    Debug.Log(message);

                    List<object> resultList = Json.Deserialize(message) as List<object>;
                    string sentCount = resultList[0].ToString();
                    string heartCount = resultList[1].ToString();

                    // Hearts are credited before the service list and the panel rows are cleared.
                    HB_UserAccount.Instance.data.addHeart(int.Parse(heartCount));

                    AcceptAll_btn.SetActive(false);
                    // The service data and the panel rows are cleared together, so both sides are
                    // empty afterwards.
                    MessageServices.Instance.RemoveAllMessageRecords();
                    MessageList_panel.RemoveAllRecords();

                    string info = "You have sent " + sentCount + " message(s)\nand received " + heartCount + " heart(s).";
                    HB_ManagementUI.Instance.OpenChildWizard(
                        HB_ManagementUI.Instance.Info_wizard,
                        null,
                        new Info_WizardArgs(info, true));
                }
                else
                {
                    HB_ManagementUI.Instance.OpenChildWizard(
                        HB_ManagementUI.Instance.Info_wizard,
                        null,
                        new Info_WizardArgs("Network connection is unstable. \nPlease try again later.", true));
                }
            });
    }

    public void AcceptAll_btn_Click()
    {
        Debug.Log("AcceptAll_btn_Click");

        ReceiveAllMessage();
    }

    public void Close_btn_Click()
    {
        Debug.Log("Close_btn_Click");

        // Closing goes back to the ranking screen. The ranking wizard becomes current and is
        // opened as a child of this one before this wizard closes.
        JS_UIControl _wizard = HB_ManagementUI.Instance.Ranking_wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(_wizard);
        this.OpenChildWizard(_wizard,
            (parent, args, result) =>
            {
            }, null);
        this.Close(false);
    }
}
