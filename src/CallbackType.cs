/// <summary>
/// Two callback kinds: RewardCallback is 0 and ReliveCallBack is 1.
/// </summary>
public enum CallbackType
{
    RewardCallback,

    ReliveCallBack
}
