using System;
using System.Globalization;
using System.Linq;
using com.ralvetro.services.AdManager;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Notification.TYPE;

public class IncentiveServiceTests : GameTest {
	const string DAILY = "DAILY_OFFER_TIME", FIRST = "IS_BONUS_FIRST_TIME";

	/// <summary>The daily offer's time format, "Y_M_D_h_m_s" unpadded, some hours ago.</summary>
	static string Ago (double hours) {
		DateTime t = DateTime.Now.AddHours (-hours);
		return $"{t.Year}_{t.Month}_{t.Day}_{t.Hour}_{t.Minute}_{t.Second}";
	}

	static void Recent (string key) {
		DateTime saved = DateTime.ParseExact (PlayerPrefs.GetString (key), "yyyy_M_d_H_m_s", CultureInfo.InvariantCulture);
		Assert.InRange ((DateTime.Now - saved).TotalSeconds, -1, 5);
	}

	/// <summary>
	/// Without a video: the first-time 80 after 3 games, once; the daily 25 once 6 hours have
	/// passed since the last claim; a character to unlock once the balance reaches its price. A
	/// ready video wins over a due free offer and uses both up.
	/// </summary>
	[Fact]
	public void FreeOffersAfterThreeGamesAndEverySixHoursAndAVideoComesFirst () {
		AdManager.VideoAvailable = false;
		Stat.SetGamePlayCounts ();
		Stat.SetGamePlayCounts ();
		Load (0);
		IncentiveService offers = IncentiveService.Instance;
		Wait (1.1f);
		Assert.False (offers.freeOfferButton.activeSelf);
		Recent (DAILY);
		Stat.SetGamePlayCounts ();
		offers.CheckToShowOffer ();
		Assert.Equal ((OFFERS.FIRST_TIME, true), (offers.CURRENT_OFFER, offers.freeOfferButton.activeSelf));
		Click ("FreeOffer");
		Assert.Equal (80, Balance);
		Assert.True (offers.success80.activeSelf);
		offers.CheckToShowOffer ();
		Assert.False (offers.freeOfferButton.activeSelf);
		PlayerPrefs.SetString (DAILY, Ago (5.99));
		offers.CheckToShowOffer ();
		Assert.False (offers.freeOfferButton.activeSelf);
		PlayerPrefs.SetString (DAILY, Ago (6.01));
		offers.CheckToShowOffer ();
		Assert.Equal ((OFFERS.DAILY, true), (offers.CURRENT_OFFER, offers.freeOfferButton.activeSelf));
		Click ("FreeOffer");
		Assert.Equal (105, Balance);
		Recent (DAILY);
		offers.CheckToShowOffer ();
		Assert.False (offers.freeOfferButton.activeSelf);
		int owned = PurchaseManager.Instance.playerData.Count (p => IStore.IsPurchased (p.storeId));
		Click ("CharacterOffer");
		Assert.Equal (owned + 1, PurchaseManager.Instance.playerData.Count (p => IStore.IsPurchased (p.storeId)));
		Assert.Equal (5, Balance);
		Assert.True (offers.characterUnlockCelebrationButton.activeSelf);
		PlayerPrefs.SetInt (FIRST, 0);
		PlayerPrefs.SetString (DAILY, Ago (7));
		AdManager.VideoAvailable = true;
		offers.CheckToShowOffer ();
		Assert.Equal ((OFFERS.WATCH_AD, true, false), (offers.CURRENT_OFFER, offers.watchAdButton.activeSelf, offers.freeOfferButton.activeSelf));
		Assert.Equal (1, PlayerPrefs.GetInt (FIRST));
		Recent (DAILY);
		Click ("WatchAdOffer");
		Assert.Equal (30, Balance);
	}
}

