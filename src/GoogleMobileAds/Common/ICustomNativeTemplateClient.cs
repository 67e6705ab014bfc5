using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Read access to a loaded custom native ad's assets by name.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);

        // Calls that the plugin explicitly needs to make on the proxy
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
