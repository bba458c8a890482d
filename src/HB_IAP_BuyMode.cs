/// <summary>
/// Three purchase modes for eggs, coins or hearts, valued 0 to 2.
/// </summary>
public enum HB_IAP_BuyMode 
{
	BuyEgg,
	BuyCoin,
	BuyHeart,
}
