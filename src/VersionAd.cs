/// <summary>
/// Serializable struct holding integers i and a and a string n.
/// </summary>
[System.Serializable]
public struct VersionAd
{
    public int     i;
    public string  n;
    public int     a;

}
