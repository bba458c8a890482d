/*
 * Shows one purchasable option inside an IAP wizard. It reads the owning HB_IAP_Wizard's BuyMode
 * to pick a transaction token and shows the price of the transaction at IapItemIndex for that
 * token. On click it processes that transaction on the user account and refreshes the top bar.
 * ContainerWizard must hold an HB_IAP_Wizard before Start and before any click.
 */
using UnityEngine;

public class HB_IAP_Choice : JS_UIControl {
	[SerializeField]
	protected int IapItemIndex;
	
	public GameObject ContainerWizard;
	public GameObject ExtraBonus_text;
	public GameObject ItemIcon_sprite;
	public GameObject PriceValue_text;
	public GameObject PayType_sprite;
	public GameObject Buy_btn;

	[ContextMenu("RenameField")]
	void RenameField(){
		ExtraBonus_text.name = "ExtraBonus_text";
		ItemIcon_sprite.name = "ItemIcon_sprite";
		PriceValue_text.name = "PriceValue_text";
		if(PayType_sprite)PayType_sprite.name = "PayType_sprite";
		Buy_btn.name = "Buy_btn";
	}
	
	// Use this for initialization
	void Awake () {
		Buy_btn.RegButtonEvent(
			this.gameObject
			, UIButtonMessage.Trigger.OnClick
			, "Buy_btn_Click"
		);
	}
	
	void Start () {
		InitializeDisplay();
	}
	
	void InitializeDisplay(){
		HB_IAP_Wizard ownerWizard = ContainerWizard.GetComponent<HB_IAP_Wizard>();
		
		string priceText = string.Empty;
		// If no transaction matches, priceText stays empty and the price label is cleared.
		Transaction transaction = Transaction.transactionOfTokenType(buyModeToTransactionToken(), IapItemIndex);
		if(transaction != null)
		{
			// Coin options show a dollar amount with two decimals, so 4.99 becomes "$4.99". Other
			// tokens show a whole number with group separators, so 1200 becomes "1,200" in an
			// English culture.
			if(transaction.CostToken == TransactionToken.Coin)
			{
			    priceText = "$" + transaction.CostAmount.ToString("N2");
			}
			else
			{
				priceText = transaction.CostAmount.ToString("N0");
			}
		}

		PriceValue_text.SetLabel(priceText);
	}
	
	/// <summary>
	/// Any BuyMode other than the three listed yields null.
	/// </summary>
	TransactionToken? buyModeToTransactionToken(){
		HB_IAP_Wizard ownerWizard = ContainerWizard.GetComponent<HB_IAP_Wizard>();
		switch(ownerWizard.BuyMode)
		{
		case HB_IAP_BuyMode.BuyCoin:
			return TransactionToken.Coin;
		case HB_IAP_BuyMode.BuyHeart:
			return TransactionToken.Heart;
		case HB_IAP_BuyMode.BuyEgg:
			return TransactionToken.Egg;
		}
		
		return null;
	}
	
	void Buy_btn_Click(){
		Debug.Log(this.name + " - Buy_btn_Click");
		
		TransactionToken? itemType = buyModeToTransactionToken();
		HB_UserAccount.Instance.data.processTransactionOfType(
			itemType,
			IapItemIndex);
		
		HB_TopBarPanel_Wizard topBar = HB_ManagementUI.Instance.TopBarPanel_wizard as HB_TopBarPanel_Wizard;
		topBar.RefreshDisplay();
	}
}