public class RateAppTests : GameTest {
	/// <summary>
	/// The prompt is due from RATE_GAME_PLAY_COUNT games: that game over skips the revival and the
	/// menu shows it. LATER moves the threshold on by the same count; YES rates once, and it is
	/// never due again.
	/// </summary>
	[Fact]
	public void ThePromptComesAtItsGameCountAndLaterPostponesIt () {
		Stat.IsFirstTime ();
		for (int i = 1; i < CONSTRAIN.RATE_GAME_PLAY_COUNT; i++) {
			Stat.SetGamePlayCounts ();
		}
		Load (0);
		RateApp.Instance.CheckForRateApp ();
		Assert.False (RateApp.isNeedToShowRate);
		Manage.Instance.DoPlay (0);
		Round ();
		Tap ("Cup0");
		Wait (1.5f);
		Assert.Null (Popup);
		Wait (3);
		Assert.Equal (RATE, Popup);
		Click ("Decline");
		Wait (0.5f);
		Assert.Null (Popup);
		for (int i = 1; i < CONSTRAIN.RATE_GAME_PLAY_COUNT; i++) {
			Stat.SetGamePlayCounts ();
		}
		RateApp.Instance.CheckForRateApp ();
		Assert.False (RateApp.isNeedToShowRate);
		Stat.SetGamePlayCounts ();
		RateApp.Instance.CheckForRateApp ();
		Assert.True (RateApp.isNeedToShowRate);
		RateApp.Instance.ShowRate ();
		Wait (0.5f);
		Click ("Accept");
		Click ("Accept");
		Wait (0.5f);
		Assert.Equal (1, Count ("Open URL: https://play.google.com/store/apps/details?id=com.example.game"));
		for (int i = 0; i < 2 * CONSTRAIN.RATE_GAME_PLAY_COUNT; i++) {
			Stat.SetGamePlayCounts ();
		}
		RateApp.Instance.CheckForRateApp ();
		Assert.False (RateApp.isNeedToShowRate);
	}
}

public class PlayerDataTests : GameTest {
	/// <summary>
	/// Buy takes the price once and selects; an owned character is only selected; a short balance
	/// takes nothing and plays the not-enough effect. The selection is the cups' mesh in play.
	/// </summary>
	[Fact]
	public void BuyChargesOnceSelectsOwnedAndRefusesAShortBalance () {
		Load (1);
		IStore.Give ("vc", 250);
		Wait (0.1f);
		PlayerData three = Get<PlayerData> ("char3");
		three.Buy ();
		Assert.Equal ((150, true, false, 3), (Balance, IStore.IsPurchased ("char3"), three.locker.activeSelf, PurchaseManager.Instance.GetLastPlayerIndex ()));
		Assert.Equal (1, Count ("Store: bought char3 for 100 vc"));
		Get<PlayerData> ("char5").Buy ();
		three.Buy ();
		Assert.Equal ((50, 3), (Balance, PurchaseManager.Instance.GetLastPlayerIndex ()));
		Assert.Null (PurchaseSceneManager.Instance.notEnoughCurrencyEffect.lastTrigger);
		Get<PlayerData> ("char4").Buy ();
		Assert.Equal ((50, false, 3), (Balance, IStore.IsPurchased ("char4"), PurchaseManager.Instance.GetLastPlayerIndex ()));
		Assert.Equal ("isTrigger", PurchaseSceneManager.Instance.notEnoughCurrencyEffect.lastTrigger);
		Load (0);
		Assert.Equal ("char3Mesh", CupManager.Instance.cups [0].cupMeshFilter.mesh.name);
	}
}

public class FortuneWheelTests : GameTest {
	/// <summary>
	/// A spin takes 100 at once and pays the prize when the wheel stops; a press while it spins or
	/// with less than 100 takes nothing and plays the not-enough effect. Back closes the result
	/// before it leaves the scene.
	/// </summary>
	[Fact]
	public void ASpinCostsAHundredAndPaysThePrize () {
		Load (0);
		Load (3);
		IStore.Give ("vc", 250);
		FortuneWheel wheel = FortuneWheel.Instance;
		Click ("Spin");
		Assert.Equal ((150, false), (Balance, wheel.spinButton.interactable));
		wheel.RotateWheel ();
		Assert.Equal (150, Balance);
		Assert.Equal (1, Count ("Analytics: Fortune_Wheel_Played"));
		Assert.Equal ("isTrigger", wheel.notEnoughCurrencyEffect.lastTrigger);
		Wait (8);
		Assert.True (FortuneWheel.isResultOpen);
		int prize = int.Parse (wheel.UIResultValue.text);
		Assert.Equal (150 + prize, Balance);
		Assert.Equal (1, Count ("Analytics: Fortune_Wheel_Won " + prize));
		Back ();
		Wait (0.5f);
		Assert.False (FortuneWheel.isResultOpen);
		Assert.True (wheel.spinButton.interactable);
		IStore.Take ("vc", Balance - 99);
		wheel.notEnoughCurrencyEffect.lastTrigger = null;
		wheel.RotateWheel ();
		Assert.Equal ((99, false, "isTrigger"), (Balance, wheel.isStartedRotating, wheel.notEnoughCurrencyEffect.lastTrigger));
		Back ();
		Wait (1);
		Assert.Equal (0, UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex);
	}
}

