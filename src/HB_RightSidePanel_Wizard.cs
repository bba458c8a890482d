/*
 * A side panel that shows the stage and bouncer currently chosen, read from the session and
 * account singletons. It redraws on Start and after every Show. The start button opens the redeem
 * wizard as a child. The bouncer button hides this panel and opens the transform wizard.
 */
using UnityEngine;

public class HB_RightSidePanel_Wizard : JS_UIControl {

	public GameObject New_sprite;
	public GameObject Stage_text;
	[SerializeField]
	private string _Stage;

	public GameObject SelectedCharater_sprite;
	[SerializeField]
	private Bouncer _Animal;

	public GameObject Start_btn;
	public GameObject Bouncer_btn;

	/// <summary>
	/// These are the atlases searched for the hero sprite name chosen in SetSelectedCharacter.
	/// </summary>
	public GameObject[] HeroAltasCollection = new GameObject[0] {};

	// Use this for initialization
	void Awake () {

		Start_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Start_btn_Click");
		Bouncer_btn.RegButtonEvent (this.gameObject, UIButtonMessage.Trigger.OnClick, "Bouncer_btn_Click");

	}

	void Start () {
		this.RefreshDisplay ();
	}

	public override void Show (WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
	{
		base.Show (callback, parent, arg);
		this.RefreshDisplay ();
	}

	void SetStage (int main, int sub){
		// The sub-stage index is shown one-based, so main 1 and sub 4 display "1 - 5".
		string textToSet = main.ToString () + " - " + (sub + 1).ToString ();

		Stage_text.SetLabel (textToSet);
	}

	[ContextMenu ("TestSetStage")]
	void TestSetStage () {
		this.SetStage (1, 4);
	}

	void SetSelectedCharacter (Bouncer animal)
	{
		// The Bouncer enum value indexes the lookup map directly, so every Bouncer value needs an
		// entry.
		string spriteName = CharacterSpriteLookupTable.HeroImageSprite_Map[(int)animal];

		SelectedCharater_sprite.SelectSpriteTexture (this.HeroAltasCollection, spriteName);
	}

	[ContextMenu ("TestSetSelectedCharacter")]
	void TestSetSelectedCharacter () {

		this.SetSelectedCharacter (this._Animal);
	}

	/// <summary>
	/// Both values are read fresh on each call; nothing here caches the stage or the bouncer.
	/// </summary>
	public void RefreshDisplay() {

		int main = HB_CurrentSession.Instance.MainStageSelected;
		int sub = HB_CurrentSession.Instance.SubStageSelected;
		SetStage (main, sub);

		Bouncer animal  = HB_UserAccount.Instance.data.UsingBouncer;
		this.SetSelectedCharacter (animal);
	}

	void Start_btn_Click () {
		Debug.Log ("Start_btn_Click");

		JS_UIControl wizard = HB_ManagementUI.Instance.Redeem_wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		WizardResultCallback Callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
			
		};	
		OpenChildWizard (wizard, Callback, null);
	}

	void Bouncer_btn_Click () {
		Debug.Log ("Bouncer_btn_Click");

		JS_UIControl wizard = HB_ManagementUI.Instance.Transform_Wizard;
		HB_ManagementUI.Instance.SwitchCurrentWizard (wizard);

		WizardResultCallback Callback = delegate(JS_UIControl parent, JS_WizardArg args, WizardResult result) {
			
		};	

		// Only this handler deactivates the panel before opening its child; Start_btn_Click leaves
		// it visible.
		this.gameObject.SetActive (false);
		OpenChildWizard (wizard, Callback, null);
	}

	/// <summary>
	/// The empty override means any result from a child wizard is ignored by this panel.
	/// </summary>
	protected override void ProcessChildResult(WizardResult reuslt) {

	}

}
