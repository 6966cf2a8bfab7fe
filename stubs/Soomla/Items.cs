// Stands in for Soomla Store: catalogue items and purchase types. Its billing answers unpaid.
namespace Soomla
{
	public abstract class SoomlaEntity
	{
		public string ID;

		protected SoomlaEntity(string id)
		{
			ID = id;
		}
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;

		/// <summary>
		/// The price argument is dropped in this stub, while Soomla keeps it in the market item of
		/// the purchase.
		/// </summary>
		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
		}
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	public class VirtualCurrency : SoomlaEntity
	{
		public VirtualCurrency(string name, string description, string itemId) : base(itemId) { }
	}

	public class PurchasableVirtualItem : SoomlaEntity
	{
		public PurchaseType PurchaseType;

		public PurchasableVirtualItem(string itemId, PurchaseType purchaseType) : base(itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrencyPack { }

	public class VirtualCategory { }
}
