/// <summary>
/// Seven item kinds, None at 0 through Egg at 6.
/// </summary>
public enum HB_ItemType 
{
	None,
	GoldCoin,
	SilverCoin,
	BrownNut,
	OrangeNut,
	PurpleNut,
	Egg,
}
