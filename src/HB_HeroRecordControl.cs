/*
 * Drives one hero record card in the hero-selection grid: SetCharacter fills name, animal,
 * picture, level and ability for a Bouncer, and SetLevel then chooses which button group (buy,
 * upgrade, full, reserve) is shown. The record reads the Mode of the HB_Transform_Wizard on
 * ContainerWizard to act differently in the all-bouncers list and the my-team list. One static
 * field, shared by every record, tracks which card carries the selection border, so selecting a
 * card clears the border on the previous one. Buy, upgrade and select requests go to the user
 * account, and the card and the top bar or right panel are refreshed only when the account returns
 * true.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Bouncer Record Control
/// 於選擇英雄 是所使用的Record
/// </summary>
public class HB_HeroRecordControl : MonoBehaviour
{
	/// <summary>
	/// The hero this card shows; SetCharacter sets it, and the click handlers, the price lookup and
	/// SetLevel all read it.
	/// </summary>
	[SerializeField] private Bouncer _Bouncer;
	
	/// <summary>
	/// Shared by all record instances, so only one card at a time is treated as selected; null
	/// until some card is selected.
	/// </summary>
	static private HB_HeroRecordControl selected;
	
	#region UIControls

	public GameObject ContainerWizard;//透過此物件達到動態切換MyTeam和Bouncer

	public GameObject HeroName_text;
	
	public GameObject Animal_text;
	
	public GameObject Animal_sprite;
	
	public GameObject Ability_text;

	// group 1 - not use or unlock cases

	public GameObject Buy_Group;
	public GameObject Buy_btn;
	public GameObject BuyPrice_text;

	// group 2 - have use or unlock cases

	public GameObject Upgrade_Group;
	public GameObject Upgrade_btn;
	public GameObject UpgradePrice_text;

	public GameObject FullUpgrade_sprite;

	public GameObject Reserve_btn;

    public GameObject[] Level_1to5_cells_sprite;
	public GameObject LevelNumber_text;

	public GameObject LockIcon_sprite;
    public GameObject Lock_bg_sprite;
    public GameObject Unlock_bg_sprite;
	public GameObject[] HeroAltasCollection = new GameObject[0];

	public GameObject SelectionBoarder_sprite;

	#endregion
	
	#region Liner Code

	/// <summary>
	/// The handlers are bound by method-name strings, so renaming Buy_btn_Click, Upgrade_btn_Click
	/// or Reserve_btn_Click stops the buttons from reaching them.
	/// </summary>
	void Awake()
	{
		NGUI_Extension.RegButtonEvent(Buy_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Buy_btn_Click");
		NGUI_Extension.RegButtonEvent(Upgrade_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Upgrade_btn_Click");
		NGUI_Extension.RegButtonEvent(Reserve_btn, gameObject, UIButtonMessage.Trigger.OnClick, "Reserve_btn_Click");
	}
	#endregion


	#region methond
	#region automatic code "mouse over sprite display the sprite name" function
	/***********************************************************************
 * This region's code is experimental and special purpose on some cases.
 * It can massively produce automatic code which is for the certain reference linked-up,
 * and restore back by me.
 * This region's  code may be removed when others developer take a look in which will confuse others
 * description
	 * ReflectStringForSwitch --- automatic produce "string-s'switch' statement" for find game object and assignning the reference
	 *
	 * public static void DepthFirstSearch(Transform root, WorkOnGameObjectHandler handler)
	 * 
	 * LinkUpReference --- codes which will be run in roll under each "depth-first-search" in this area.
	 * example: 
	       Unnamed_sprite = gObj;
		   Unnamed_text = gObj;
	 * 
	 * **********************************************************************/
	[ContextMenu("ReflectStringForSwitch")]
	private void ReflectStringForSwitch(){
		// Only public instance fields are listed; the two GameObject[] fields have the type name
		// "GameObject[]" and fail the check below, so they get no case.
		FieldInfo[] fi = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
		string buf = string.Empty;
		foreach(FieldInfo f in fi){
			if(f.FieldType.Name == "GameObject"){
				string fName = f.Name;

				// Emits one switch case per field, e.g. "case \"Buy_btn\":\tBuy_btn = gObj;
				// break;", in the form used inside LinkUpReference.
				buf += "case \"" + fName + "\":\t" + fName + " = gObj; break;\n";
			}
			
		}
		Debug.Log(buf);
	}
	[ContextMenu("LinkUpReference")]
	private void LinkUpReference(){

		// The delegate runs for each object the search visits and assigns a field when the
		// object's name matches; if two children share a name, the one visited last is kept.
		CustomExtension.DepthFirstSearch(transform, delegate(GameObject gObj, int depth, int index) {
			switch (gObj.name) {
case "ContainerWizard":	ContainerWizard = gObj; break;
case "HeroName_text":	HeroName_text = gObj; break;
case "Animal_text":	Animal_text = gObj; break;
case "Animal_sprite":	Animal_sprite = gObj; break;
case "Ability_text":	Ability_text = gObj; break;
case "Buy_Group":	Buy_Group = gObj; break;
case "Buy_btn":	Buy_btn = gObj; break;
case "BuyPrice_text":	BuyPrice_text = gObj; break;
case "Upgrade_Group":	Upgrade_Group = gObj; break;
case "Upgrade_btn":	Upgrade_btn = gObj; break;
case "UpgradePrice_text":	UpgradePrice_text = gObj; break;
case "FullUpgrade_sprite":	FullUpgrade_sprite = gObj; break;
case "Reserve_btn":	Reserve_btn = gObj; break;
case "LevelNumber_text":	LevelNumber_text = gObj; break;
case "LockIcon_sprite":	LockIcon_sprite = gObj; break;
case "Lock_bg_sprite":	Lock_bg_sprite = gObj; break;
case "Unlock_bg_sprite":	Unlock_bg_sprite = gObj; break;
case "SelectionBoarder_sprite":	SelectionBoarder_sprite = gObj; break;

				default: break;
			}

		});

	}
	#endregion


	/// <summary>
	/// Must be called before the buttons are used, since it sets _Bouncer; the Bouncer value
	/// doubles as the index into the display-content and sprite tables.
	/// </summary>
	public void SetCharacter(Bouncer bouncer)
	{
		_Bouncer = bouncer;
		
		int bouncerIndex = (int)bouncer;
		
		HeroName_text.SetLabel(bouncer.ToString());
		Animal_text.SetLabel(UIDisplayContent.Instance.CharacterDisplayContents[bouncerIndex].Animal);

        string sprite_name = CharacterSpriteLookupTable.HeroImageSprite_Map[bouncerIndex];
        NGUI_Extension.SelectSpriteTexture(Animal_sprite, HeroAltasCollection, sprite_name);
		
		int levelOfBouncer = HB_UserAccount.Instance.data.levelOfBouncer(bouncer); //英雄擁有等級，可能等於0
		// Levels 0 and 1 both map to ability entry 0; level 3 reads entry 2.
		int level_index = Mathf.Max(0, levelOfBouncer - 1); //0以下都歸0
		// SetLevel also picks the button group for the current mode.
		SetLevel(levelOfBouncer);
		
        Ability_text.SetLabel (UIDisplayContent.Instance.CharacterDisplayContents[bouncerIndex].CharacterAbility[level_index]);


		// based on display mode to arrange ui
		HB_Transform_Wizard tw = ContainerWizard.GetComponent<HB_Transform_Wizard>();
		if (tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.Bouncer)
		{
			// Check Selection board;
			Bouncer bouncerUsing = HB_UserAccount.Instance.data.UsingBouncer;
			// In the all-bouncers list, the card of the bouncer in use gets the border and becomes
			// the shared selection.
			if (bouncerUsing == _Bouncer)
			{	
				SelectionBoarder_sprite.SetSpriteOnOff(true);
				selected = this;		
			}
			else
			{
				SelectionBoarder_sprite.SetSpriteOnOff(false);
			}
			
		} 
		else if ( tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.MyTeam)
		{	// Check Selection board; 
			Bouncer? bouncerTeam = HB_UserAccount.Instance.data.TeamMember;
			// TeamMember is nullable; comparing a null value to _Bouncer is false, so no card is
			// marked before a team member exists.
			if ( bouncerTeam == _Bouncer && bouncerTeam != null){ // bouncerTeam != null, not existing one player occur on screen at the first time after bootup game.
				SelectionBoarder_sprite.SetSpriteOnOff(true);
				selected = this;	
			}
		}
		
	
	}

	/// <summary>
	/// Selection by clicking only acts in the all-bouncers list; in the my-team list the Reserve
	/// button is used instead.
	/// </summary>
	public void TryToSelect(HB_HeroSelectionRegion selection)
	{
		HB_Transform_Wizard tw = ContainerWizard.GetComponent<HB_Transform_Wizard>();
		
		if (tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.Bouncer)
		{
            Debug.Log("TryToSelect: " + name);
            // The account decides whether the bouncer can be used; the border and the shared
            // selection change only when it returns true.
            if (selected != this && HB_UserAccount.Instance.data.useBouncer(_Bouncer) == true )
			{
                if (selected != null)
                {
                    selected.SelectionBoarder_sprite.SetSpriteOnOff(false);
                }
                SelectionBoarder_sprite.SetSpriteOnOff(true);
                selected = this;
                

				// The right side panel shows the used bouncer, so it is redrawn after the change.
				HB_RightSidePanel_Wizard rsp = (HB_RightSidePanel_Wizard)HB_ManagementUI.Instance.RightSidePanel_wizard;
				rsp.RefreshDisplay();
		}
			
		}

		
	}
	

	
	#endregion
	

	
	#region Group 1 methods
	private void SetBuyPrice(int price)
	{
		// "N0" adds group separators and drops decimals, e.g. 12500 becomes "12,500" under an
		// English culture.
		string priceString = price.ToString("N0");
		BuyPrice_text.SetLabel(priceString);
	}
	
	void Buy_btn_Click()
	{
		// block when mytean case
		HB_Transform_Wizard tw = ContainerWizard.GetComponent<HB_Transform_Wizard>();
		// Buying is ignored in the my-team list.
		if (tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.MyTeam)
		{
			return;
		}

		
		Debug.Log(name + "  Buy_btn_Click");
		// When unlocking with eggs succeeds, the egg count in the top bar changes and SetLevel
		// moves the card from the buy group to the upgrade group.
		if ( HB_UserAccount.Instance.data.unlockBouncerWithEggs(_Bouncer) == true)
		{
			HB_TopBarPanel_Wizard tbp = (HB_TopBarPanel_Wizard)HB_ManagementUI.Instance.TopBarPanel_wizard;
			tbp.RefreshDisplay();
			
			SetLevel (HB_UserAccount.Instance.data.levelOfBouncer(_Bouncer));
		}
		
	}
	#endregion
	
	#region Group 2 methods
	private void SetUpdatePrice(int price)
	{
		string priceString = price.ToString("N0");
		UpgradePrice_text.SetLabel(priceString);
	}
	
	void Upgrade_btn_Click()
	{
		// block when mytean case
		HB_Transform_Wizard tw = ContainerWizard.GetComponent<HB_Transform_Wizard>();
		if (tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.MyTeam)
		{
			return;
		}

		Debug.Log(name + "  Upgrade_btn_Click");
		// Upgrading spends coins; the top bar and the record (level and ability) are refreshed only
		// when the account accepts it.
		if ( HB_UserAccount.Instance.data.levelUpBouncer(_Bouncer) == true)
		{
			HB_TopBarPanel_Wizard tbp = (HB_TopBarPanel_Wizard)HB_ManagementUI.Instance.TopBarPanel_wizard;
			tbp.RefreshDisplay();
			
			// SetCharacter, not only SetLevel, is called so the ability text also follows the new
			// level.
			SetCharacter (_Bouncer);
		}
		
	}
	
	#region Group 1, Group2, Group 3




	/// <summary>
	/// Each call first hides all groups and shows the unlocked background, then enables the group
	/// for the code: 'b' buy, 'u' upgrade, 'f' fully upgraded, 'r' reserve.
	/// </summary>
	void buttonGroupSwitcher(char buf) //str for "switch" statement
	{		
		Buy_Group.SetActive(false);
		Upgrade_Group.SetActive(false);
		FullUpgrade_sprite.SetActive(false);	
		SetLock(false);
		
		switch(buf)
		{
				
		case 'b':
						
			// Unlock prices in eggs are indexed by the Bouncer value; the buy state also shows the
			// lock icon.
			SetBuyPrice( HB_UserAccount.Instance.data.StaticData.BouncerUnlockEggs[(int)_Bouncer] );
			Buy_Group.SetActive(true);
			SetLock(true);
			break;
			
		case 'u':

			// The coin table holds five entries per bouncer, indexed by the current level: a
			// bouncer with value 2 at level 3 reads entry 2*5+3 = 13.
			int i = (int)_Bouncer * 5 + HB_UserAccount.Instance.data.levelOfBouncer(_Bouncer);
			SetUpdatePrice(HB_UserAccount.Instance.data.StaticData.BouncerLevelUnlockCoins[i]);
			Upgrade_Group.SetActive(true);

			break;
			
		case 'f':
		
			FullUpgrade_sprite.SetActive(true);

			break;
			
		case 'r':

			SetLock(false);
			Buy_Group.SetActive(false);
			Upgrade_Group.SetActive(false);
			FullUpgrade_sprite.SetActive(false);
			Reserve_btn.SetActive(true);
			break;
			
		}
		
	}
	#endregion
	#endregion
	
	#region Group 3 methods
	/// <summary>
	/// Has no mode check of its own; the Reserve button is only shown through the 'r' group in the
	/// my-team list.
	/// </summary>
	public void Reserve_btn_Click()
	{
		Debug.Log(name + "  Reserve_btn_Click");
		// useTeamMember decides whether the swap happens; the border moves only on success.
		if (selected != this &&  HB_UserAccount.Instance.data.useTeamMember(_Bouncer) == true )
		{
            if (selected != null)
            {
                selected.SelectionBoarder_sprite.SetSpriteOnOff(false);
            }
            SelectionBoarder_sprite.SetSpriteOnOff(true);

            selected = this;
        }
		
	}
	#endregion

	
	#region Miscellaneous method
	public void SetLevel(int level)
	{
		int displayLevel = level;
		// A locked hero (level 0) is still drawn as Lv.1 with one cell.
		if( level == 0)
		{
			displayLevel = 1;
		}
		
		//曼瑪
		if(_Bouncer == Bouncer.Mama && level != 0 )
		{
			displayLevel = 5; //曼瑪
		}

		LevelNumber_text.SetLabel("Lv." + displayLevel.ToString());

		for(int i=0, num=Level_1to5_cells_sprite.Length; i<num ; i++)
		{
			// Cell i is shown when i is below the shown level, e.g. level 3 lights cells 0, 1 and
			// 2.
			bool status =  (i < displayLevel);
			Level_1to5_cells_sprite[i].SetActive(status);
		}

		
		// based on display mode to arrange ui
		HB_Transform_Wizard tw = ContainerWizard.GetComponent<HB_Transform_Wizard>();
		if (tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.Bouncer)
		{
			//switch buttom
			if (level == 5 )
			{
				buttonGroupSwitcher('f');
			}
			else if (level == 0 )
			{
				buttonGroupSwitcher('b');
			}
			else if (_Bouncer == Bouncer.Mama)
			{
				buttonGroupSwitcher('f');
			}
			else
			{
				buttonGroupSwitcher ('u');
			}
		} 
		else if ( tw.Mode == HB_Transform_Wizard.TransfromDisplayMode.MyTeam)
		{
			//switch buttom
			buttonGroupSwitcher('r');
		}
		
	
	}
	
	public void SetLock(bool locked)
	{
		// The locked and unlocked backgrounds are always set to opposite states.
		LockIcon_sprite.SetActive(locked);
        Lock_bg_sprite.SetActive(locked);
        Unlock_bg_sprite.SetActive(!locked);
	}
	
	
	#endregion

}
