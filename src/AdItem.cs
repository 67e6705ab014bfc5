/*
 * A serializable ad-config entry; AdsManager.SetAdValue reads its three network weight lists.
 */
using System;
using UnityEngine;

[Serializable]
public class AdItem
{
    public int v;
    public string g;
    public string c;
    public System.Collections.Generic.List<VersionAd> banners;
    public System.Collections.Generic.List<VersionAd> inters;
    public System.Collections.Generic.List<VersionAd> videos;
}
