/// <summary>
/// Data passed to a CallbackHandler when a behaviour completes.
/// </summary>
public class CallbackArg
{
}
