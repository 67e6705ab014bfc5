/// <summary>
/// Four parameterless void delegate types for purchase, ad-removal and video notifications.
/// </summary>
public delegate void BuyComplete();

public delegate void BuyFailed();

public delegate void RemoveAdSuccess();
public delegate void VideoCallback();
