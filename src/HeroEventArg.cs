/// <summary>
/// Data carried by hero action events.
/// </summary>
public class HeroEventArg
{
}
