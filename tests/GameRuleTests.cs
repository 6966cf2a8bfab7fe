using System;
using System.Collections.Generic;
using System.Linq;
using com.ralvetro.services.AdManager;
using UnityEngine;
using Xunit;
using static Notification.TYPE;

public class DifficultyTests : GameTest {
	static string At (int score) {
		ScoreManager.score = score;
		Engine.Frame (FRAME);
		return FormattableString.Invariant ($"{Difficulty.NUMBER_OF_CUPS} {Difficulty.NUMBER_OF_SHUFFLES} {Difficulty.SHUFFLE_SPEED}");
	}

	/// <summary>
	/// A key's setting applies at its score and lasts until the next key. A revival reloads the
	/// scene, which starts at the score-0 setting, and goes on at the setting saved at game over.
	/// </summary>
	[Fact]
	public void EachKeyLastsUntilTheNextAndARevivalGoesOnAtTheLastSetting () {
		Stat.IsFirstTime ();
		Load (0);
		string[] seen = Enumerable.Range (0, 24).Select (At).ToArray ();
		Assert.Equal (new[] { "3 6 0.3", "3 8 0.25", "3 8 0.25", "4 15 0.3", "4 15 0.3", "4 15 0.25", "5 15 0.35", "5 15 0.35" },
			new[] { 5, 6, 9, 10, 15, 16, 20, 23 }.Select (s => seen [s]));
		Manage.Instance.DoGameOver ();
		Wait (1);
		Assert.Equal (REVIVAL, Popup);
		Click ("Accept");
		Wait (3);
		Assert.Equal ("5 15 0.35", At (23));
		Assert.Equal (5, CupManager.Instance.numberOfCups);
		Assert.NotNull (GameObject.Find ("Cup4"));
		Assert.Equal (15, Round ());
	}
}

public class CupManagerTests : GameTest {
	/// <summary>
	/// Rounds played from score 0 to 20: each shuffles as often as the table says for its score,
	/// with 3, 4 or 5 cups, and leaves every active cup standing on the slot it holds, one cup a
	/// slot.
	/// </summary>
	[Fact]
	public void EachRoundShufflesByItsScoreAndLeavesEveryCupOnItsSlot () {
		Stat.IsFirstTime ();
		Load (0);
		Manage.Instance.DoPlay (0);
		float[] x = { -1, -0.5f, 0, 0.5f, 1 };
		List<string> wrong = new List<string> ();
		for (int score = 0; score <= 20; score++) {
			int swaps = Round ();
			int count = score < 10 ? 3 : score < 20 ? 4 : 5, shuffles = score < 6 ? 6 : score < 10 ? 8 : 15;
			Cup[] active = CupManager.Instance.cups.Where (c => c.gameObject.activeSelf).ToArray ();
			Assert.Equal (Enumerable.Range (count == 3 ? 1 : 0, count), active.Select (c => (int)c.location).OrderBy (l => l));
			if (swaps != shuffles) {
				wrong.Add ($"score {score}: {swaps} swaps, not {shuffles}");
			}
			float off = active.Max (c => Math.Abs (c.transform.localPosition.x - x [(int)c.location]));
			if (off > 0.01f) {
				wrong.Add ($"score {score}: a cup stands {off:0.000} off its slot");
			}
			Tap ("Cup1");
		}
		Assert.Equal (21, ScoreManager.score);
		Assert.True (wrong.Count == 0, string.Join ("\n", wrong));
	}
}

public class ScoreManagerTests : GameTest {
	/// <summary>The best score only rises, and the new-best badge shows only when it beats an earlier best.</summary>
	[Fact]
	public void TheBestScoreOnlyRisesAndTheBadgeShowsABeatenBest () {
		Load (0);
		foreach ((int score, int best, bool badge) in new[] { (7, 7, false), (3, 7, false), (9, 9, true) }) {
			ScoreManager.score = score;
			Load (0);
			Assert.Equal (best, ScoreManager.GetHighScore ());
			Assert.Equal (best.ToString (), ContextMenu.Instance.menuHighScoreValue.text);
			Assert.Equal (badge, ContextMenu.Instance.hsHolder.activeSelf);
		}
	}
}

