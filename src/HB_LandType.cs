/// <summary>
/// Two land kinds; the magic herb crashes only into Sky land.
/// </summary>
public enum HB_LandType {
	Ground,
	Sky,
}
