/*
 * Runs one shared popup and one loading indicator on a single canvas. OpenPopUp fills the title
 * and text, picks which of five buttons and which icon show for the given TYPE, records that TYPE
 * in CURRENT_ACTION and animates in. Submit, the accept action, acts on CURRENT_ACTION and closes
 * through _ClosingPopUp, while ClosePopUp() is the dismiss path that Navigation's Escape handling
 * calls. Static isOpened tells Navigation a popup is up, and isClicked blocks repeated submits
 * until the close animation calls back. The progress bar shares the canvas and NotificationPanel
 * but never sets isOpened.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Notification : TimeScaleIndependentUpdate
{
    public static Notification Instance;
    /// <summary>
    /// Read by Navigation's Escape handling. True from OpenPopUp until _ClosingPopUp finishes, or
    /// until a pause-to-menu Submit clears it.
    /// </summary>
    public static bool isOpened;

    public enum TYPE
    {
        ERROR,
        SUCCESS,
        RATE,
        REVIVAL,
        ERROR_REVIVAL,
        PAUSE,
        EXIT
    }

    /// <summary>
    /// Set by OpenPopUp and read by Submit and ClosePopUp to decide what accepting or dismissing
    /// does.
    /// </summary>
    public TYPE CURRENT_ACTION;

    public GameObject canvas;

    public Image NotificationPanel;

    [Header("Popup")]
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIPAUSEImage;
    public Image UISound;
    /// <summary>
    /// As OpenPopUp uses them, 0 and 1 form a two-choice pair, 2 is the single confirm button, and
    /// 3 and 4 appear only on the PAUSE popup. buttonTexts uses the same indices.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;

    [Header("Progressbar")]
    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Image UIProgressBarPanel;

    /// <summary>
    /// Guards Submit against repeat taps. Set on the first accepted Submit and cleared in the close
    /// callback or by ClosePopUp().
    /// </summary>
    private bool isClicked = false;

    protected override void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        pauseWhenGameIsPaused = false;
    }

    protected override void Update()
    {
        base.Update();
    }

    /*
     *  ProgressBar
     */
    public void ShowProgressBar(System.Action<bool> isShowing)
    {
        StartCoroutine(_ShowingProgressBar((bool isShown) =>
        {
            isShowing(isShown);
        }));
    }

    public void HideProgressBar()
    {
        StartCoroutine(_HidingProgressBar());
    }

    /*
     *  PopUp
     */
    public void OpenPopUp(string title, string description, TYPE T)
    {
        // While Navigation is in a transition the popup is refused, and the caller is not told.
        if(Navigation.Instance.isInLoading)
        {
            return;
        }

        isOpened = true;

        canvas.SetActive(true);

        // DOTween fades the panel's alpha to 1 over 0.2 s.
        NotificationPanel.DOFade(1, 0.2f);

        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;

        // Each case sets the visibility of all five buttons and all five icons, plus
        // CURRENT_ACTION, so no visibility carries over from the previous popup. EXIT reuses the
        // error icon, and ERROR_REVIVAL matches ERROR except in what Submit does.
        switch (T)
        {
            case TYPE.SUCCESS:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.SUCCESS;
                UISuccessImage.SetActive(true);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
            case TYPE.ERROR:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
            case TYPE.ERROR_REVIVAL:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR_REVIVAL;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
            case TYPE.REVIVAL:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.REVIVAL;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(true);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
            case TYPE.RATE:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.later));
                CURRENT_ACTION = TYPE.RATE;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(true);
                UIPAUSEImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
            case TYPE.PAUSE:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(true);
                buttons[4].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                CURRENT_ACTION = TYPE.PAUSE;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(true);
                UIPAUSEImage.transform.localScale = PV.V_1_1_1;
                // The PAUSE popup snaps to full scale and opacity instead of animating. DOTween
                // tweens use scaled time by default and would not advance while Time.timeScale is
                // 0.
                ShowingPopUP();
                break;
            case TYPE.EXIT:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttons[4].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.EXIT;
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                StartCoroutine(_ShowingPopUp());
                break;
        }
    }

    /// <summary>
    /// Dismiss path. It resumes a time-stopped game, sends a declined REVIVAL back to the menu, and
    /// for RATE adds CONSTRAIN.RATE_GAME_PLAY_COUNT to the stored rate_at_gameplay_key count. It
    /// then animates out and clears the pause and click flags.
    /// </summary>
    public void ClosePopUp()
    {
        // Resumed first so the close tweens, which run on scaled time, can advance.
        if(Time.timeScale == 0)
        {
            Manage.Instance.DoResume();
        }

        if(CURRENT_ACTION == TYPE.REVIVAL)
        {
            Manage.Instance.ReturnToMenu();
        }

        if (CURRENT_ACTION == TYPE.RATE)
        {
            // GetInt yields 0 when the key is absent, so the first "later" stores exactly
            // RATE_GAME_PLAY_COUNT.
            int rateShownInGameplay = PlayerPrefs.GetInt("rate_at_gameplay_key");
            rateShownInGameplay += CONSTRAIN.RATE_GAME_PLAY_COUNT;
            PlayerPrefs.SetInt("rate_at_gameplay_key", rateShownInGameplay);   
        }

        StartCoroutine(_ClosingPopUp((bool isClosed) =>
        {
            GlobalData.isInPause = false;
            isClicked = false;
        }));
    }

    /// <summary>
    /// Plain close with a caller callback. None of the resume, REVIVAL or RATE handling of
    /// ClosePopUp() happens here.
    /// </summary>
    public void ClosePopUp(System.Action<bool> done)
    {
        StartCoroutine(_ClosingPopUp((bool isClosed) =>
        {
            done(isClosed);
        }));
    }

    public void Submit(bool loadMainMenu = false)
    {
        // isClicked stays true until the close animation calls back, so taps during the two
        // PV.W_P2 waits of the close are ignored.
        if (isClicked)
            return;

        isClicked = true;

        switch (CURRENT_ACTION)
        {
            case TYPE.SUCCESS:
                // In Success Type just hide the Notification
                ClosePopUp((bool isClosed) =>
                {
                    isClicked = false;
                });
                break;
            case TYPE.ERROR:
                // In Error Type just hide the Notification
                ClosePopUp((bool isClosed) =>
                {
                    isClicked = false;
                });
                break;
            // Gameplay reloads only after the close animation ends, so the popup is gone before
            // the transition starts.
            case TYPE.ERROR_REVIVAL:
                ClosePopUp((bool isClosed) =>
                {
                    isClicked = false;
                    Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
                });
                break;
            case TYPE.RATE:
                // In Rate Type Close the Notification and Rate
                ClosePopUp((bool isClosed) =>
                {
                    // Rating starts after the popup has closed. RateApp.isNeedToShowRate is also
                    // cleared by _ClosingPopUp at the start of every close.
                    RateApp.Instance.Rate();
                    isClicked = false;

                    RateApp.isNeedToShowRate = false;
                });
                break;
            case TYPE.REVIVAL:
                ClosePopUp((bool isClosed) =>
                {
                    // Manage.isToRevive is set before ReturnToMenu runs. The dismiss path in
                    // ClosePopUp() returns to the menu without setting it.
                    com.ralvetro.services.Analytics.AnalyticsService.Report("Expert_Revival_Took_By_Video");
                    Manage.isToRevive = true;
                    Manage.Instance.ReturnToMenu();
                    isClicked = false;
                });
                break;
            case TYPE.PAUSE:
                // Resuming before the close keeps the scaled-time close tweens moving.
                Manage.Instance.DoResume();
                ClosePopUp((bool isClosed) =>
                {
                    GlobalData.isInPause = false;
                    isClicked = false;
                });
                // With loadMainMenu the game flags are reset and the GAMEPLAY load starts right
                // away, without waiting for the close animation; isOpened is cleared here as well.
                if (loadMainMenu)
                {
                    GlobalData.isInGamePlay = false;
                    GlobalData.isInGameOver = false;
                    GlobalData.isInTutorial = false;
                    GlobalData.isInPause = false;
                    GlobalData.isInRevival = AdExpert.alreadyInRevival = false;
                    isOpened = false;
                    Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
                }
                break;
            case TYPE.EXIT:
                ClosePopUp((bool isClosed) =>
                {
                    GlobalData.isInPause = false;
                    isClicked = false;
                });
                // Quit is called without waiting for the close animation. In the Unity editor
                // Application.Quit has no effect, so there the popup just closes.
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Shows the popup at once with no tween: canvas on, panel opaque, popup at PV.V_1_1_1 scale.
    /// </summary>
    private void ShowingPopUP()
    {
        canvas.SetActive(true);
        // Colors.Alpha takes alpha on the 0 to 255 scale, so 255 makes the panel fully opaque.
        NotificationPanel.color = Colors.Alpha(NotificationPanel.color, 255f);
        UIParentPopUp.transform.localScale = PV.V_1_1_1;
    }

    /*
     *  Coroutines for ProgressBar
     */
    IEnumerator _ShowingProgressBar(System.Action<bool> isShown)
    {
        canvas.SetActive(true);

        StartCoroutine(Actions._FadeTo(NotificationPanel, 1, 0.2f));

        UIParentProgressBar.SetActive(true);

        StartCoroutine(Actions._ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));

        yield return PV.W_P2;

        StartCoroutine(Actions._ZoomTo(UIProgressBarLoading, PV.V_1_1_1, 0.2f));
        
        yield return PV.W_P2;

        isShown(true);
    }

    IEnumerator _HidingProgressBar()
    {
        // Only the bar's own objects change here; the canvas and NotificationPanel stay as the
        // show left them.
        StartCoroutine(Actions._ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));
        
        yield return PV.W_P2;

        StartCoroutine(Actions._ZoomTo(UIProgressBarLoading, PV.V_0_0_0, 0.2f));
        StartCoroutine(Actions._FadeTo(UIProgressBarPanel, -0.1f, 0.2f));
        
        yield return PV.W_P2;

        UIParentProgressBar.SetActive(false);
    }

    /*
     *  Coroutines for Popup
     */
    IEnumerator _ShowingPopUp()
    {
        UIParentPopUp.transform.DOScale(1.3f, 0.2f);

        yield return PV.W_P2;

        UIParentPopUp.transform.DOScale(1f, 0.2f);
    }

    IEnumerator _ClosingPopUp(System.Action<bool> isClosed)
    {
        RateApp.isNeedToShowRate = false;

        // The grow pulse runs only if a popup is marked open; the shrink to 0 and the fade below
        // always run.
        if (isOpened)
        {
            UIParentPopUp.transform.DOScale(1.3f, 0.2f);
        }

        yield return PV.W_P2;

        UIParentPopUp.transform.DOScale(0f, 0.2f);
        NotificationPanel.DOFade(-0.1f, 0.2f);

        yield return PV.W_P2;

        // isOpened is cleared and the canvas hidden before the callback, so a callback that opens
        // a new popup is not undone afterwards.
        isOpened = false;
        canvas.SetActive(false);
        // The callback always receives true.
        isClosed(true);

        yield return null;
    }

    /*
     *  Sounds
     */

    public void ButtonSound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void ToggleSound()
    {
        SoundManager.Instance.ToggleSound();
    }
}
