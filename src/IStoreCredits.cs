using UnityEngine;
using Soomla.Store;

/// <summary>
/// Asset catalogue handed to SoomlaStore.Initialize: one currency, one ad-removal good and fifteen
/// characters, with no currency packs or categories.
/// </summary>
public class IStoreCredits : IStoreAssets
{
    /// <summary>
    /// Soomla compares this number between runs to decide whether stored item metadata must be
    /// refreshed, so bump it whenever the catalogue changes.
    /// </summary>
    public int GetVersion()
    {
        return 0;
    }
    
    /// <summary>
    /// Only this currency can be earned or spent, and its item id "vc" must match
    /// IStoreIDS.VIRTUAL_CURRENCY.
    /// </summary>
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[]{VIRTUAL_CURRENCY};
    }

	/// <summary>
	/// Every good sold must be listed here; a good that is declared but left out of this array is
	/// unknown to the store.
	/// </summary>
	public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] {NO_ADS_LTVG, CHAR_0, CHAR_1, CHAR_2, CHAR_3, CHAR_4, CHAR_5, CHAR_6, CHAR_7, CHAR_8, CHAR_9, CHAR_10, CHAR_11, CHAR_12, CHAR_13, CHAR_14};
    }

	/// <summary>
	/// Currency packs are empty, so gems are never bought with money and only come from
	/// IncentiveService rewards.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] {};
    }

	public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[]{};
    }


    /** Static Final Members **/

    public static VirtualCurrency VIRTUAL_CURRENCY = new VirtualCurrency(
        "Crrency",                             // name
        "",                                    // description
        "vc"                                   // item id
        );


    /// <summary>
    /// Lifetime good bought with real money; the market product id is BUILD_ID followed by
    /// ".removead", which must match the product configured in the app stores.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
        "No Ads",                               // name
        "No More Ads!",                         // description
        ".removead",                            // item id
		new PurchaseWithMarket(IStoreIDS.BUILD_ID + IStoreIDS.REMOVE_AD,0.99)
        );


    /// <summary>
    /// Each character is a lifetime good costing 100 "vc"; the price here should agree with
    /// GlobalData.ItemPrice, which decides when the unlock button appears.
    /// </summary>
    public static VirtualGood CHAR_0 = new LifetimeVG(
        "Character",                            // name
        "",                                     // description
        "char0",                                // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_1 = new LifetimeVG(
        "Character",                          // name
        "",                                   // description
        "char1",                              // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_2 = new LifetimeVG(
        "Character",                            // name
        "",                                     // description
        "char2",                                // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_3 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char3",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_4 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char4",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_5 = new LifetimeVG(
        "Character",                               // name
        "",                                        // description
        "char5",                                   // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_6 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char6",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_7 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char7",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_8 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char8",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_9 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char9",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );

    /// <summary>
    /// Ids run from char0 to char14 with no gaps and mirror IStoreIDS.CHARACTER_0 through
    /// CHARACTER_14.
    /// </summary>
    public static VirtualGood CHAR_10 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char10",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_11 = new LifetimeVG(
        "Character",                          // name
        "",                                   // description
        "char11",                              // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_12 = new LifetimeVG(
        "Character",                            // name
        "",                                     // description
        "char12",                                // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_13 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char13",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );


    public static VirtualGood CHAR_14 = new LifetimeVG(
        "Character",                           // name
        "",                                    // description
        "char14",                               // item id
        new PurchaseWithVirtualItem("vc", 100) // the currency associated with this virtual good
        );

    /** LifeTimeVGs **/

    // Note: create non-consumable items using LifetimeVG with PuchaseWithMarket
}
