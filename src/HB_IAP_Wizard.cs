using UnityEngine;
using System.Collections.Generic;

public class HB_IAP_Wizard : JS_UIControl {
	public HB_IAP_BuyMode BuyMode;
	
	public GameObject Close_btn;
	public GameObject Request_btn;
	public List<HB_IAP_Choice> HB_IAP_Choices = new List<HB_IAP_Choice>(5);

	// Use this for initialization
	void Awake () {
        Request_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Request_btn_Click");
        Close_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Close_btn_Click");

        bool isLoginFacebook = false;
#if !UNITY_EDITOR
        isLoginFacebook = HB_UserAccount.Instance.HasFacebookBinding;
#endif
		
		if (isLoginFacebook==false && Request_btn != null)
		{
			Request_btn.SetActive(false);
		}
		
	}

    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);
        HB_ManagementUI.Instance.Ranking_wizard.Close(true);
        HB_ManagementUI.Instance.RightSidePanel_wizard.Close(true);
    }

	#region UI callback
	
	void Close_btn_Click()
	{
		Debug.Log("Close_btn_Click");
		
		JS_UIControl ranking_wizard = HB_ManagementUI.Instance.Ranking_wizard;
		
		HB_ManagementUI.Instance.SwitchCurrentWizard(ranking_wizard);
		OpenChildWizard(ranking_wizard);
		
		Close(false);
	}
	
	void Request_btn_Click()
	{
		Debug.Log("Request_btn_Click");
		SendRequestHeart();
	}
	
	#endregion
	
	void SendRequestHeart()
	{
		
		HB_ManagementUI.Instance.OpenChildWizard(
			HB_ManagementUI.Instance.Info_wizard
			, null
			, new Info_WizardArgs("Connecting to server. Please wait.", false)
		);
		
		MessageServices.Instance.RequestHeartFromFriends
		(
			delegate(GameObject sender, RequestArgs args, RequestResult result)
			{
				if(result.Success)
				{
					string _Body = result.www.text;
					HB_ManagementUI.Instance.OpenChildWizard(
						HB_ManagementUI.Instance.Info_wizard
						, null
						, new Info_WizardArgs("You have sent message(s) \nto request hearts.", true)
					);
				}
				else
				{
					HB_ManagementUI.Instance.OpenChildWizard(
						HB_ManagementUI.Instance.Info_wizard
						, null
						, new Info_WizardArgs("Network connection is unstable. \nPlease try again later.", true)
					);
				}
			}
		);
	}
}
