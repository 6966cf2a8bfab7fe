/*
 * Decides when to prompt for a rating by comparing total games played with a stored threshold, and
 * records when the player has rated.
 */
using UnityEngine;
using System.Linq.Expressions;
using com.ralvetro.services.Analytics;

public class RateApp : MonoBehaviour
{
    public static RateApp Instance;
    public static bool isNeedToShowRate = false;

    void Awake()
    {
        if(Instance == null)
            Instance = this;
        
        // The threshold is seeded only on the first run, so a stored value survives later
        // launches.
        if(!PlayerPrefs.HasKey("rate_at_gameplay_key"))
            PlayerPrefs.SetInt("rate_at_gameplay_key",CONSTRAIN.RATE_GAME_PLAY_COUNT);
    }

    public void CheckForRateApp()
    {
        // reviewKey reads 0 until Rate stores 1, after which no prompt is flagged again.
        if(PlayerPrefs.GetInt("reviewKey") == 0)
        {
            int gamePlayed = int.Parse(Stat.GetTotalGamePlayed());
            // Example: if the threshold were 5, the fifth game played sets both pending flags.
            // Showing the popup is left to ShowRate.
            if(gamePlayed >= PlayerPrefs.GetInt("rate_at_gameplay_key"))
            {
				isNeedToShowRate = true;
				GlobalData.isRatePending = true;
            }
        }
    }

    public void ShowRate()
    {
		AnalyticsService.Report("Rate_Offered");
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => (Messages.rate))), Localize.Instance.GetTextValue(Localize.GetMemberName(() => (Messages.if_you_like_this_game))), Notification.TYPE.RATE);

    }

    public void Rate()
    {
		AnalyticsService.Report("Rated");
        PlayerPrefs.SetInt("reviewKey",1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");        
    }

}
