/// <summary>
/// Game-wide state flags, shared by the scenes and kept across scene loads.
/// </summary>
public class GlobalData {
	public static bool isInGamePlay;
	public static bool isInGameOver;
	public static bool isInTutorial;
	public static bool isInPause;
	public static bool isInRevival;
	public static bool isToAutoPlay;
	public static bool isRatePending;

	/// <summary>
	/// Every character costs this many "vc", as in IStoreCredits.
	/// </summary>
	public const int ItemPrice = 100;
}
