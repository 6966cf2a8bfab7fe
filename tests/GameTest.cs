using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using com.ralvetro.services.AdManager;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the game in this process on the engine stand-in, as the host does: each test gets a fresh
/// data folder, the statics the game keeps between scenes set back and its log captured, and the
/// switches a test may turn are put back afterwards.
/// </summary>
public abstract class GameTest : IDisposable {
	protected const float FRAME = 1 / 30f;
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter ();

	protected GameTest () {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("rules").FullName;
		PlayerPrefs.SetInt (CONSTANT.BUNDLE_VERSION, 1);
		GlobalData.isInGamePlay = GlobalData.isInGameOver = GlobalData.isInTutorial = GlobalData.isInPause = false;
		GlobalData.isInRevival = GlobalData.isToAutoPlay = GlobalData.isRatePending = false;
		Notification.isOpened = NewUpdateInfo.isOpen = FortuneWheel.isResultOpen = RateApp.isNeedToShowRate = Manage.isToRevive = false;
		AdExpert.isVideoAdPending = AdExpert.alreadyInRevival = false;
		ScoreManager.score = 0;
		PlayGamesPlatform.Instance.SignOut ();
		if (CrossPromotion.IsShowingInterstitialAd ()) {
			CrossPromotion.CloseInterstitialAd ();
		}
		Console.SetOut (log);
		Scenes.Register ();
	}

	public void Dispose () {
		Console.SetOut (console);
		Time.timeScale = 1;
		AdManager.VideoAvailable = true;
		Billing.AnswerPaid = false;
		Directory.Delete (Application.persistentDataPath, true);
	}

	/// <summary>How many times the game and the stand-ins printed this since the test began.</summary>
	protected int Count (string text) {
		return Regex.Matches (log.ToString (), Regex.Escape (text)).Count;
	}

	protected static int Balance { get { return IStore.GetBalance (IStoreIDS.VIRTUAL_CURRENCY); } }

	/// <summary>The open popup's type, or null.</summary>
	protected static Notification.TYPE? Popup {
		get { return Notification.isOpened ? Notification.Instance.CURRENT_ACTION : null; }
	}

	protected static void Load (int scene) {
		Engine.LoadScene (scene);
		Engine.Frame (FRAME);
	}

	protected static void Wait (float seconds) {
		for (int i = (int)Math.Round (seconds / FRAME); i > 0; i--) {
			Engine.Frame (FRAME);
		}
	}

	protected static T Get<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	protected static void Click (string name) {
		Get<Button> (name).onClick.Invoke ();
	}

	protected static void Back () {
		Engine.PressKey (KeyCode.Escape);
		Engine.Frame (FRAME);
	}

	protected static void Tap (string cup) {
		Engine.Touch (GameObject.Find (cup));
		Engine.Frame (FRAME);
	}

	/// <summary>Plays host commands in this process, so the test can read the live scene after them.</summary>
	protected static void Play (string script) {
		Console.SetIn (new StringReader (script.Replace ("; ", "\n")));
		Program.Main (new[] { "--data", Application.persistentDataPath, "--seed", "1" });
	}

	/// <summary>Plays a round, taps a wrong cup and waits 1.5 s, while the game ends.</summary>
	protected static void Lose () {
		Manage.Instance.DoPlay (0);
		Round ();
		Tap ("Cup0");
		Wait (1.5f);
	}

	/// <summary>
	/// Runs frames until the cups stand still and can be tapped, and returns how many swaps were
	/// made on the way; each swap trades the slots of two cups.
	/// </summary>
	protected static int Round () {
		Cup[] cups = CupManager.Instance.cups;
		int swaps = 0;
		for (int frame = 0; frame < 1800; frame++) {
			LOCATIONS[] before = cups.Select (c => c.location).ToArray ();
			Engine.Frame (FRAME);
			int moved = cups.Where ((c, i) => c.location != before [i]).Count ();
			Assert.True (moved == 0 || moved == 2, moved + " cups changed slot in one swap");
			swaps += moved / 2;
			if (CupManager.Instance.isAutoMoveEnd && GamePlay.Instance.isAvailableToTap && !Notification.isOpened && cups.All (c => !c.isToMove)) {
				return swaps;
			}
		}
		throw new TimeoutException ("the cups never stopped");
	}
}
