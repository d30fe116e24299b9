/*
 * Runs the revive countdown on the death screen. While enabled it counts down in unscaled time,
 * pausing while the shop is open or a rewarded ad is playing, and when time runs out it ends the
 * game. The player can revive by spending coins or watching a rewarded ad. The ad result arrives
 * through the ad manager's static callback, which this page subscribes to only while enabled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class YouDiedPage : MonoBehaviour
{
    public float timerDuration = 5f;
    private float currentTime;
    [Header("reference")]
    public TextMeshProUGUI priceTag;
    public int revivePrice = 300;
    public Image timerBar;
    public Currency bank;
    public GameObject shop;
    public Text debugText;

    private bool countingDown = true;
    private bool playingAd;

    [FoldoutGroup("Callback events")]
    public UnityEvent onReset;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRevived;

    [FoldoutGroup("Callback events")]
    public UnityEvent onPurchaseSucceeded;
    [FoldoutGroup("Callback events")]
    public UnityEvent onPurchaseFailed;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRewardAdIncomplete;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRewardAdCompleted;
    [FoldoutGroup("Callback events")]
    public UnityEvent onTimesUp;

    private void OnEnable()
    {
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
        // Every enable restarts the full countdown and clears the ad flag, so the page can be
        // shown again after a revive.
        currentTime = timerDuration;
        countingDown = true;
        playingAd = false;
        priceTag.text = revivePrice.ToString(); 
        if (GameController.instance.allowRevive == 2)
        {
            onReset.Invoke();
        }
    } 

    private void OnDisable()
    {
        countingDown = false;
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;
    }

    private void Update()
    {
        if (countingDown)
        {
            // Unscaled time keeps the timer running even when the game's time scale is zero.
            currentTime -= Time.unscaledDeltaTime;
            if (currentTime < 0)
            {
                currentTime = 0;
                countingDown = false;
                TimesUp();
            }
            // The fill tracks remaining time. For example, 2.5 of 5 seconds left gives 0.5.
            timerBar.fillAmount = currentTime / timerDuration;
        }
        // The countdown pauses while the shop is open or an ad is playing, and resumes otherwise
        // while time is left, so TimesUp runs once.
        if (!shop.activeSelf && !playingAd && currentTime > 0)
        {
            countingDown = true;
        } else
        {
            countingDown = false;
        }
    }

    private void TimesUp()
    {
        // A player whose username is set and differs from the fixed default name loses normally,
        // with revives set to zero. Otherwise the no-name death path runs.
        if (SaveLoadHandler.nameData.username != string.Empty && SaveLoadHandler.nameData.username != "Nood Climbr")
        {
            GameController.instance.allowRevive = 0;
            GameController.instance.LoseGame();
        }
        else
        {
            GameController.instance.GameDieingNoName();
        }
    }

    public void CoinsReviveRequset()
    {
        if(bank.Spend(revivePrice))
        {
            Revive();
            onPurchaseSucceeded.Invoke();
        }
        else
        {
            // Opening the shop after a failed payment also pauses the countdown through Update.
            shop.SetActive(true);
            onPurchaseFailed.Invoke();
        }
    }

    public void AdReviveRequest()
    {
        if (!SaveLoadHandler.coreData.noAds)
        {
            // If no rewarded ad is ready, the request only logs a message and the countdown keeps
            // running.
            if (Noodle.NoodleSingleton<Noodle.NoodleAds>.Instance.IsRewardedAdAvailable)
            {
                playingAd = true;
                AdManager.instance.ShowRewardAd(this.gameObject);
            }
            else
            {
                Debug.Log("AD not ready!");
            }
        } else
        {
            // Players with ads turned off revive at once, as if they had watched the ad.
            Revive();
            onRewardAdCompleted.Invoke();
        }
    }

    public void Revive()
    {
        // Each revive uses one from the controller's allowance before the controller restores
        // play.
        GameController.instance.allowRevive--;
        GameController.instance.Revive();
    }

    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        if(debugText != null)
        { 
            debugText.text = wasSuccessful.ToString();
        }
        // Only callbacks that name this page's object as the source are acted on. A failed ad
        // clears playingAd, so the countdown resumes.
        if (wasSuccessful && sourceObject == this.gameObject)
        {
            Revive();
            onRewardAdCompleted.Invoke();
        }
        else if (!wasSuccessful && sourceObject == this.gameObject)
        {
            playingAd = false;
            onRewardAdIncomplete.Invoke();
        }
    }
}
