/*
 * Plays the game's jobs end to end and checks what they print. Most tests build one command script
 * joined with "; ", run it in a fresh host process through Host.Play, cut the output into the text
 * of each show with Screens, and match lines in those screens or in the whole output. Passing the
 * same data folder to a second Host.Play carries saved state across launches. Where no printed
 * line proves the outcome, a test runs the host in this process through the inherited Play, then
 * reads live objects or steps frames with Load, Lose, Wait and the Engine calls. Scripts are
 * assembled from the Ready, Right and Lost pieces and repeated with Times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each job of DESIGN.md, played through the host as a player would. The ball is
/// always under Cup1, so `tap Cup1` is right and `tap Cup0` wrong once the cups stop. A job whose
/// outcome `show` doesn't print is played in this process and read from the live scene.
/// </summary>
public class JobTests : GameTest {
	/// <summary>Closes the update notice and leaves the first-time tutorial, so Play starts a round.</summary>
	const string Ready = "click CloseUpdate; wait 0.3; click Play; back; wait 1";
	/// <summary>
	/// A right tap, then 6.5 s for the next round to shuffle. In PlayARound each use raises the
	/// score by one, so the cups have stopped before the next tap.
	/// </summary>
	const string Right = "tap Cup1; wait 6.5";
	/// <summary>A round lost at once; the back key closes the interstitial shown with `ads off`.</summary>
	const string Lost = "click Play; wait 7; tap Cup0; wait 3; back; wait 0.5";

	/// <summary>
	/// Joins n copies with the script separator, so Times (2, "a; b") gives "a; b; a; b".
	/// </summary>
	static string Times (int n, string commands) {
		return string.Join ("; ", Enumerable.Repeat (commands, n));
	}

	/// <summary>What each `show` printed, in order.</summary>
	static string[] Screens (string output) {
		// The host echoes each command after "> ", so splitting on the echoed show gives one piece
		// per show, running up to the next echoed command. Skip (1) drops everything before the
		// first show. For output of show, line A, wait 1, show, line B, the screens are "A" and
		// "B", each ending in exactly one newline.
		return output.Split ("> show\n").Skip (1).Select (s => s.Split ("\n> ") [0].TrimEnd ('\n') + "\n").ToArray ();
	}

	/// <summary>
	/// Returns the cups line up to its end, or an empty string when the screen has none, so two
	/// screens without that line compare equal.
	/// </summary>
	static string Cups (string screen) {
		return Regex.Match (screen, "cups: .*").Value;
	}

	/// <summary>
	/// Counts literal, non-overlapping occurrences in the text given. The one-argument Count
	/// inherited from GameTest reads this process's captured log instead.
	/// </summary>
	static int Count (string text, string part) {
		return Regex.Matches (text, Regex.Escape (part)).Count;
	}

	/// <summary>Writes a PlayerPrefs entry as the device would have kept it (time passing).</summary>
	static void Pref (string data, string key, string value) {
		// Appended as a "key value" line to PlayerPrefs.txt in the data folder, where the next
		// host run on that folder finds it.
		File.AppendAllText (Path.Combine (data, "PlayerPrefs.txt"), key + " " + value + "\n");
	}

	[Fact]
	public void Launch () {
		string data = Host.NewData ();
		// With a German device locale the first screen's labels are German. The update notice is
		// open, and CloseUpdate is its only button.
		string output = Host.Play ("show; click CloseUpdate; wait 1.5; show; call CurrencyManager.GiveVirtualCurrency 30; wait 1.5; click Shop; wait 0.5; show", data, locale: "de_DE.UTF-8");
		string[] s = Screens (output);
		Assert.StartsWith ("Ads: initialized\nPlay Games: sign-in done\n", output);
		Assert.Contains ("menuRubyBalance: 0\n", s [0]);
		Assert.Contains ("more: mehr\n", s [0]);
		Assert.Contains ("buttons: CloseUpdate\n", s [0]);
		// WatchAdOffer is on the menu 1.5 s after the notice closes, and the button click is the
		// last sound.
		Assert.Contains ("WatchAdOffer", s [1]);
		Assert.EndsWith ("sounds: button\n", s [1]);
		// The shop opens on Character 0 and prints no price for char0.
		Assert.Contains ("NameHolder: Character 0\n", s [2]);
		Assert.DoesNotContain ("char0 price", s [2]);
		// A second launch on the same data folder shows the 30 given earlier and no update notice.
		string again = Screens (Host.Play ("show", data)) [0];
		Assert.Contains ("menuRubyBalance: 30\n", again);
		Assert.DoesNotContain ("CloseUpdate", again);
		// A Thai locale gets the English label.
		Assert.Contains ("more: more\n", Host.Play ("show", null, locale: "th_TH.UTF-8"));
		// An empty script runs the host in this process and leaves its scene loaded. The camera
		// colour and the ball mesh can then be checked against the environment at
		// EnvironmentManager's index.
		Play ("");
		EnvironmentManager.Environments chosen = EnvironmentManager.Instance.environments [EnvironmentManager.Instance.index];
		Assert.Equal ((chosen.cameraColor, chosen.ballMesh), (Camera.main.backgroundColor, Ball.Instance.ballMeshFilter.mesh));
	}

	[Fact]
	public void PlayARound () {
		// Seed 4 fixes the shuffles. s[0] is taken right after Play, s[1] after the first shuffle,
		// s[2] after the first right tap and s[3] after the next shuffle. s[4] is at score 10 (1 +
		// 9 Rights) and s[5] at score 20 (10 more).
		string output = Host.Play (Ready + "; wait 1.5; click WatchAdOffer; click Play; wait 0.5; show; wait 6.5; show; tap Cup1; wait 1; show; wait 5.5; show; " + Times (9, Right) + "; show; " + Times (10, Right) + "; show", seed: 4);
		string[] s = Screens (output);
		// Before any shuffle, three cups stand in order with the ball under Cup1.
		Assert.Contains ("buttons: Pause\ncups: Cup0 Cup1 Cup2\nball: under Cup1\nsounds: button, bgSound", s [0]);
		Assert.DoesNotContain ("cups: Cup0 Cup1 Cup2\n", s [1]);
		Assert.EndsWith ("sounds: tap\n", s [1]);
		Assert.Contains ("gamePlayScore: 1\n", s [2]);
		Assert.EndsWith ("sounds: tap, point1\n", s [2]);
		Assert.NotEqual (Cups (s [2]), Cups (s [3]));
		// Score 10 brings a fourth cup and score 20 a fifth. The balance reads 27 at 10 and 29 at
		// 20.
		Assert.Contains ("gamePlayScore: 10\ngameRubyBalance: 27\n", s [4]);
		Assert.Matches ("cups: (Cup[0-3] ?){4}\n", s [4]);
		Assert.Contains ("gamePlayScore: 20\ngameRubyBalance: 29\n", s [5]);
		Assert.Matches ("cups: (Cup[0-4] ?){5}\n", s [5]);
		Assert.Equal (4, Count (string.Concat (s), "star"));
		Assert.Contains ("Play Games: achievement unlocked achievement_score_10\n", output);
		Assert.Contains ("Play Games: achievement unlocked achievement_score_20\n", output);
	}

	[Fact]
	public void LoseTheRound () {
		string data = Host.NewData ();
		// With ads off rewarded videos are unavailable, but an interstitial still follows a loss.
		// The script scores 2 and taps wrong, then shows at 0.5 s (game-over sounds) and at 3 s
		// (menu). It closes the interstitial with back, opens the leaderboard, then loses a round
		// at score 0.
		string output = Host.Play ("ads off; " + Ready + "; click Play; wait 7; " + Times (2, Right) + "; tap Cup0; wait 0.5; show; wait 2.5; show; back; click Leaderboard; " + Lost + "; show", data);
		string[] s = Screens (output);
		Assert.Contains ("gamePlayScore: 2\n", s [0]);
		Assert.Matches ("ball: under Cup1\nsounds: .*point1, tap, gameOver1\n$", s [0]);
		// The score is reported before the interstitial appears.
		Assert.Contains ("Analytics: Score 2\nAd: interstitial shown\n", output);
		Assert.Contains ("menuScoreValue: 2\nmenuHighScoreValue: 2\n", s [1]);
		Assert.Contains ("Play Games leaderboard YOUR_LEADERBOARD_ID: 2\n", output);
		// A lower score leaves the best at 2, and a new launch on the same folder keeps it.
		Assert.Contains ("menuScoreValue: 0\nmenuHighScoreValue: 2\n", s [2]);
		Assert.Contains ("menuHighScoreValue: 2\n", Host.Play ("show", data));
		// The lifted cups bob from 0.27 down to 0.23 and back.
		Stat.IsFirstTime ();
		// Lose ends with the cups lifted. Thirty frames, one second of bobbing, must reach 0.23
		// within three decimals.
		Load (0);
		Lose ();
		// Starts above the bob range, so the first reading replaces it.
		float low = 1;
		for (int i = 0; i < 30; i++) {
			Engine.Frame (FRAME);
			low = Math.Min (low, GameObject.Find ("Cup1").transform.localPosition.y);
		}
		Assert.Equal (0.23f, low, 3);
	}

	[Fact]
	public void TutorialOnTheFirstPlay () {
		// Without Ready, Play starts the first-time tutorial, which has no Pause button. A wrong
		// tap only plays notEnoughRuby and opens no popup, and a right tap leaves the score label
		// empty. Back returns to the menu, and the next Play is a normal round with Pause.
		string output = Host.Play ("click CloseUpdate; wait 0.3; click Play; wait 6; show; tap Cup0; wait 1; show; tap Cup1; wait 1; show; back; wait 1; show; click Play; wait 0.5; show");
		string[] s = Screens (output);
		Assert.Contains ("buttons: \n", s [0]);
		Assert.EndsWith ("sounds: button, bgSound, tap\n", s [0]);
		Assert.EndsWith ("sounds: notEnoughRuby\n", s [1]);
		Assert.DoesNotContain ("popup", s [1]);
		Assert.Contains ("gamePlayScore: \n", s [2]);
		Assert.EndsWith ("sounds: tap, point1\n", s [2]);
		Assert.Contains ("buttons: Play, Shop", s [3]);
		Assert.Contains ("buttons: Pause\n", s [4]);
		// No analytics event is sent anywhere in this run.
		Assert.DoesNotContain ("Analytics", output);
	}

	[Fact]
	public void RevivalAfterGameOver () {
		// Plays a round, loses at once and leaves 3 s for what follows the loss.
		string lose = "click Play; wait 7; tap Cup0; wait 3";
		// First run: lose at score 10 and take the revival (s[0], s[1]), then reach 11 (s[2]).
		// Lose again with no second offer (s[3]). Then lose twice more, once declining and once
		// only waiting 6 s; both end on the menu (s[4], s[5]).
		string output = Host.Play (Ready + "; click Play; wait 7; " + Times (10, Right) + "; tap Cup0; wait 3; show; click Accept; wait 3; show; wait 7; tap Cup1; wait 1; show; wait 7; tap Cup0; wait 3; show; back; "
			+ lose + "; click Decline; wait 3; show; " + lose + "; wait 6; show");
		string[] s = Screens (output);
		Assert.Contains ("popup: REVIVAL\nUIPopUpTitle: RESUME\nUIPopUpDescription: RESUME GAME?\nAcceptText: RESUME\nDeclineText: NO\n", s [0]);
		Assert.Contains ("Analytics: Expert_Revival_Took_By_Video\n", output);
		Assert.Contains ("Ad: rewarded video shown\n", output);
		// In the revived game the popup is gone and the four cups of score 10 are back.
		Assert.DoesNotContain ("popup", s [1]);
		Assert.Matches ("cups: (Cup[0-3] ?){4}\n", s [1]);
		Assert.Contains ("gamePlayScore: 11\n", s [2]);
		// A second loss in the revived game opens no revival popup and goes to the menu with 11 as
		// both score and best.
		Assert.DoesNotContain ("popup", s [3]);
		Assert.Contains ("menuScoreValue: 11\nmenuHighScoreValue: 11\n", s [3]);
		Assert.Contains ("Analytics: Score 11\nAd: interstitial shown\n", output);
		Assert.Contains ("buttons: Play", s [4]);
		Assert.Contains ("buttons: Play", s [5]);
		// Second run: the video is unavailable when Accept is pressed, so ERROR_REVIVAL opens.
		// After Confirm and ads on, a new game lost at once is offered a revival again.
		output = Host.Play (Ready + "; " + lose + "; ads off; click Accept; wait 3; show; click Confirm; wait 1; ads on; " + lose + "; show");
		s = Screens (output);
		Assert.Contains ("Ad: no rewarded video ready\n", output);
		Assert.Contains ("popup: ERROR_REVIVAL\nUIPopUpTitle: OOPS!\nUIPopUpDescription: There was a problem connecting to the network! Try again.\n", s [0]);
		// A plain round after the failed video still earns a revival offer.
		Assert.Contains ("popup: REVIVAL\n", s [1]);
	}

	[Fact]
	public void PauseAndResume () {
		// Pausing after 3 s freezes the shuffle, and Confirm resumes it. Back then opens the pause
		// popup again, PopupSound turns sound off, and back resumes. The final pause goes ToMenu,
		// which shows score 2.
		string output = Host.Play (Ready + "; click Play; wait 3; click Pause; show; wait 3; show; click Confirm; wait 5; tap Cup1; wait 1; show; back; wait 0.5; show; click PopupSound; back; wait 7; tap Cup1; wait 1; show; click Pause; click ToMenu; wait 1; show");
		string[] s = Screens (output);
		Assert.Contains ("popup: PAUSE\nUIPopUpTitle: PAUSED\nUIPopUpDescription: RESUME GAME?\nConfirmText: RESUME\n", s [0]);
		Assert.Contains ("buttons: Confirm, ToMenu, PopupSound\n", s [0]);
		Assert.Equal (Cups (s [0]), Cups (s [1])); // time stands still
		Assert.Contains ("gamePlayScore: 1\n", s [2]);
		Assert.Contains ("popup: PAUSE\n", s [3]);
		Assert.Contains ("gamePlayScore: 2\n", s [4]);
		// After PopupSound only its own click is listed; the later round's tap and point1 are
		// silent.
		Assert.EndsWith ("sounds: button\n", s [4]);
		Assert.Contains ("buttons: Play", s [5]);
		Assert.Contains ("menuScoreValue: 2\n", s [5]);
	}

	[Fact]
	public void BackKeyAndExitPrompt () {
		// With ads off: back closes the update notice, back opens EXIT and back closes it. Back
		// from the shop returns to GAMEPLAY. Back leaves the tutorial, and during a round it opens
		// PAUSE and then closes it. After a loss back closes the interstitial, and the last back
		// opens EXIT, where Accept quits.
		string output = Host.Play ("ads off; back; wait 0.5; show; back; wait 0.5; show; back; wait 0.5; show; click Shop; wait 0.5; back; wait 0.5; show; click Play; back; wait 1; click Play; wait 1; back; wait 0.5; show; back; wait 6; tap Cup0; wait 3; back; wait 0.5; show; back; wait 0.5; click Accept; show");
		string[] s = Screens (output);
		Assert.DoesNotContain ("CloseUpdate", s [0]);
		Assert.DoesNotContain ("popup", s [0]);
		Assert.Contains ("popup: EXIT\nUIPopUpTitle: EXIT\nUIPopUpDescription: QUIT THE GAME?\nAcceptText: YES\nDeclineText: NO\n", s [1]);
		Assert.DoesNotContain ("popup", s [2]);
		Assert.Contains ("scene: GAMEPLAY\n", s [3]);
		Assert.Contains ("popup: PAUSE\n", s [4]);
		Assert.Contains ("Ad: interstitial closed\n", output);
		Assert.DoesNotContain ("popup", s [5]);
		// The final show comes after the quit and prints nothing, so there are six screens and the
		// output ends with the quit line.
		Assert.Equal (6, s.Length);
		Assert.EndsWith ("> click Accept\nApplication quit\n", output);
	}

	[Fact]
	public void RatePrompt () {
		string rated = "click Play; wait 7; tap Cup0; wait 3";
		// Sixteen games in all: four Lost, then one stopped at the RATE popup and declined; four
		// Lost, then one accepted; then six Lost. The rate games skip back, so the popup screen
		// lists the interstitial beneath it.
		string output = Host.Play ("ads off; " + Ready + "; " + Times (4, Lost) + "; " + rated + "; show; click Decline; wait 0.5; back; " + Times (4, Lost) + "; " + rated + "; click Accept; wait 0.5; back; " + Times (6, Lost));
		Assert.Contains ("popup: RATE\nad: interstitial\nUIPopUpTitle: RATE\nUIPopUpDescription: If you like the game, would you please leave a review?\nAcceptText: YES\nDeclineText: LATER\n", Screens (output) [0]);
		string[] games = output.Split ("Analytics: Score");
		// Splitting on the score event gives 17 pieces, and piece i is what followed game i. The
		// offers therefore come after games 5 and 10, and none comes in the six games after
		// accepting.
		Assert.Equal (17, games.Length);
		Assert.Equal (new[] { 5, 10 }, Enumerable.Range (0, 17).Where (i => games [i].Contains ("Rate_Offered")));
		// Only the accepted offer opens the URL, and only once.
		Assert.Equal (1, Count (output, "Open URL: https://play.google.com/store/apps/details?id=com.example.game\n"));
		Assert.Contains ("Analytics: Rated", games [10]);
	}

	[Fact]
	public void SoundOnOffIsSaved () {
		string data = Host.NewData ();
		// Sound is turned off before the first round, so the two button clicks are the last sounds
		// and the round's tap and point1 are silent.
		string off = Host.Play ("click CloseUpdate; wait 0.3; click Sound; click Play; wait 6; tap Cup1; wait 1; show", data);
		Assert.EndsWith ("sounds: button, button\n", Screens (off) [0]);
		// Second launch on the same folder: the game is still silent (s[0], s[1]). Sound on the
		// menu turns it back on (s[2]), and the next round is heard again (s[3]).
		string[] s = Screens (Host.Play ("wait 1; show; click Play; wait 7; tap Cup1; wait 1; show; click Pause; click ToMenu; wait 1; click Sound; show; click Play; wait 7; tap Cup1; wait 1; show", data));
		Assert.EndsWith ("sounds: \n", s [0]);
		Assert.Contains ("gamePlayScore: 1\n", s [1]);
		Assert.EndsWith ("sounds: \n", s [1]);
		Assert.EndsWith ("sounds: button\n", s [2]);
		Assert.EndsWith ("sounds: bgSound, tap, tap, point1\n", s [3]);
	}

	[Fact]
	public void LanguagePageAndLabels () {
		string data = Host.NewData ();
		// Each language's enum name is also the name of its button.
		string[] languages = Enum.GetNames (typeof (Localize.Languages));
		// Screens: s[0] is the language page, followed by one screen per language button. The last
		// two come after German plus back (the menu) and after a second back (the exit prompt).
		string output = Host.Play ("click CloseUpdate; wait 0.3; click Language; wait 0.5; show; " + string.Join ("; ", languages.Select (l => "click " + l + "; show")) + "; click German; back; wait 0.5; show; back; wait 0.5; show", data);
		string[] s = Screens (output);
		Assert.Contains ("scene: LANGUAGE\nlanguage: LANGUAGE\nbuttons: " + string.Join (", ", languages) + "\n", s [0]);
		// Every language gives a non-empty page title.
		Assert.All (s.Skip (1).Take (languages.Length), t => Assert.Matches ("language: \\S", t));
		Assert.Contains ("language: SPRACHE\n", s [1 + Array.IndexOf (languages, "German")]);
		// Indexes 22 and 23 hold for 21 languages. The doubled backslash makes the label contain a
		// literal backslash and n, not a line break.
		Assert.Contains ("more: mehr\nshare_anyway: TROTZDEM\\nTEILEN\n", s [22]);
		Assert.Contains ("popup: EXIT\nUIPopUpTitle: BEENDEN\nUIPopUpDescription: SPIEL BEENDEN?\nAcceptText: JA\nDeclineText: NEIN\n", s [23]);
		// A new launch keeps German.
		Assert.Contains ("more: mehr\n", Host.Play ("show", data));
	}

	[Fact]
	public void ShopBuysAndSelects () {
		string data = Host.NewData ();
		// Gives 150 and waits 6 s so the balance has rolled in. The shop opens at Character 0, and
		// char14 is swiped to and priced 100. char1 is bought for 100, leaving 50. char2 cannot be
		// afforded at 50, so notEnoughRuby plays and nothing is bought.
		string output = Host.Play ("click CloseUpdate; call CurrencyManager.GiveVirtualCurrency 150; wait 6; click Shop; wait 0.5; show; swipe char14; show; swipe char1; click char1; wait 0.5; show; swipe char2; click char2; wait 0.5; show", data);
		string[] s = Screens (output);
		Assert.Contains ("scene: PURCHASE\nNameHolder: Character 0\ncurrencyInfo: 150\nbuttons: char0, Restore, RemoveAd\n", s [0]);
		Assert.Contains ("NameHolder: Character 14\nchar14 price: 100\n", s [1]);
		Assert.Contains ("> click char1\nStore: bought char1 for 100 vc\n", output);
		Assert.Contains ("NameHolder: Character 1\ncurrencyInfo: 50\n", s [2]);
		Assert.EndsWith ("sounds: wheelRotationHook, celebrate\n", s [2]);
		Assert.Contains ("char2 price: 100\ncurrencyInfo: 50\n", s [3]);
		Assert.EndsWith ("sounds: wheelRotationHook, notEnoughRuby\n", s [3]);
		// Second run on the same folder: the shop reopens on char1 and now lists WatchAd. A
		// rewarded video adds 25 (50 to 75) only once ads are back on. RemoveAd goes unpaid and
		// ends in the purchase ERROR popup.
		output = Host.Play ("click Shop; wait 0.5; show; ads off; click WatchAd; ads on; click WatchAd; show; click RemoveAd; wait 0.5; show", data);
		s = Screens (output);
		Assert.Contains ("NameHolder: Character 1\ncurrencyInfo: 50\nbuttons: char1, Restore, RemoveAd, WatchAd\n", s [0]);
		Assert.Contains ("> click WatchAd\nAd: no rewarded video ready\n> ads on\n> click WatchAd\nAd: rewarded video shown\n", output);
		Assert.Contains ("currencyInfo: 75\n", s [1]);
		Assert.EndsWith ("sounds: button, button, celebrate\n", s [1]);
		Assert.Contains ("Store: purchase of com.ralvetro.tabletopper.removead not paid\n", output);
		Assert.Contains ("popup: ERROR\nUIPopUpTitle: OOPS!\nUIPopUpDescription: There was a problem during purchase! Please try again.\nConfirmText: OK\n", s [2]);
	}

	[Fact]
	public void MenuOffers () {
		string data = Host.NewData ();
		// After two lost games the menu shows no offer; after a third it shows FreeOffer. Taking
		// it leaves the wheel balance at 80.
		string[] s = Screens (Host.Play ("ads off; " + Ready + "; " + Times (2, Lost) + "; wait 1; show; " + Lost + "; wait 1; show; click FreeOffer; show; click Wheel; wait 0.5; show", data));
		Assert.DoesNotContain ("Offer", s [0]);
		Assert.Contains ("FreeOffer", s [1]);
		Assert.EndsWith ("buttons: Play, Shop, Language, Wheel, Sound, Leaderboard, Achievements, Share\ncups: Cup0 Cup1 Cup2\nball: under Cup1\nsounds: button, celebrate\n", s [2]);
		Assert.Contains ("UIBalance: 80\n", s [3]);
		// Second launch: WatchAdOffer plays a video, then CharacterOffer buys one of char1 to
		// char14 for 100, leaving 5.
		string output = Host.Play ("wait 1.5; click WatchAdOffer; show; click CharacterOffer; click Wheel; wait 0.5; show", data);
		s = Screens (output);
		Assert.Contains ("> click WatchAdOffer\nAd: rewarded video shown\n", output);
		Assert.Contains ("CharacterOffer\n", s [0]);
		Assert.Matches ("> click CharacterOffer\nStore: bought char([1-9]|1[0-4]) for 100 vc\n", output);
		Assert.Contains ("UIBalance: 5\n", s [1]);
		// With this entry written, the next launch offers FreeOffer again, and taking it adds 25
		// (5 to 30).
		Pref (data, "DAILY_OFFER_TIME", "s2000_1_1_0_0_0");
		s = Screens (Host.Play ("ads off; wait 1.5; show; click FreeOffer; click Wheel; wait 0.5; show", data));
		Assert.Contains ("FreeOffer", s [0]);
		Assert.Contains ("UIBalance: 30\n", s [1]);
	}

	[Fact]
	public void FortuneWheelSpin () {
		// Spin at 0 fails with notEnoughRuby, and WatchAd adds 25. After 100 more and 4 s to roll
		// in, only Spin is listed. Spin takes 100 (125 to 25) and hides the buttons until, 8 s
		// later, the result shows the prize, which is also added to the balance.
		string output = Host.Play ("click CloseUpdate; wait 0.3; click Wheel; wait 0.5; show; click Spin; click WatchAd; wait 0.1; show; back; wait 0.5; call CurrencyManager.GiveVirtualCurrency 100; wait 4; click Wheel; wait 0.5; show; click Spin; wait 0.1; show; wait 8; show; click CloseResult; wait 0.5; show");
		string[] s = Screens (output);
		Assert.Contains ("scene: FORTUNE_WHEEL\nUIBalance: 0\nbuttons: Spin, WatchAd\n", s [0]);
		Assert.Contains ("> click WatchAd\nAd: rewarded video shown\n", output);
		Assert.Contains ("UIBalance: 25\nbuttons: Spin, WatchAd\nsounds: button, notEnoughRuby, button, celebrate\n", s [1]);
		Assert.Contains ("UIBalance: 125\nbuttons: Spin\n", s [2]);
		Assert.Contains ("> click Spin\nAnalytics: Fortune_Wheel_Played\n", output);
		Assert.Contains ("UIBalance: 25\nbuttons: \n", s [3]);
		// The prize is read from the analytics line, so the checks hold for any spin result.
		int prize = int.Parse (Regex.Match (output, "Analytics: Fortune_Wheel_Won (\\d+)\n").Groups [1].Value);
		Assert.Contains (prize, new[] { 10, 20, 30, 40, 50, 100, 150, 200 });
		Assert.Contains ("UIResultValue: " + prize + "\nUIBalance: " + (25 + prize) + "\nbuttons: CloseResult\n", s [4]);
		Assert.Matches ("sounds: wheelRotationHook(, wheelRotationHook)*, wheelStopRotation, wheelRotationFinish\n$", s [4]);
		Assert.Contains ("UIBalance: " + (25 + prize) + "\nbuttons: Spin\n", s [5]);
	}

	[Fact]
	public void StoreEventPopups () {
		// Restore opens the SUCCESS popup, yet no restored line is printed.
		string output = Host.Play ("click CloseUpdate; wait 0.3; click Shop; wait 0.5; click Restore; wait 0.5; show");
		Assert.Contains ("popup: SUCCESS\nUIPopUpTitle: CONGRATULATION!\nUIPopUpDescription: Restored all items!\nConfirmText: OK\n", Screens (output) [0]);
		Assert.DoesNotContain ("Store: restored", output);
	}

	[Fact]
	public void SocialServices () {
		string data = Host.NewData ();
		// Achievements and the leaderboard (score 0) open while signed in. LogOut signs out, and
		// Share prints its text with a 1080x1920 image.
		string output = Host.Play ("click CloseUpdate; wait 0.3; click Achievements; click Leaderboard; call SocialService.LogOut; click Share; wait 0.1", data);
		Assert.Contains ("> click Achievements\nPlay Games achievements: \n> click Leaderboard\nPlay Games leaderboard YOUR_LEADERBOARD_ID: 0\n", output);
		Assert.Contains ("> call SocialService.LogOut\nPlay Games: signed out\n", output);
		Assert.Contains ("Share: #Tabletopper | #Tabletopper is so much FUN!!!Download this amazing game! https://goo.gl/BnzqOo | image 1080x1920\n", output);
		// Second run with sign-in off: Leaderboard and Achievements each show the network ERROR
		// popup. Once sign-in is back on, Leaderboard signs in first and then opens.
		output = Host.Play ("wait 1; signin off; click Leaderboard; wait 0.5; show; click Confirm; wait 0.5; click Achievements; wait 0.5; show; click Confirm; wait 0.5; signin on; click Leaderboard", data);
		Assert.Equal (3, Count (output, "sign-in"));
		Assert.All (Screens (output), t => Assert.Contains ("popup: ERROR\nUIPopUpTitle: OOPS!\nUIPopUpDescription: There was a problem connecting to the network! Try again.\n", t));
		Assert.Contains ("> click Leaderboard\nPlay Games: sign-in done\nPlay Games leaderboard", output);
		// Even after the earlier LogOut, a new launch signs in at start.
		Assert.StartsWith ("Ads: initialized\nPlay Games: sign-in done\n", Host.Play ("", data));
	}

	[Fact]
	public void SceneTransitionsFade () {
		// Right after Shop is clicked in process, the old Navigation's canvas is still up with its
		// loading panel mid-fade. 0.5 s later scene 1 is active and the canvas of the then-current
		// Navigation is hidden.
		Play ("click Shop");
		Navigation old = Navigation.Instance;
		Assert.True (old.canvas.gameObject.activeSelf);
		Assert.InRange (old.loadingPanel.color.a, 0.1f, 0.9f);
		Wait (0.5f);
		Assert.Equal ((1, false), (SceneManager.GetActiveScene ().buildIndex, Navigation.Instance.canvas.gameObject.activeSelf));
	}

	[Fact]
	public void CurrencyRollsInSteps () {
		string data = Host.NewData ();
		// 150 is given, the menu is shown at 1 s and the wheel at 1.5 s; by then the wheel balance
		// has only partly rolled in, somewhere between 20 and 50.
		string[] s = Screens (Host.Play ("click CloseUpdate; call CurrencyManager.GiveVirtualCurrency 150; wait 1; show; click Wheel; wait 0.5; show", data));
		int part = int.Parse (Regex.Match (s [1], "UIBalance: (\\d+)").Groups [1].Value);
		Assert.InRange (part, 20, 50);
		// The next launch ends at part + 90, that is, the carried-over part plus 150 minus 60. For
		// example, 35 rolled in by the end of the first run becomes 125.
		string[] after = Screens (Host.Play ("call CurrencyManager.GiveVirtualCurrency 150; wait 6; call CurrencyManager.TakeVirtualCurrency 60; wait 3; click Wheel; wait 0.5; show", data));
		Assert.Contains ("UIBalance: " + (part + 90) + "\n", after [0]);
		// The menu's gem counter rolls with the balance.
		Assert.Matches ("RubyBalance: [1-9]", s [0]);
	}

	[Fact]
	public void AndroidPermissions () {
		// Handlers on the static events record each callback in order.
		List<string> heard = new List<string> ();
		NativeActivity.OnPermissionGranted += p => heard.Add ("granted " + p);
		NativeActivity.OnPermissionDenied += p => heard.Add ("denied " + p);
		NativeActivity.OnPermissionDeniedForever += p => heard.Add ("forever " + p);
		string ask = "; call NativeActivity.RequestPremission ", write = "WRITE_EXTERNAL_STORAGE", read = "READ_EXTERNAL_STORAGE", held = "; call NativeActivity.IsPermitted " + write;
		// Under deny, WRITE is denied and reads as not permitted. Under never, READ is denied for
		// good. Under grant, READ still comes back denied forever, while WRITE is granted and then
		// reads as permitted.
		Play ("permission deny" + ask + write + held + "; permission never" + ask + read + "; permission grant" + ask + read + ask + write + held);
		// The android.permission. prefix is dropped before comparing.
		Assert.Equal (new[] { "denied " + write, "forever " + read, "forever " + read, "granted " + write }, heard.Select (h => h.Replace ("android.permission.", "")));
		Assert.Equal ((1, 1), (Count ("IsPermitted = False"), Count ("IsPermitted = True")));
	}

	/// <summary>
	/// The decorations stand at the screen's left edge, face the camera and turn; Play ignores a
	/// press under the exit prompt; a pressed UI button and the Play sprite button shrink to 90%,
	/// the UI button comes back, and Play starts the game on release; the shop's centred character
	/// turns.
	/// </summary>
	[Fact]
	public void ButtonFeedbackAndSceneDressing () {
		// Runs five seconds of the menu in this process.
		Play ("wait 5");
		Transform board = GameObject.Find ("BillboardDecoration").transform, shop = GameObject.Find ("Shop").transform, play = GameObject.Find ("Play").transform;
		// EdgeDecoration projects to screen x 0, BillboardDecoration faces the camera (a dot
		// product of 1), and RotatingDecoration has turned.
		Assert.Equal (0, Camera.main.WorldToScreenPoint (GameObject.Find ("EdgeDecoration").transform.position).x, 2);
		Assert.Equal (1, Vector3.Dot (board.forward, (Camera.main.transform.position - board.position).normalized), 3);
		Assert.NotEqual (Quaternion.identity, GameObject.Find ("RotatingDecoration").transform.rotation);
		// Play's screen point, with z set to 0 for the mouse calls.
		Vector3 point = Camera.main.WorldToScreenPoint (play.position);
		point.z = 0;
		// Back opens the exit prompt, and the press plus 0.3 s happen under it. The prompt is
		// closed before release, so Play stays at full scale and no tutorial starts.
		Back ();
		Engine.Mouse (true, point);
		Wait (0.3f);
		Back ();
		Engine.Mouse (false, point);
		Wait (0.5f);
		Assert.Equal ((1f, false), (play.localScale.x, GlobalData.isInTutorial));
		// Shop's ButtonEffect is driven directly while the mouse holds Play, and both shrink to
		// 0.9. Releasing brings Shop back to 1 and starts the game, which on first play is the
		// tutorial.
		Get<ButtonEffect> ("Shop").OnPointerDown (null);
		Engine.Mouse (true, point);
		Wait (0.3f);
		Assert.Equal (0.9f, shop.localScale.x);
		Assert.Equal (0.9f, play.localScale.x, 2);
		Get<ButtonEffect> ("Shop").OnPointerUp (null);
		Engine.Mouse (false, point);
		Wait (0.3f);
		Assert.Equal ((1f, true), (shop.localScale.x, GlobalData.isInTutorial));
		// A second in-process run on the same data opens the shop on char3, and within 0.5 s the
		// shown character turns 40 to 60 degrees.
		Play ("click Shop; wait 0.5; swipe char3; wait 0.5");
		Transform view = CharacterRotation.Instance.characterTransform;
		Vector3 before = view.forward;
		Wait (0.5f);
		Assert.Equal ("char3", view.parent.name);
		Assert.InRange (Vector3.Angle (before, view.forward), 40, 60);
	}

	[Fact]
	public void HelpersForCallers () {
		// Before any language is chosen, oops gives OOPS! and an unknown key gives an empty
		// string. Colors.RGB scales 0-255 to 0-1, so 51 becomes 0.2. After French, oops gives OUPS
		// !.
		string output = Host.Play ("call Localize.GetTextWithVariableKey oops; call Localize.GetTextValue no_such_key; call Colors.RGB 255 0 51; click CloseUpdate; wait 0.3; click Language; wait 0.5; click French; call Localize.GetTextWithVariableKey oops");
		Assert.Contains ("Localize.GetTextWithVariableKey = OOPS!\n", output);
		Assert.Contains ("Localize.GetTextValue = \n", output);
		Assert.Contains ("Colors.RGB = RGBA(1, 0, 0.2, 1)\n", output);
		Assert.EndsWith ("Localize.GetTextWithVariableKey = OUPS !\n", output);
		// GetVariablesName turns the Messages value back into its field name, oops.
		Assert.Equal ("oops", Localize.GetVariablesName (Messages.oops));
	}
}
