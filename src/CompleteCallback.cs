/// <summary>
/// Callback signature receiving a LoadingArg; the declared name is CompleteCallBack.
/// </summary>
public delegate void CompleteCallBack (LoadingArg arg);
