/// <summary>
/// Two checkpoint kinds: StartEscape is 0 and FinalStand is 1.
/// </summary>
public enum HB_CheckPointType
{
	StartEscape,
	FinalStand,
}
