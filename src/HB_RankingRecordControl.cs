/*
 * Drives one row of the ranking list. It shows the rank as a crown icon for places 1–3 or as a
 * number otherwise, and it fills in the hero sprite, name, score and profile picture from an
 * sr_RankingRecord. Send Heart clicks go to the HB_Ranking_Wizard found on ContainerWizard. The
 * row and its record are linked through BindingData here and BindingControl on the record. Two
 * editor context-menu helpers help set up the prefab: one prints switch cases for the public
 * GameObject fields, and the other fills those fields by matching child object names.
 */
using UnityEngine;
using System.Reflection;
using HeroBouncerV3;

public class HB_RankingRecordControl : MonoBehaviour
{
    public const string RankIconImg_1 = "crown_1";
    public const string RankIconImg_2 = "crown_2";
    public const string RankIconImg_3 = "crown_3";

    public sr_RankingRecord BindingData = null;

    public GameObject ContainerWizard;
    public GameObject RankIcon_sprite;
    public GameObject Rank_text;
    public GameObject PlayerProfile_texture;
    public GameObject PlayerHero_sprite;
    public GameObject PlayerName_text;
    public GameObject PlayerScore_text;
    
    public GameObject HeartOff_sprite;
    public GameObject SendHeart_btn;

    /// <summary>
    /// Editor helper that builds one "case" line per public GameObject field and logs the text, in
    /// the same shape as the switch in LinkUpReference.
    /// </summary>
    [ContextMenu("ReflectStringForSwitch")]
    void ReflectStringForSwitch()
    {
        FieldInfo[] fieldInfos = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        string returnResult = string.Empty;

        foreach(FieldInfo _info in fieldInfos)
        {
            if(_info.FieldType.Name == "GameObject")
            {
                string name = _info.Name;
                returnResult += "case \"" + name + "\":" + "\t" + name + " = gObj; break;\n";
            }
        }

        Debug.Log(returnResult);
    }

    [ContextMenu("LinkUpReference")]
    void LinkUpReference()
    {
        // Walks the child hierarchy depth first and assigns each field whose name matches a child
        // object's name; children with other names are ignored.
        transform.DepthFirstSearch(
            (GameObject gObj, int depth, int index) =>
            {
                switch(gObj.name)
                {
                    case "ContainerWizard":    ContainerWizard = gObj; break;
                    case "RankIcon_sprite":    RankIcon_sprite = gObj; break;
                    case "Rank_text":  Rank_text = gObj; break;
                    case "PlayerProfile_texture":    PlayerProfile_texture = gObj; break;
                    case "PlayerHero_sprite":  PlayerHero_sprite = gObj; break;
                    case "PlayerName_text":    PlayerName_text = gObj; break;
                    case "PlayerScore_text":   PlayerScore_text = gObj; break;
                    case "SendHeart_btn":  SendHeart_btn = gObj; break;
                    default:   break;
                }
            }, 0, 0);
    }

	void Awake()
	{
		// The click reaches SendHeart_btn_Click by its name string, so that method must keep its
		// name.
		NGUI_Extension.RegButtonEvent(SendHeart_btn, this.gameObject, UIButtonMessage.Trigger.OnClick, "SendHeart_btn_Click");
	}

    /// <summary>
    /// Ranks 1, 2 and 3 blank the number label and select the matching crown sprite. Any other rank
    /// writes the number into the label, and show3only hides both the icon and the label. So
    /// DisplayRank(7, true) shows nothing, while DisplayRank(7, false) shows the icon and the text
    /// "7".
    /// </summary>
    public void DisplayRank(int rank, bool show3only)
    {
        switch (rank)
        {
            case 1:
                NGUI_Extension.SetSpriteOnOff(RankIcon_sprite, true);
                NGUI_Extension.SetLabel(Rank_text, string.Empty);
                NGUI_Extension.SelectSpriteTexture(RankIcon_sprite, HB_RankingRecordControl.RankIconImg_1, true); break;
            case 2:
                NGUI_Extension.SetSpriteOnOff(RankIcon_sprite, true);
                NGUI_Extension.SetLabel(Rank_text, string.Empty);
                NGUI_Extension.SelectSpriteTexture(RankIcon_sprite, HB_RankingRecordControl.RankIconImg_2, true); break;
            case 3:
                NGUI_Extension.SetSpriteOnOff(RankIcon_sprite, true);
                NGUI_Extension.SetLabel(Rank_text, string.Empty);
                NGUI_Extension.SelectSpriteTexture(RankIcon_sprite, HB_RankingRecordControl.RankIconImg_3, true); break;

            default:
                {
                    NGUI_Extension.SetSpriteOnOff(RankIcon_sprite, !show3only);
                        if(Rank_text != null)
                            Rank_text.SetActive(!show3only);

                    NGUI_Extension.SetLabel(Rank_text, rank.ToString());
                }
                break;
        }
    }

    public void DisplayRankNumber(int rank)
    {
        NGUI_Extension.SetLabel(Rank_text, rank.ToString());
    }

    public void DisplayPlayerInfo(sr_RankingRecord recordGetFromServer)
    {
        // The sprite name is the lookup entry for usingBouncerID with the small-image suffix
        // appended.
        string heroSprite = CharacterSpriteLookupTable.HeroImageSprite_Map[recordGetFromServer.usingBouncerID] + CharacterSpriteLookupTable.C_SubfixForSmallImage;
        NGUI_Extension.SelectSpriteTexture(this.PlayerHero_sprite, heroSprite, true);

        NGUI_Extension.SetLabel(PlayerName_text, recordGetFromServer.playerName);

        // Negative experience is shown as 0. The "N0" format adds group separators and no
        // decimals, so 12345 becomes "12,345" under an English culture.
        int playerScore = Mathf.Max(0, recordGetFromServer.experience);
        NGUI_Extension.SetLabel(PlayerScore_text, playerScore.ToString("N0"));

        // The send button follows the record's ready flag. On the player's own row, matched by
        // Facebook ID, both the button and the heart-off sprite are hidden instead.
        if (SendHeart_btn != null)
            SendHeart_btn.SetActive(recordGetFromServer.ready);

        if (HB_UserAccount.Instance.data.FacebookID == recordGetFromServer.facebookID)
        {
            if (SendHeart_btn != null)
                SendHeart_btn.SetActive(false);

            if (HeartOff_sprite != null)
                HeartOff_sprite.SetActive(false);
        }
    }

    public void DisplayProfilePicture(sr_RankingRecord recordGetFromServer)
    {
        // Defers until ProfileTexture is non-null, then applies it with the "Unlit/Transparent
        // Colored" shader and shifts the picture by -1 on local Z.
        WaitHandle.WaitFor(() => recordGetFromServer.ProfileTexture != null, () =>
        {
            NGUI_Extension.SetTexture(PlayerProfile_texture, recordGetFromServer.ProfileTexture, "Unlit/Transparent Colored");
            PlayerProfile_texture.transform.ShiftLocal_Z(-1);
        });
    }
	
    void SendHeart_btn_Click()
	{
		Debug.Log(this.name + " - SendHeart_btn_Click");

        // ContainerWizard must carry HB_Ranking_Wizard, which sends the heart for this row.
        HB_Ranking_Wizard parentWizard = ContainerWizard.GetComponent<HB_Ranking_Wizard>();
        parentWizard.SendHeart(this);
	}
}
