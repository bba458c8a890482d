/// <summary>
/// Carries one loading message text as a public field.
/// </summary>
public class LoadingArg
{
    public string LoadingMsg;
}
