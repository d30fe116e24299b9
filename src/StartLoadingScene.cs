/*
 * Drives the loading screen. It shows one random tip and asks for tracking consent before starting
 * analytics, ads, news and the store. Meanwhile it loads scene index 1 in the background, updating
 * a percentage label and a fill bar until the scene is allowed to activate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Noodle;
using Noodle.LinkSharing;
using Noodle.Gdpr.UI;

public class StartLoadingScene : MonoBehaviour
{
    public string AppID = "com.hahahah.gamename";
    public TextMeshProUGUI percentageTxt;
    public Image progressFill;
    private int progress = 0;
    private float minLoadingTime = 2f;
    public GameObject[] Tips;

    public UnityEvent onFailLicenseCheck;



    // Start is called before the first frame update
    void Start()
    {
        ShowRandomTips();

        // Analytics start only when tracking is allowed. Ads and news start either way and receive
        // the consent flag, and the store starts regardless.
        GdprConsentPopupWindow.ShowIfRequired(
                trackingAllowed =>
                {
                    if (trackingAllowed)
                    {
                        NoodleAnalytics.Instance.InitializeAnalytics();
                    }

                    if(AdManager.instance != null) 
                    { 
                        AdManager.instance.InitializeAds(trackingAllowed); 
                    }
                    NoodleNewsManager.Instance.StartSession(trackingAllowed);
                    NoodleStore.Instance.InitializeNoodleStore(); 

                });
        StartCoroutine(StartLoading());
    }

    private void FailLicenseCheck()
    {
        onFailLicenseCheck.Invoke();
    }

    void ShowRandomTips()
    {
        // Range with int arguments excludes the upper bound, so the index always points to a valid
        // tip.
        int randomIndex = UnityEngine.Random.Range(0, Tips.Length);
        for (int i = 0; i < Tips.Length; i++)
        {
            if (i == randomIndex)
            {
                Tips[i].SetActive(true);
            }
            else
            {
                Tips[i].SetActive(false);
            }
        }
    }
    float t;

    IEnumerator StartLoading()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        // While activation is held back, Unity stops reporting progress at 0.9, which is why
        // progress is divided by 0.9. For example, a progress of 0.45 shows as 50%.
        operation.allowSceneActivation = false;
        t = 0;

        while (!operation.isDone)
        {
            t += Time.deltaTime;
            progress = Mathf.RoundToInt(Mathf.Clamp01(operation.progress / 0.9f) * 100);
            percentageTxt.text = progress + "%";

            if (progressFill != null)
            {
                progressFill.fillAmount = Mathf.Clamp01(operation.progress / 0.9f);
            }
            
            // Activation waits for two things: the load must be finished, and at least
            // minLoadingTime seconds must have passed on screen.
            if (operation.progress >= 0.9f && t > minLoadingTime)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