public class StatTests : GameTest {
	/// <summary>A played game counts one and adds its score and its seconds, rounded up.</summary>
	[Fact]
	public void AGameAddsToTheCounters () {
		Stat.IsFirstTime ();
		Load (0);
		float start = Time.time;
		Manage.Instance.DoPlay (0);
		Round ();
		Tap ("Cup1");
		Round ();
		Tap ("Cup0");
		while (!GlobalData.isInGameOver) {
			Engine.Frame (FRAME);
		}
		Assert.Equal ("1", Stat.GetTotalGamePlayed ());
		Assert.Equal (1, PlayerPrefs.GetInt ("stat_total_score"));
		Assert.Equal ((int)Mathf.Ceil (Time.time - start), PlayerPrefs.GetInt ("stat_seconds_played"));
	}
}

public class NavigationTests : GameTest {
	/// <summary>
	/// Each back press closes one layer, top first: popup, update notice, interstitial ad, then the
	/// exit prompt.
	/// </summary>
	[Fact]
	public void BackClosesTheTopLayerFirst () {
		PlayerPrefs.SetInt (CONSTANT.BUNDLE_VERSION, 0);
		Load (0);
		AdExpert.Instance.ShowExpertAsPeriodic ();
		Notification.Instance.OpenPopUp ("", "", ERROR);
		Wait (0.5f);
		Back ();
		Wait (0.5f);
		Assert.Equal ((null, true), (Popup, NewUpdateInfo.isOpen));
		Back ();
		Wait (0.5f);
		Assert.Equal ((false, true), (NewUpdateInfo.isOpen, CrossPromotion.IsShowingInterstitialAd ()));
		Back ();
		Assert.Equal ((false, null), (CrossPromotion.IsShowingInterstitialAd (), Popup));
		Back ();
		Assert.Equal (EXIT, Popup);
	}
}

public class NotificationTests : GameTest {
	/// <summary>
	/// Each type shows its own buttons and icon, and no popup opens during a scene change.
	/// </summary>
	[Fact]
	public void EachTypeShowsItsButtonsAndNoneOpensDuringASceneChange () {
		Load (0);
		string Open (Notification.TYPE type) {
			Notification popup = Notification.Instance;
			popup.OpenPopUp ("title", "text", type);
			GameObject[] icons = { popup.UISuccessImage, popup.UIErrorImage, popup.UIRateImage, popup.UIRevivalImage, popup.UIPAUSEImage };
			return string.Join (" ", popup.buttons.Concat (icons).Where (g => g.activeSelf).Select (g => g.name));
		}
		Assert.Equal (new[] { "Confirm UIErrorImage", "Confirm UISuccessImage", "Accept Decline UIRateImage", "Accept Decline UIRevivalImage",
			"Confirm UIErrorImage", "Confirm ToMenu PopupSound UIPAUSEImage", "Accept Decline UIErrorImage" }, Enum.GetValues<Notification.TYPE> ().Select (Open));
		Click ("Decline");
		Wait (0.5f);
		Click ("Shop");
		Open (ERROR);
		Assert.Null (Popup);
	}
}

public class RevivalTests : GameTest {
	/// <summary>
	/// A revived game left for the menu from the pause popup ends its revival: the next game is
	/// counted, and offered a revival when lost.
	/// </summary>
	[Fact]
	public void LeavingARevivedGameForTheMenuEndsTheRevival () {
		Stat.IsFirstTime ();
		Load (0);
		Lose ();
		Wait (0.5f);
		Click ("Accept");
		Wait (3);
		Manage.Instance.DoPause ();
		Click ("ToMenu");
		Wait (1);
		Lose ();
		Wait (0.5f);
		Assert.Equal (("2", (Notification.TYPE?)REVIVAL), (Stat.GetTotalGamePlayed (), Popup));
	}
}
