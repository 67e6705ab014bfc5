using System.IO;
using System.Text;
using UnityEngine.Networking;

/// <summary>
/// Keeps the response body as it arrives; GetContent reads it back as UTF-8 text.
/// </summary>
public class DownloadHandlerJson : DownloadHandlerScript
{
    private MemoryStream body = new MemoryStream();

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        body.Write(data, 0, dataLength);
        return true;
    }

    public static string GetContent(UnityWebRequest www)
    {
        DownloadHandlerJson handler = (DownloadHandlerJson)www.downloadHandler;
        return Encoding.UTF8.GetString(handler.body.ToArray());
    }
}
