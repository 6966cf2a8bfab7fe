/*
 * Moves between scenes behind a fading full-screen panel and decides what the Escape key does.
 * LoadLevel starts StartLoading, which sets isInLoading, shows the canvas, fades loadingPanel to
 * opaque and loads the scene by build index. The sceneLoaded hook is registered only while this
 * component is enabled. It then runs EndLoading unless the load asked not to end automatically, in
 * which case the caller must call EndLoadingLevel. isInLoading stays true from the fade-in to the
 * end of the fade-out, and blocks new loads, Escape handling and Notification popups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour
{
    public static Navigation Instance;

    public Canvas canvas;
    public Image loadingPanel;

    public bool isDebug = false;

    /// <summary>
    /// LoadLevel passes these values straight to SceneManager.LoadScene, so the default numbering
    /// (GAMEPLAY 0 through FORTUNE_WHEEL 3) must match the build settings order.
    /// </summary>
    public enum LEVEL
    {
        GAMEPLAY,
        PURCHASE,
        LANGUAGE,
        FORTUNE_WHEEL
    }

    public bool isInLoading = false;
    /// <summary>
    /// Read by OnSceneLoaded. Set per load from autoEnd, and put back to true when a transition
    /// finishes.
    /// </summary>
    private bool isToEndAutomatically = false;

    public float loadingSpeed = 0.1f;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    /*
     *  Level Transisition
     */
    public void LoadLevel(LEVEL levelNo, bool autoEnd = true)
    {
        // A request made while a transition runs is dropped rather than queued.
        if(!isInLoading)
            StartCoroutine(StartLoading((int)levelNo, autoEnd));
    }
       
    private void Update()
    {
        // Each Escape release closes or triggers at most one thing, tried in this order:
        // notification popup, update info, interstitial ad, more games, pause, tutorial cancel,
        // fortune wheel result, then Back. During loading the key is ignored, and if nothing
        // matches the press does nothing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!isInLoading)
            {
                if (Notification.isOpened)
                {
                    if(isDebug)
                        Debug.Log("Notification Close Now from Nav");
                    Notification.Instance.ClosePopUp();
                    return;
                }
                if(NewUpdateInfo.isOpen)
                {
                    if (isDebug)
                        Debug.Log("NewUpdateInfo Close Now from Nav");
                    NewUpdateInfo.Instance.CloseUpdateInfo();
                    return;
                }

                if (CrossPromotion.IsShowingInterstitialAd())
                {
                    if (isDebug)
                        Debug.Log("Interstitial Ad Close Now from Nav");
                    CrossPromotion.CloseInterstitialAd();
                    return;
                }
                if (CrossPromotion.IsShowingMoreGames())
                {
                    if (isDebug)
                        Debug.Log("More Games Close Now from Nav");
                    CrossPromotion.CloseMoreGames();
                    return;
                }

                // Skipped while paused or in the tutorial, so in the tutorial the check below
                // cancels it instead of pausing.
                if (GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause)
                {
                    if (isDebug)
                        Debug.Log("Pause Game Now from Nav");
                    Manage.Instance.DoPause();
                    return;
                }
                if (GlobalData.isInTutorial)
                {
                    if(isDebug)
                        Debug.Log("Tutorial Cancle from Nav");
                    Manage.Instance.CancleTutorial();
                    return;
                }
                if (FortuneWheel.isResultOpen)
                {
                    FortuneWheel.Instance.CloseResult();
                    return;
                }

                // Back is reached only when GamePlay.Instance reports it has not been played, so
                // that instance must exist wherever Escape can get this far.
                if (!GamePlay.Instance.isPlayed)
                {
                    if (isDebug)
                        Debug.Log("Back Now from Nav");
                    Back();
                    return;
                }

            }
        }
    }

    // Back Nav
    public void Back()
    {
        // Build index 0, the GAMEPLAY scene, asks for confirmation with an EXIT popup. Any other
        // scene clears the game-over flag and returns to GAMEPLAY with automatic fade-out.
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.exit)), 
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.quit_game)), Notification.TYPE.EXIT);
        } else
        {
            GlobalData.isInGameOver = false;
            LoadLevel(LEVEL.GAMEPLAY);
        }
    }

    void OnApplicationPause()
    {
        // Any application pause message during gameplay goes to DoPause.
        if (GlobalData.isInGamePlay)
            Manage.Instance.DoPause();
    }

    // Nav corountines
    IEnumerator StartLoading(int level, bool autoEnd)
    {
        // The flags are set first so LoadLevel and Escape are blocked from the very start of the
        // transition.
        isInLoading = true;
        isToEndAutomatically = autoEnd;
        canvas.gameObject.SetActive(true);

        // Alpha is forced to 0 so every fade starts from fully transparent, whatever the panel
        // showed before.
        Color loadingPanelColor = loadingPanel.color;
        loadingPanelColor.a = 0;
        loadingPanel.color = loadingPanelColor;

        // Waiting for the fade to finish means the scene swap happens behind a fully opaque panel.
        yield return StartCoroutine(Actions._FadeTo(loadingPanel, 1f, loadingSpeed));

        SceneManager.LoadScene(level);
    }

    IEnumerator EndLoading()
    {
        yield return StartCoroutine(Actions._FadeTo(loadingPanel, 0, loadingSpeed));
        canvas.gameObject.SetActive(false);

        // Restored to true so the next load defaults to ending on its own. isInLoading is cleared
        // last, once the panel is already hidden.
        isToEndAutomatically = true;
        isInLoading = false;
    }

    /// <summary>
    /// Public entry for loads started with autoEnd false. It runs the fade-out whether or not a
    /// load is in progress.
    /// </summary>
    public void EndLoadingLevel()
    {
        StartCoroutine(EndLoading());
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // sceneLoaded fires for every scene load, so while the flag is true this also ends the
        // overlay after loads that LoadLevel did not start.
        if (isToEndAutomatically)
        {
            EndLoadingLevel();
        }
    }
}
