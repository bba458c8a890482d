/*
 * Shows the player's ranking record next to another player's: each record taken from
 * RankingServices is first bound to its control, then that control draws rank number, player info
 * and profile picture.
 */
using UnityEngine;
using HeroBouncerV3;

public class HB_RankUp_Wizard : JS_UIControl
{
	public HB_RankingRecordControl MyRecordControl;
	public HB_RankingRecordControl OtherRecordControl;

    [ContextMenu("Display")]
	public void Display(){
		sr_RankingRecord myData = RankingServices.Instance.MyRecord;
		sr_RankingRecord otherData = RankingServices.Instance.OtherRecord;
		
		// Binding comes first, so each record is tied to the control that displays it.
		myData.BindingControl = MyRecordControl;
		otherData.BindingControl = OtherRecordControl;
		
		MyRecordControl.DisplayRankNumber(myData.rank); 
		MyRecordControl.DisplayPlayerInfo(myData);
		MyRecordControl.DisplayProfilePicture(myData);
		
		OtherRecordControl.DisplayRankNumber(otherData.rank);
		OtherRecordControl.DisplayPlayerInfo(otherData);
		OtherRecordControl.DisplayProfilePicture(otherData);

	}
}
