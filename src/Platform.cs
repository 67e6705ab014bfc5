/// <summary>
/// Target platform enum: IOS is 0 and ANDROID is 1.
/// </summary>
public enum Platform
{
    IOS,
    ANDROID,
}
