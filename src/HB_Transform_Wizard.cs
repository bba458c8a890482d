/*
 * Switches the hero panel between the list of all bouncers and the player's team, filling a
 * GridRecordGenerator with one HB_HeroRecordControl per entry. The records read Mode through their
 * ContainerWizard while SetCharacter runs, so _Mode is always assigned before RefreshDisplay. Show
 * always reopens in the all-bouncers mode, the My Team button switches to the team mode, and Close
 * opens the ranking wizard and closes this one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Display my team or all bouncer record
/// </summary>
public class HB_Transform_Wizard : JS_UIControl
{
    public enum TransfromDisplayMode
    {
        Bouncer = 0,
        MyTeam = 1
    }

    [SerializeField]
    public TransfromDisplayMode _Mode = TransfromDisplayMode.Bouncer;
    public TransfromDisplayMode Mode{ get { return _Mode; }}

	
	#region UIControls
	
	public GameObject Title_sprite;
	public GridRecordGenerator MyTeam_Panel;
	public GridRecordGenerator Bouncer_Panel;
    public GameObject Close_btn;
    public GameObject MyTeam_btn;

	#endregion

	
	#region Liner Code
	void Awake()
	{
		NGUI_Extension.RegButtonEvent(Close_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Close_btn_Click");
		NGUI_Extension.RegButtonEvent(MyTeam_btn, gameObject, UIButtonMessage.Trigger.OnClick, "MyTeam_btn_Click");
		
	}
	#endregion

	#region method

	public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
	{
		base.Show(callback, parent, arg);
		// Each opening starts in the all-bouncers list, whatever mode the panel was left in.
		_Mode = TransfromDisplayMode.Bouncer;
		RefreshDisplay();
	}


	public void RefreshDisplay()
	{

		if (_Mode == TransfromDisplayMode.Bouncer)
		{
			MyTeam_btn.SetActive(true);
			Title_sprite.SelectSpriteTexture("title_bouncer");
			
			Bouncer_Panel.gameObject.SetActive(true);
			MyTeam_Panel.gameObject.SetActive(false);

            // One record is cloned for each Bouncer enum value; the loop below casts index i to
            // Bouncer, so record i shows enum value i.
            Bouncer_Panel.CloneRecordsFromMold(System.Enum.GetValues(typeof(Bouncer)).Length);
            // Records are hidden while SetCharacter fills them and shown again afterwards.
            foreach (GameObject record in Bouncer_Panel.Records)
            {
                record.SetActive(false);
            }
			
			for(int i=0, total = System.Enum.GetValues(typeof(Bouncer)).Length; i<total; i++)
			{
				Bouncer bouncer= (Bouncer)i;
				Bouncer_Panel.Records[i].GetComponent<HB_HeroRecordControl>().SetCharacter(bouncer);
			}

            foreach (GameObject record in Bouncer_Panel.Records)
            {
                record.SetActive(true);
            }
		}
		else if (_Mode == TransfromDisplayMode.MyTeam)
		{
			MyTeam_btn.SetActive(false);
			Title_sprite.SelectSpriteTexture("title_myteam");
			
			Bouncer_Panel.gameObject.SetActive(false);
			MyTeam_Panel.gameObject.SetActive(true);

            List<Bouncer> data_list = HB_UserAccount.Instance.data.getUnlockedBouncers();
            Bouncer bUsing = HB_UserAccount.Instance.data.UsingBouncer;
            // The bouncer in use is left out of the team list; with four unlocked bouncers and one
            // in use, three records are made.
            data_list.Remove(bUsing);
			MyTeam_Panel.CloneRecordsFromMold(data_list.Count);
			
            int i=0;
            foreach(Bouncer bouncer in data_list)
			{
                MyTeam_Panel.Records[i].GetComponent<HB_HeroRecordControl>().SetCharacter(bouncer);
                i++;
			}


		}
		
	}
	
	public void Close_btn_Click()
	{
		Debug.Log("Close_btn_Click");
		
		// change ui
		JS_UIControl rankingWizard = HB_ManagementUI.Instance.Ranking_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard(rankingWizard);
		
		WizardResultCallback callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
		};
		// The ranking wizard is opened before Close, so the panel is replaced rather than left
		// empty.
		OpenChildWizard(rankingWizard, callback, null);


		Close();
	}
	
	public void MyTeam_btn_Click()
	{
		Debug.Log("MyTeam_btn_Click");
		_Mode = TransfromDisplayMode.MyTeam;
		RefreshDisplay();
	}

	#endregion
}
