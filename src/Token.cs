/// <summary>
/// Four token kinds valued 0 to 3: Experience, Heart, Egg, Coin.
/// </summary>
public enum Token 
{ 
	Experience, 
	Heart, 
	Egg, 
	Coin,
}
