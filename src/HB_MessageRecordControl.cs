/*
 * Renders one row in the message list. It shows a message record's text and, once loaded, its
 * sender's profile picture. When Accept is clicked, it hands itself to the container's
 * HB_Message_Wizard.
 */
using UnityEngine;

public class HB_MessageRecordControl : MonoBehaviour {
    
    public GameObject ContainerWizard;

    public GameObject PlayerProfile_texture;
    public GameObject HeartMessage_text;
    public GameObject Accept_btn;

    public sr_MessageRecord BindingData;
    
	// Use this for initialization
	void Awake () {
        Accept_btn.RegButtonEvent(this.gameObject, UIButtonMessage.Trigger.OnClick, "Accept_btn_Click");
	}

    public void DisplayPlayerInfo(sr_MessageRecord recordGetFromServer)
    {
        string message = string.Empty;
        // msgType "0" is a received heart and "1" a heart request; any other value leaves the
        // label empty.
        switch (recordGetFromServer.msgType)
        {
            case "0":
                message = "You have received a \nheart from " + recordGetFromServer.playerName;
                break;
            case "1":
                message = "You have received a \nheart request from \n" + recordGetFromServer.playerName;
                break;
        }

        HeartMessage_text.SetLabel(message);
    }

    public void DisplayProfilePicture(sr_MessageRecord recordGetFromServer)
    {
        // Gives WaitHandle a condition that holds once the record's ProfileTexture is set, and an
        // action that draws that texture on the row and moves it 1 unit back along local Z.
        WaitHandle waitForProfilePicture = WaitHandle.WaitFor(
            delegate()
            {
                return (recordGetFromServer.ProfileTexture != null);
            },
            delegate()
            {
                PlayerProfile_texture.SetTexture(
                    recordGetFromServer.ProfileTexture,
                    "Unlit/Transparent Colored"
                );
                PlayerProfile_texture.transform.ShiftLocal_Z(-1.0f);
            });
        
    }

    #region callback
    void Accept_btn_Click()
    {
        Debug.Log("Accept_btn_Click");
        HB_Message_Wizard hb_MessageWizard = ContainerWizard.GetComponent<HB_Message_Wizard>();
        hb_MessageWizard.ReceiveMessage(this);
    }
    #endregion
}
