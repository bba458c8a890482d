/// <summary>
/// Two obstacle sizes: Small is 0 and Large is 1.
/// </summary>
public enum HB_ObstacleType
{
	Small,
	Large,
}
