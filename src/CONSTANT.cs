using System.Collections.Generic;

public class CONSTANT {
	/// <summary>
	/// PlayerPrefs key that marks the update notice as shown; a new app version takes a new key.
	/// </summary>
	public const string BUNDLE_VERSION = "update_info_shown_1.0";

	/// <summary>
	/// A score, to the id of the achievement that reaching it unlocks.
	/// </summary>
	public static readonly Dictionary<int, string> ACHIEVEMENT_IDS = new Dictionary<int, string> () {
		{10, "achievement_score_10"}, {20, "achievement_score_20"}, {50, "achievement_score_50"}, {100, "achievement_score_100"}
	};
}
