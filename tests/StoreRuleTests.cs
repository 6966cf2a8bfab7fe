using System;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Notification.TYPE;

public class IncentiveServiceTests : GameTest {
	/// <summary>
	/// A ready video wins over a due first-time and daily offer and uses both up: the first-time
	/// flag is set and the daily timer starts again.
	/// </summary>
	[Fact]
	public void AVideoComesFirstAndUsesTheFreeOffersUp () {
		for (int i = 0; i < 3; i++) {
			Stat.SetGamePlayCounts ();
		}
		PlayerPrefs.SetString ("DAILY_OFFER_TIME", "2000_1_1_0_0_0");
		Load (0);
		Wait (1.1f);
		IncentiveService offers = IncentiveService.Instance;
		Assert.Equal ((OFFERS.WATCH_AD, true, false), (offers.CURRENT_OFFER, offers.watchAdButton.activeSelf, offers.freeOfferButton.activeSelf));
		Assert.Equal (1, PlayerPrefs.GetInt ("IS_BONUS_FIRST_TIME"));
		Assert.StartsWith (DateTime.Now.Year + "_", PlayerPrefs.GetString ("DAILY_OFFER_TIME"));
	}
}

public class RateAppTests : GameTest {
	/// <summary>
	/// The game over that makes the prompt due skips the revival a ready video would offer, and the
	/// menu shows the prompt; YES pressed twice opens the store page once.
	/// </summary>
	[Fact]
	public void ThePromptComesInsteadOfARevivalAndYesRatesOnce () {
		Stat.IsFirstTime ();
		for (int i = 1; i < CONSTRAIN.RATE_GAME_PLAY_COUNT; i++) {
			Stat.SetGamePlayCounts ();
		}
		Load (0);
		Lose ();
		Assert.Null (Popup);
		Wait (3);
		Assert.Equal (RATE, Popup);
		Click ("Accept");
		Click ("Accept");
		Wait (0.5f);
		Assert.Equal (1, Count ("Open URL: "));
	}
}

public class PlayerDataTests : GameTest {
	/// <summary>
	/// An owned character is only selected, not charged again, and the selection is the cups' mesh
	/// in play.
	/// </summary>
	[Fact]
	public void AnOwnedCharacterIsSelectedFreeAndBecomesTheCups () {
		Load (1);
		IStore.Give ("vc", 200);
		Wait (0.1f);
		Get<PlayerData> ("char3").Buy ();
		Get<PlayerData> ("char5").Buy ();
		Get<PlayerData> ("char3").Buy ();
		Assert.Equal ((0, 3), (Balance, PurchaseManager.Instance.GetLastPlayerIndex ()));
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

public class BillingTests : GameTest {
	/// <summary>
	/// A paid remove-ads purchase: the success popup, ads removed and reported once; lost from the
	/// device, restore gives it back with the market answering unpaid; the shop's button gone, and
	/// a game over goes to the menu with no ad and no revival.
	/// </summary>
	[Fact]
	public void PaidRemoveAdsIsRestoredAndEndsTheAds () {
		Stat.IsFirstTime ();
		Load (1);
		Billing.AnswerPaid = true;
		Click ("RemoveAd");
		Wait (0.5f);
		Assert.Equal ((SUCCESS, true), (Popup, IStore.IsPurchased (IStoreIDS.REMOVE_AD)));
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
		Lose ();
		Assert.Null (Popup);
		Wait (3);
		Assert.False (GamePlay.Instance.isPlayed);
		Assert.Equal (0, Count ("Ad: interstitial shown"));
		Assert.Equal (1, Count ("Analytics: Ad_Remove_Purchased"));
	}
}
