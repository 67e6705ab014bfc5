/// <summary>
/// Callback signature taking one bool that reports whether authentication succeeded.
/// </summary>
public delegate void AuthenticateCallBack(bool success);
