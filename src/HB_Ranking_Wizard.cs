/*
 * Shows the ranking list held in RankingServices.Best10 as cloned HB_RankingRecordControl rows and
 * handles the other actions on that screen. These are sending a heart to a ranked friend, inviting
 * friends through a Facebook app request, and switching to the message wizard. Awake picks the
 * layout from whether the account has a Facebook binding. Show opens the shared panels and calls
 * RefreshDisplay, which builds the rows only the first time. SendHeart is called back from a row,
 * sends the request through MessageServices and updates that row and its record from the JSON
 * reply.
 */
using UnityEngine;
using HeroBouncerV3;
using System.Collections.Generic;
using MiniJSON;

public class HB_Ranking_Wizard : JS_UIControl
{
    /// <summary>
    /// Cleared after the first DisplayRanking, so rows are built once per Awake.
    /// </summary>
    bool _FirstTime = true;
    bool _FirstTimeAsked = false;

    public GameObject MyRecordTitle_sprite;
    public GameObject RankingTitle_sprite;
    public GridRecordGenerator Ranking_Panel;
    GameObject DragPanel;
    GameObject RecordMold;

    public GameObject Add_fd_btn;
    public GameObject Mail_btn;

    public bool FirstTimeAsked
    {
        get { return _FirstTimeAsked;}
    }

	void Awake () {
        NGUI_Extension.RegButtonEvent(Add_fd_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "Add_fd_btn_Click");
        NGUI_Extension.RegButtonEvent(Mail_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "Mail_btn_Click");

        // Without a Facebook binding, only the "my record" title shows and the mail and add-friend
        // buttons are hidden. With a binding, the ranking title and both buttons show instead.
        bool noFacebookBinding = !HB_UserAccount.Instance.HasFacebookBinding;
        MyRecordTitle_sprite.SetActive(noFacebookBinding);
        RankingTitle_sprite.SetActive(!noFacebookBinding);
        Mail_btn.SetActive(!noFacebookBinding);
        Add_fd_btn.SetActive(!noFacebookBinding);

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
            if(_FirstTime)
            {
                DisplayRanking();
                _FirstTime = false;
            }
	}

    /// <summary>
    /// Builds a single row from local data: rank 1 with its crown, the name "Player", the bouncer
    /// in use and the high score for the selected stage. Both heart controls are hidden.
    /// </summary>
    void DisplayForStandalone()
    {
        Ranking_Panel.CloneRecordsFromMold(1);

        HB_RankingRecordControl _control = Ranking_Panel.Records[0].GetComponent<HB_RankingRecordControl>();
        _control.DisplayRank(1, true);

        sr_RankingRecord _data = new sr_RankingRecord();
        _data.playerName = "Player";
        _data.usingBouncerID = (int)HB_UserAccount.Instance.data.UsingBouncer;
        Stage stage = HB_CurrentSession.Instance.StageSelected;
        _data.experience = HB_UserAccount.Instance.data.highScoreOfStage(stage);

        _control.DisplayPlayerInfo(_data);
        _control.SendHeart_btn.SetActive(false);
        _control.HeartOff_sprite.SetActive(false);
    }
	
	void DisplayRanking()
	{
        // With an empty list the method returns before cloning, so the panel is left untouched.
        int times = RankingServices.Instance.Best10.Length;
		if(times == 0)
		{
			return;
		}

        // Clones one row per record, so Records[i] matches Best10[i]. Each row shows rank i + 1,
        // which gives the first record the crown_1 icon.
        Ranking_Panel.CloneRecordsFromMold(times);
        List<HB_RankingRecordControl> list = new List<HB_RankingRecordControl>();
        
        for(int i = 0; i < times; ++i)
        {
            HB_RankingRecordControl _control = Ranking_Panel.Records[i].GetComponent<HB_RankingRecordControl>();
            _control.DisplayRank(i + 1, true);

            sr_RankingRecord _data = RankingServices.Instance.Best10[i];
            _control.DisplayPlayerInfo(_data);
            _control.DisplayProfilePicture(_data);
            _control.BindingData = _data;
            // The two-way link lets a row's Send Heart click reach its record and lets the record
            // push a late-arriving picture to its row.
            _data.BindingControl = _control;
        
            list.Add(_control);
        }
	}

