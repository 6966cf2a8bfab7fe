using UnityEngine;

/// <summary>
/// The player's statistics, kept in PlayerPrefs.
/// </summary>
public class Stat {
	private const string FIRST_TIME = "stat_first_time";
	private const string GAME_PLAYED = "stat_game_played";
	private const string TOTAL_SCORE = "stat_total_score";
	private const string SECONDS_PLAYED = "stat_seconds_played";

	/// <summary>
	/// Has a side effect: the first call records that it was asked, so only the first call ever
	/// returns true.
	/// </summary>
	public static bool IsFirstTime() {
		if (PlayerPrefs.GetInt (FIRST_TIME) == 0) {
			PlayerPrefs.SetInt (FIRST_TIME, 1);
			return true;
		}
		return false;
	}

	public static void SetGamePlayCounts() {
		PlayerPrefs.SetInt (GAME_PLAYED, PlayerPrefs.GetInt (GAME_PLAYED) + 1);
	}

	/// <summary>
	/// An integer string, which callers int.Parse.
	/// </summary>
	public static string GetTotalGamePlayed() {
		return PlayerPrefs.GetInt (GAME_PLAYED).ToString ();
	}

	/// <summary>
	/// Adds the score of the round to the running total.
	/// </summary>
	public static void SetScore() {
		PlayerPrefs.SetInt (TOTAL_SCORE, PlayerPrefs.GetInt (TOTAL_SCORE) + ScoreManager.score);
	}

	public static void CountSeconds(float seconds) {
		PlayerPrefs.SetInt (SECONDS_PLAYED, PlayerPrefs.GetInt (SECONDS_PLAYED) + (int)Mathf.Ceil (seconds));
	}
}
