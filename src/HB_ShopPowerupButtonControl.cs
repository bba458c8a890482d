/*
 * A shop button for one powerup type that shows its stock count and can be locked. Locking tints
 * the background and blocks the button's click events. A click on an unlocked button is passed to
 * the redeem container. The container can call Use to select or deselect the item, reserving one
 * unit from the displayed count while selected, or call Buy to add one. The count shown is cached
 * locally and reread from the account data by RefreshDisplay.
 */
using UnityEngine;

public class HB_ShopPowerupButtonControl : JS_UIControl {

	public HB_Redeem_Wizard _Container;

	public bool Locked;

	public Color LockColor = new Color (1, 1, 1, 1);
	public Color UnlockColor = new Color (0, 0, 0, 1);

	public ShopPowerUpType _PowerupType;
	public GameObject AmountLabel;
	public GameObject Background_sprite;

	/// <summary>
	/// The displayed count equals the account stock minus one while this item is selected.
	/// </summary>
	private int cachedStockAmount;	// cache and display on screen

	[SerializeField]
	private bool beingUsed;
	public bool BeingUsed {
		get {
			return this.beingUsed;
		}
	}

	/// <summary>
	/// This editor helper points AmountLabel at a descendant named "Label"; if several exist, the
	/// last one visited wins.
	/// </summary>
	[ContextMenu ("SetLabel")]
	void SetLabelAmount () {
		transform.DepthFirstSearch ((GameObject gObj, int depth, int index) => {
			if (gObj.name == "Label"){
				AmountLabel = gObj;
			}
		});
	}

	// Use this for initialization
	void Awake () {
		// Awake replaces any inspector or initializer values, making the unlocked tint white and
		// the locked tint black.
		UnlockColor = new Color (1, 1, 1, 1);
		LockColor = new Color (0, 0, 0, 1);
		gameObject.RegButtonEvent (gameObject, UIButtonMessage.Trigger.OnClick, "ShopPowerupButtonClick");
	}

	public void Start () {
		// Start clears the selection before the first refresh, so the count shown begins as the
		// full stock.
		this.beingUsed = false;
		this.RefreshDisplay ();
		if (Locked) {
			LockButton ();
		}
		else{
			UnlockButton ();
		}

	}

	public void RefreshDisplay () {
		this.cachedStockAmount = HB_UserAccount.Instance.data.numberOfPowerupItems (this._PowerupType);
		// While selected, one unit is held back, so a stock of 3 displays as 2.
		if (this.beingUsed) {
			this.cachedStockAmount -= 1;
		}
		DisplayAmount (this.cachedStockAmount);
	}

	void LockButton () {
		this.Background_sprite.SetSpriteColorTint (this.LockColor);
		gameObject.SetBlockButtonEvent (true);
	}

	void UnlockButton () {
		this.Background_sprite.SetSpriteColorTint (this.UnlockColor);
		gameObject.SetBlockButtonEvent (false);
	}

	public bool Buy (){
		bool success = HB_UserAccount.Instance.data.buyPowerupItem (this._PowerupType);
		// Only the cached count is raised on success; the stored stock is whatever buyPowerupItem
		// recorded.
		if (success) {
			this.cachedStockAmount += 1;
			DisplayAmount (this.cachedStockAmount);
			return true;
		}
		return false;
	}

	public bool Use () {
		// Selecting needs at least one unit showing. A cached 1 becomes 0 and the checkmark
		// appears; a cached 0 returns false and changes nothing. Deselecting always succeeds and
		// gives the unit back.
		if (!this.beingUsed) {		// item was unselected
			if (this.cachedStockAmount > 0) {
				this.cachedStockAmount -= 1;
				DisplayAmount (this.cachedStockAmount);
				this.beingUsed = true;
				switchCheckmark (true);
				return true;
			}
			else{
				return false;
			}
		}
		else {		// item was selected, change to unselect
						this.beingUsed = false;
						switchCheckmark (false);
						this.cachedStockAmount += 1;
						DisplayAmount (this.cachedStockAmount);
						return true;
					}
	}

	void ShopPowerupButtonClick () {
		Debug.Log (name + " ShopPowerupButtonClick");	
		// Locked buttons ignore clicks here even if their events are not blocked.
		if (!Locked) {
			_Container.UpdatePowerUp (this);
		}
	}

	void DisplayAmount (int amount) {
		AmountLabel.SetLabel (amount.ToString ());
	}

	void switchCheckmark (bool onOff) {
		// This requires a direct child named "Checkmark"; otherwise Find returns null and this
		// line throws.
		transform.Find ("Checkmark").gameObject.SetActive (onOff);
	}

	public void flipCheckmark (){
		// Because activeInHierarchy is read, a checkmark under an inactive parent counts as off
		// and is switched on.
		bool currentState = transform.Find ("Checkmark").gameObject.activeInHierarchy;
		this.switchCheckmark (!currentState);
	}

}
