/// <summary>
/// Two purchasable item slots; ITEM_NUM equals 2, the count before it.
/// </summary>
public enum IAP_ITEM
{
    ITEM_1,

    ITEM_2,

    ITEM_NUM,
}
