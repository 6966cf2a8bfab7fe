/*
 * Shows the update-info panel on the first launch that finds no stored flag, and closes it with a
 * shrink animation. Awake hides the panel, and Start shows it when isNewUpdate reports a first
 * run. The static isOpen lets Navigation's Escape handling close it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewUpdateInfo : MonoBehaviour {

    public static NewUpdateInfo Instance;
    public static bool isOpen;

    public GameObject UpdateInfo;
    public GameObject UpdatePanel;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        UpdateInfo.SetActive(false);
    }

    void Start()
    {
        if (isNewUpdate())
        {
            ShowUpdateInfo();
        }
    }

	public void ShowUpdateInfo()
    {
        isOpen = true;
        UpdateInfo.SetActive(true);
    }

    public void CloseUpdateInfo()
    {
        // The shrink and the delayed hide both use 0.25 s, so UpdateInfo is deactivated about when
        // the panel reaches its end scale. isOpen is cleared at once, so a second Escape during
        // the animation does not call this again.
        StartCoroutine(Actions._ZoomTo(UpdatePanel, PV.V_0_0_0, 0.25f));
        StartCoroutine(_CloseAll(0.25f));

        isOpen = false;
    }

    IEnumerator _CloseAll(float duration)
    {
        float t = 0;
        // t counts progress from 0 to 1. At 60 fps and 0.25 s that is about 15 frames, and t stops
        // advancing while Time.timeScale is 0 because deltaTime is then 0.
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            yield return null;
        }

        UpdateInfo.SetActive(false);
    }

    public bool isNewUpdate()
    {
        // GetInt returns 0 for a missing key, so the first call stores 1 and returns true, and
        // every later call returns false.
        if(PlayerPrefs.GetInt(CONSTANT.BUNDLE_VERSION) == 0)
        {
            PlayerPrefs.SetInt(CONSTANT.BUNDLE_VERSION, 1);
            return true;
        }

        return false;
    }
}
