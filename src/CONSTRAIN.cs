public class CONSTRAIN {
	/// <summary>
	/// Games played before the rate prompt, and the step that LATER adds to that threshold.
	/// </summary>
	public const int RATE_GAME_PLAY_COUNT = 5;

	/// <summary>
	/// Points for each gem.
	/// </summary>
	public const int SCORE_TO_GIVE_STAR = 5;
}