    /// <summary>
    /// Sends one heart to the Facebook ID on the row's record. The reply is a JSON object with
    /// "code" and "next", and "next" is stored on the record. Both "sent" and "wait" mark the
    /// record not ready and swap the button for the heart-off sprite; they differ only in the
    /// dialog text.
    /// </summary>
    public void SendHeart(HB_RankingRecordControl recordControl)
    {
        HB_ManagementUI.Instance.OpenChildWizard(
            HB_ManagementUI.Instance.Info_wizard,
            null,
            new Info_WizardArgs("Connecting to server. Please wait.", false));

        sr_RankingRecord _data = recordControl.BindingData;
        if (_data != null)
        {
            string targetID = _data.facebookID;

            Debug.Log("Sent Heart To " + targetID);

            MessageServices.Instance.SendHeartToFriend(
                (obj, args, result) =>
                {
                    if (result.Success)
                    {
                        string message = result.www.text;
                        Debug.Log(result.www.text);

                        Dictionary<string, System.Object> resultMsg = Json.Deserialize(message) as Dictionary<string, System.Object>;

                        // Both keys must be present, because indexing a Dictionary with a missing
                        // key throws KeyNotFoundException.
                        string code = resultMsg["code"].ToString();
                        string nextTime = resultMsg["next"].ToString();

                        _data.nextTime = nextTime;

                        // For any other code, nextTime is still stored but the row is left as it
                        // is.
                        if (code == "sent")
                        {
                            recordControl.HeartOff_sprite.SetActive(true);
                            recordControl.SendHeart_btn.SetActive(false);
                            _data.ready = false;

                            HB_ManagementUI.Instance.OpenChildWizard(
                                HB_ManagementUI.Instance.Info_wizard,
                                null,
                                new Info_WizardArgs("A message is sent.", true));
                        }
                        else if (code == "wait")
                        {
                            recordControl.HeartOff_sprite.SetActive(true);
                            recordControl.SendHeart_btn.SetActive(false);
                            _data.ready = false;

                            HB_ManagementUI.Instance.OpenChildWizard(
                                HB_ManagementUI.Instance.Info_wizard,
                                null,
                                new Info_WizardArgs("You cannot send message so frequently. \nPlease wait and try again later.", true));
                        }
                    }
                    else
                    {
                        HB_ManagementUI.Instance.OpenChildWizard(
                            HB_ManagementUI.Instance.Info_wizard,
                            null,
                            new Info_WizardArgs("Network connection is unstable. \nPlease try again later.", true));
                    }

                }, targetID);
        }
    }

    /// <summary>
    /// Initializes the Facebook SDK only once. TryToRequestFriends is the init callback and records
    /// that init has run, so later clicks go straight to the request.
    /// </summary>
    void Add_fd_btn_Click()
    {
        Debug.Log("Add_fd_btn_Click");

        if(HB_UserAccount.Instance.FacebookInitialized)
        {
            TryToRequestFriends();
        }
        else
        {
            FB.Init(TryToRequestFriends);
        }
    }

    void TryToRequestFriends()
    {
        HB_UserAccount.Instance.FacebookInitialized = true;

        // The invite dialog opens only for a logged-in user; otherwise the click ends here.
        if(FB.IsLoggedIn)
        {
            FB.AppRequest(message: "Let's play Hero Bouncer now!", title: "Let's play Hero Bouncer now!");
        }
    }

    /// <summary>
    /// Hands over to the message wizard the same way that wizard's close button hands back: make it
    /// current, open it as a child, then close this one.
    /// </summary>
    void Mail_btn_Click()
    {
        Debug.Log("Mail_btn_Click");

        JS_UIControl mail_wizard = HB_ManagementUI.Instance.Message_Wizard;
        HB_ManagementUI.Instance.SwitchCurrentWizard(mail_wizard);
        this.OpenChildWizard(mail_wizard, 
            (parent, args, result) =>
            {
            }, null);
        this.Close(false);
    }
}
