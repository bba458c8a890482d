/// <summary>
/// Arguments a special behaviour reads when it starts or stacks.
/// </summary>
public class ActionArg
{
}
