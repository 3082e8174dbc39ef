using Soomla.Store;

/// <summary>
/// Short calls over Soomla's StoreInventory. Item IDs are those of IStoreCredits; "vc" is the
/// currency.
/// </summary>
public static class IStore
{
    public static int GetBalance(string id)
    {
        return StoreInventory.GetItemBalance(id);
    }

    public static void Give(string id, int amount)
    {
        StoreInventory.GiveItem(id, amount);
    }

    public static void Take(string id, int amount)
    {
        StoreInventory.TakeItem(id, amount);
    }

    /// <summary>
    /// An item counts as purchased while the store holds at least one of it.
    /// </summary>
    public static bool IsPurchased(string id)
    {
        return StoreInventory.GetItemBalance(id) > 0;
    }
}
