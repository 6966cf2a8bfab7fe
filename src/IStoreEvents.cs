/*
 * Subscribes to the store library's static events and reacts to them with progress bars, localized
 * pop-ups, ad state and balance updates. Start adds the purchase, balance and error handlers, then
 * initializes the store with the IStoreCredits catalog if it is not yet initialized. OnDestroy
 * removes only the handlers that Start added. Restore handlers are wired separately through
 * InitializeRestoreTransactionEvents.
 */
using UnityEngine;
using System;
using Soomla.Store;

// Attaches to SoomlaStore's events
public class IStoreEvents : MonoBehaviour
{
	/// <summary>
	/// Subscribes the two restore handlers at most once per process. The flag is static, so calls
	/// from any instance after the first do nothing.
	/// </summary>
	public void InitializeRestoreTransactionEvents()
	{
		if (!isRestoreTransactionInitialized)
		{
			isRestoreTransactionInitialized = true;
			StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}
	}

    /// <summary>
    /// Static, so the flag is shared by every instance of this component and survives scene
    /// reloads.
    /// </summary>
    private static bool isRestoreTransactionInitialized;

    void Start()
    {
        // Handlers are added ahead of the Initialize call below, so an initialization event raised
        // by that call can reach OnSoomlaStoreInitialized.
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

        // Initialize runs only when the store reports it is not initialized, so a second instance
        // of this component does not initialize the store again.
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new IStoreCredits());
        }
    }

    void OnDestroy()
    {
        StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
        StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased -= OnItemPurchased;
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
    }

    void OnSoomlaStoreInitialized()
    {
        // Passes whether the remove-ad item is owned into the ad setup, then refreshes both
        // balance labels from the stored currency balance.
        com.ralvetro.services.AdManager.AdManager.Initialize(IStore.IsPurchased(IStoreIDS.REMOVE_AD));
        AdExpert.CheckToRemoveAd();
        ContextMenu.Instance.gameRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
        ContextMenu.Instance.menuRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();

        // IncentiveService may be absent from the current scene, so the unlock check runs only
        // when its singleton exists.
        if(IncentiveService.Instance!=null) IncentiveService.Instance.CheckToUnlockCharacter();
    }

    //Active when purchase called with bg - 
    //So we will disable that
    void OnItemPurchaseStarted(PurchasableVirtualItem pv)
    {
        // Only the remove-ad item shows a progress bar here; items bought with virtual currency
        // start no progress bar.
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            Notification.Instance.ShowProgressBar(
				isShowing =>
				{ }
				
			);
        }
    }

    //Called when purchase with Gem/purchase without Inapp
    void OnItemPurchased(PurchasableVirtualItem pv, String s)
    {
        // The progress bar is hidden for every purchased item, even when its start showed none.
        Notification.Instance.HideProgressBar();
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            com.ralvetro.services.Analytics.AnalyticsService.Report("Ad_Remove_Purchased");
            AdExpert.CheckToRemoveAd();
            Notification.Instance.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.congratulation)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.removed_all_ad)), 
                Notification.TYPE.SUCCESS);
        }
        //Otherwise do nothing
    }

    void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, Int32 balance, Int32 amount)
    {
        // Runs the unlock check only when amount is positive, so spending currency never offers an
        // unlock.
        if (IncentiveService.Instance != null && amount > 0) IncentiveService.Instance.CheckToUnlockCharacter();
    }

    //When restore procedure started,called
    //Disable bg-task
    void OnRestoreTransactionsStarted()
    {
        Notification.Instance.ShowProgressBar(
				isShowing =>
				{ }
			);
    }

	//When restore cancelled by clicking back button
	//also called user canceled purchase
	void OnMarketPurchaseCancelled(PurchasableVirtualItem pv)
    {
        Notification.Instance.HideProgressBar();
        // A cancelled purchase shows the same error text as a failed purchase.
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR);
    }

    void OnRestoreTransactionsFinished(bool success)
    {
        Notification.Instance.HideProgressBar();
		if(success)
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.restored_all_items)), Notification.TYPE.SUCCESS);
        else
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), 
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_restore_purchase)), Notification.TYPE.ERROR);

        // Ad state is checked again whether or not the restore succeeded.
        AdExpert.CheckToRemoveAd();
    }

	private void OnUnexpectedStoreError(int error)
	{
        Notification.Instance.HideProgressBar();
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops))
            , Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), 
            Notification.TYPE.ERROR);
	}
}
