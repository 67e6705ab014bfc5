/// <summary>
/// Callback signature receiving a download result as an untyped object.
/// </summary>
public delegate void WebDownloadCallback(object obj);