public class CurrencyManagerTests : GameTest {
	/// <summary>Gems roll in and out in steps that add up to the amount exactly.</summary>
	[Fact]
	public void StepsAddUpToTheAmountExactly () {
		Load (0);
		CurrencyManager roll = CurrencyManager.instance;
		roll.GiveVirtualCurrency (1001);
		Wait (0.5f);
		Assert.InRange (Balance, 1, 1000);
		Wait (10);
		Assert.Equal (1001, Balance);
		roll.GiveVirtualCurrency (7);
		Wait (1);
		Assert.Equal (1008, Balance);
		roll.TakeVirtualCurrency (333);
		Wait (10);
		Assert.Equal (675, Balance);
	}
}

public class LocalizeTests : GameTest {
	/// <summary>
	/// The first launch takes the system language; a missing key reads empty; a value keeps its
	/// commas; a saved choice wins over the system language.
	/// </summary>
	[Fact]
	public void MissingKeysReadEmptyValuesKeepCommasAndTheChoiceIsKept () {
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo ("de-DE");
			Load (2);
			Assert.Equal ("German", Localize.currentLanguage);
			Assert.Equal ("", Localize.Instance.GetTextValue ("no_such_key"));
			Click ("English");
			Assert.Equal ("LANGUAGE", Get<Text> ("language").text);
			Assert.Equal ("If you like the game, would you please leave a review?", Localize.Instance.GetTextValue ("if_you_like_this_game"));
			Load (2);
			Assert.Equal ("English", Localize.currentLanguage);
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
	}
}

public class BillingTests : GameTest {
	/// <summary>
	/// Billing answers unpaid: the error popup, nothing owned. A paid remove-ads purchase: the
	/// success popup, ads removed and reported once; lost from the device, restore gives it back
	/// with the market answering unpaid; the shop's button gone, and a game over goes to the menu
	/// with no ad and no revival.
	/// </summary>
	[Fact]
	public void UnpaidRemoveAdsShowsTheErrorAndPaidRemovesAds () {
		Stat.IsFirstTime ();
		Load (0);
		Click ("Shop");
		Wait (1);
		Click ("RemoveAd");
		Wait (0.5f);
		Assert.Equal (1, Count ("Store: purchase of com.ralvetro.tabletopper.removead not paid"));
		Assert.Equal (ERROR, Popup);
		Assert.False (IStore.IsPurchased (IStoreIDS.REMOVE_AD));
		Click ("Confirm");
		Wait (0.5f);
		Billing.AnswerPaid = true;
		Click ("RemoveAd");
		Wait (0.5f);
		Assert.Equal (SUCCESS, Popup);
		Assert.True (IStore.IsPurchased (IStoreIDS.REMOVE_AD));
		Assert.NotEqual (0, Count ("Ads: removed"));
		Click ("Confirm");
		Wait (0.5f);
		StoreInventory.TakeItem (IStoreIDS.REMOVE_AD, 1);
		Billing.AnswerPaid = false;
		Click ("Restore");
		Wait (0.5f);
		Assert.Equal ((SUCCESS, true, 1), (Popup, IStore.IsPurchased (IStoreIDS.REMOVE_AD), Count ("Store: restored .removead")));
		Click ("Confirm");
		Wait (0.5f);
		Load (1);
		Assert.Null (GameObject.Find ("RemoveAd"));
		Load (0);
		Manage.Instance.DoPlay (0);
		Round ();
		Tap ("Cup0");
		Wait (1.5f);
		Assert.Null (Popup);
		Wait (3);
		Assert.False (GamePlay.Instance.isPlayed);
		Assert.Equal (0, Count ("Ad: interstitial shown"));
		Assert.Equal (1, Count ("Analytics: Ad_Remove_Purchased"));
	}
}
