// Stands in for Soomla Store: the catalogue, restore and billing. Its billing answers unpaid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static Dictionary<string, SoomlaEntity> Items = new Dictionary<string, SoomlaEntity>();

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets assets)
		{
			foreach (VirtualCurrency c in assets.GetCurrencies()) Items[c.ID] = c;
			foreach (VirtualGood g in assets.GetGoods()) Items[g.ID] = g;
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
		}

		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			foreach (SoomlaEntity item in Items.Values)
			{
				if (Billing.Paid.Contains(item.ID))
				{
					Debug.Log("Store: restored " + item.ID);
					StoreInventory.GiveItem(item.ID, 1);
				}
			}
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	// The market's answer. Unpaid unless a test's own code sets AnswerPaid.
	public static class Billing
	{
		public static bool AnswerPaid;

		// What the market was paid for while AnswerPaid was set; kept in memory only.
		internal static readonly HashSet<string> Paid = new HashSet<string>();
	}
}
