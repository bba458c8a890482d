/// <summary>
/// Money takes slot 0 here; Heart, Egg and Coin keep values 1 to 3.
/// </summary>
public enum TransactionToken 
{ 
	Money, 
	Heart, 
	Egg, 
	Coin,
}
