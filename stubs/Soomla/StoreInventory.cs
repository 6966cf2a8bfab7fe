// Stands in for Soomla Store: balances kept in PlayerPrefs, and buying. Its billing answers unpaid.
using System;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		const string BalanceKey = "soomla.balance.";

		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BalanceKey + itemId);
		}

		public static void GiveItem(string itemId, int amount)
		{
			SoomlaEntity item = Find<SoomlaEntity>(itemId);
			if (item != null) Change(item, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			SoomlaEntity item = Find<SoomlaEntity>(itemId);
			if (item != null) Change(item, -amount);
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = Find<PurchasableVirtualItem>(itemId);
			if (item == null || item is LifetimeVG && GetItemBalance(itemId) > 0) return;
			PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
			if (price != null && GetItemBalance(price.TargetItemId) < price.Amount)
				throw new InvalidOperationException("Not enough " + price.TargetItemId + " to buy " + itemId);
			StoreEvents.OnItemPurchaseStarted(item);
			if (price != null)
			{
				TakeItem(price.TargetItemId, price.Amount);
				Debug.Log("Store: bought " + itemId + " for " + price.Amount + " " + price.TargetItemId);
			}
			else if (Billing.AnswerPaid)
			{
				Billing.Paid.Add(itemId);
				Debug.Log("Store: bought " + ((PurchaseWithMarket)item.PurchaseType).ProductId);
			}
			else
			{
				Debug.Log("Store: purchase of " + ((PurchaseWithMarket)item.PurchaseType).ProductId + " not paid");
				StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			Change(item, 1);
			StoreEvents.OnItemPurchased(item, "");
		}

		static T Find<T>(string itemId) where T : SoomlaEntity
		{
			SoomlaEntity item;
			// An unknown id or an item of the wrong type gives null here, with a log and
			// OnUnexpectedStoreError, while Soomla throws VirtualItemNotFoundException.
			if (itemId != null && SoomlaStore.Items.TryGetValue(itemId, out item) && item is T) return (T)item;
			Debug.Log("Store: unknown item " + itemId);
			StoreEvents.OnUnexpectedStoreError(0);
			return null;
		}

		static void Change(SoomlaEntity item, int amount)
		{
			int old = GetItemBalance(item.ID);
			int balance = Math.Max(0, old + amount);
			if (item is LifetimeVG) balance = Math.Min(balance, 1);
			PlayerPrefs.SetInt(BalanceKey + item.ID, balance);
			VirtualCurrency currency = item as VirtualCurrency;
			if (currency != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, balance - old);
		}
	}
}
