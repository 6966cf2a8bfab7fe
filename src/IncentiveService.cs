/*
 * Runs the free-currency offers and the character-unlock button on the menu. Start hides all offer
 * buttons, checks whether a character can be unlocked, and one second later picks an offer. The
 * first-time bonus wins over the daily bonus, and an available video then replaces either one.
 * CURRENT_OFFER records the choice, and DoCelebration grants currency to match it. The first-time
 * flag and the daily timestamp persist in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using com.ralvetro.services.Analytics;

public enum OFFERS {
	WATCH_AD,
    FIRST_TIME,
    DAILY
}

public class IncentiveService : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first.
    /// </summary>
    public static IncentiveService Instance;

    public OFFERS CURRENT_OFFER;

    public GameObject watchAdButton;
    public GameObject freeOfferButton;

    public GameObject success;
    public GameObject success80;

    public GameObject characterOfferButton;
    public GameObject characterUnlockCelebrationButton;

    public MeshFilter itemMeshFilter;

    public ParticleSystem starParticle;
    public ParticleSystem starParticleForCharacter;

    private const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";
    private const string FIRST_TIME_OFFER = "IS_BONUS_FIRST_TIME";

    /// <summary>
    /// Minimum hours between daily offers.
    /// </summary>
    private static readonly int MAX_HOURS_TO_SHOW_DAILY_OFFER = 6;
    /// <summary>
    /// Games that must be played before the first-time offer can appear.
    /// </summary>
    private static readonly int MAX_FIRST_TIME_OFFER_COUNTER = 3;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        ActiveOfferButton(null);
        CheckToUnlockCharacter();
        // Invoke finds the method by its string name, so renaming CheckToShowOffer silently stops
        // the offer check.
        Invoke("CheckToShowOffer", 1.0f);
    }

    public void CheckToUnlockCharacter()
    {
        // Shows the unlock button when the balance reaches GlobalData.ItemPrice and
        // PurchaseManager reports a player to show. It never hides the button when either check
        // fails.
        if (IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY) >= GlobalData.ItemPrice &&
            PurchaseManager.Instance.IsToShowPlayer())
        {
            ActiveUnlockCharacterButton(characterOfferButton);
        }
    }

    public void CheckToShowOffer()
    {
        if (this.IsToShowFirstTimeFreeOffer())
        {
            CURRENT_OFFER = OFFERS.FIRST_TIME;
            ActiveOfferButton(freeOfferButton);
        }
        else if (this.IsToShowDailyOffer())
        {
            CURRENT_OFFER = OFFERS.DAILY;
            ActiveOfferButton(this.freeOfferButton);
        }

        // Checked separately from the two offers above. When a video is available, it also sets
        // the first-time flag and restarts the daily six-hour wait.
        if (this.IsToShowVideoAdOffer())
        {
            SetFlagToFirstTimeOffer();
            SaveCurrentTime(DAILY_OFFER_TIME);
            CURRENT_OFFER = OFFERS.WATCH_AD;
            ActiveOfferButton(watchAdButton);

        }
    }

    public void UnlockCharacter()
    {   
        var item = PurchaseManager.Instance.UnlockRandomUniquePlayer();
        if (item != null)
        {
            itemMeshFilter.mesh = item;
            CupManager.Instance.ChangeCupMesh(item);
            starParticleForCharacter.Stop();
            starParticleForCharacter.Play();
            ActiveUnlockCharacterButton(characterUnlockCelebrationButton);
        }
    }

    public void DoCelebration()
    {
        // FIRST_TIME grants 80 and sets its flag. DAILY grants 25 and restarts the timer. WATCH_AD
        // grants 25 and stores nothing.
        switch (CURRENT_OFFER)
        {
            case OFFERS.FIRST_TIME:
                IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 80);
                SetFlagToFirstTimeOffer();
                ActiveOfferButton(success80);
                break;
            case OFFERS.DAILY:
                IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 25);
                SaveCurrentTime(DAILY_OFFER_TIME);
                ActiveOfferButton(success);
                break;
            case OFFERS.WATCH_AD:
                IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 25);
                ActiveOfferButton(success);
                break;
        }
        
        ShowParticleEffect();
        // The balance has just risen, so the unlock button may now apply.
        CheckToUnlockCharacter();
    }

    private void ShowParticleEffect()
    {
        starParticle.Stop();
        starParticle.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
    }

    /// <summary>
    /// Time grows by deltaTime / 2 until it reaches 1, so the label refreshes every frame for about
    /// two seconds.
    /// </summary>
    private IEnumerator UpdateRuby()
    {
        float time = 0f;
        while (time < 1.0f)
        {
            time += Time.deltaTime / 2f;
            ContextMenu.Instance.gameRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
            yield return null;
        }
        yield return null;
    }

    private bool IsToShowFirstTimeFreeOffer()
    {
        // GetInt returns 0 for a missing key. After 3 games played, the offer shows until
        // SetFlagToFirstTimeOffer stores 1.
        if (int.Parse(Stat.GetTotalGamePlayed()) >= MAX_FIRST_TIME_OFFER_COUNTER)
        {
            return PlayerPrefs.GetInt(IncentiveService.FIRST_TIME_OFFER) == 0;
        }
        return false;
    }

    private bool IsToShowDailyOffer()
    {
        var lastTime = PlayerPrefs.GetString(IncentiveService.DAILY_OFFER_TIME);
        // The very first check only stores the current time and returns false, so the first daily
        // offer appears six hours later.
        if (lastTime == string.Empty)
        {
            SaveCurrentTime(IncentiveService.DAILY_OFFER_TIME);
        }
        else
        {
            var time = GetTime(lastTime);
            var currentTime = System.DateTime.Now;
            var timeSpan = currentTime - time;
            // For example, a time saved at 8:00 and read at 14:00 gives 6.0 hours, which meets the
            // limit.
            if (timeSpan.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_OFFER)
                return true;
        }
        return false;
    }

    private bool IsToShowVideoAdOffer()
    {
        return AdExpert.Instance.IsVideoAvailable();
    }

    private void DisableButton(GameObject button)
    {
        button.SetActive(false);
    }

    private System.DateTime GetTime(string timeString)
    {
        // Expects six underscore-separated integers in year, month, day, hour, minute, second
        // order, as SaveCurrentTime writes them.
        var time = timeString.Split('_');
        return new System.DateTime(int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]),
            int.Parse(time[3]), int.Parse(time[4]), int.Parse(time[5]));
    }

    private void SetFlagToFirstTimeOffer()
    {
        PlayerPrefs.SetInt(IncentiveService.FIRST_TIME_OFFER, 1);
    }

    private void SaveCurrentTime(string key)
    {
        // Local time, written as unpadded numbers joined by underscores, the layout GetTime
        // parses.
        var time = System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second;
        PlayerPrefs.SetString(key, time);

    }

    public void ActiveOfferButton(GameObject button)
    {
        // Acts only in the scene at build index 0; calls from other scenes leave every button
        // unchanged.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            watchAdButton.SetActive(false);
            freeOfferButton.SetActive(false);
            success.SetActive(false);
            success80.SetActive(false);
            // Passing null just hides all four objects.
            if (button != null) button.SetActive(true);
        }
    }

    public void ActiveUnlockCharacterButton(GameObject button)
    {
        characterOfferButton.SetActive(false);
        characterUnlockCelebrationButton.SetActive(false);
        if (button != null) button.SetActive(true);
    }
}
