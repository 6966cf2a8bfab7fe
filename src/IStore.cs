using Soomla.Store;

/// <summary>
/// Shortcuts over StoreInventory for the game's item ids.
/// </summary>
public static class IStore
{
	public static int GetBalance(string itemId)
	{
		return StoreInventory.GetItemBalance(itemId);
	}

	public static void Give(string itemId, int amount)
	{
		StoreInventory.GiveItem(itemId, amount);
	}

	public static void Take(string itemId, int amount)
	{
		StoreInventory.TakeItem(itemId, amount);
	}

	/// <summary>
	/// A lifetime good is owned once its balance is above 0.
	/// </summary>
	public static bool IsPurchased(string itemId)
	{
		return StoreInventory.GetItemBalance(itemId) > 0;
	}

	public static void Buy(string itemId)
	{
		StoreInventory.BuyItem(itemId);
	}
}
