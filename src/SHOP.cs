/*
 * Runs the shop screen: shows the coin balance, hides the no-ads offer once bought, and shows the
 * free-coin offer while the first timed event is not completed. Reward ads and store purchases
 * both arrive as static events subscribed in OnEnable and removed in OnDisable, so only an enabled
 * shop reacts to them. Coin grants go through GiveMoney, which adds to the bank, saves and
 * redraws.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using Sirenix.OdinInspector;


public class SHOP : MonoBehaviour
{
   

    public TextMeshProUGUI moneyTxt;

    public Currency bank;

    public GameObject noAdsOption;

    public GameObject freeCoinOption;

    //For Ads
    [FoldoutGroup("Callback events", false, 0)]
    public UnityEvent onRewardAdIncomplete;
    [FoldoutGroup("Callback events", false, 0)]
    public UnityEvent onRewardAdCompleted;

    public static SHOP mShopInstance;
    public TimedEventsManager timedEventsManager { get { return TimedEventsManager.instance; } }
    private void Awake()
    {
        // mShopInstance is assigned before anything that can throw; the empty catch hides any
        // failure, such as no TimedEventsManager or an empty event list, leaving the free-coin
        // option as set in the scene.
        try {
            mShopInstance = this;
            if (timedEventsManager.timedEvents.allEvents[0].completed)
            {
                freeCoinOption.SetActive(false);
            }
            else
            {
                freeCoinOption.SetActive(true);
            }
        } catch
        {
        }

    }



    void OnEnable()
    {
        Refresh();
        // Each += here is matched by a -= in OnDisable, so a disabled shop receives no ad or
        // purchase callbacks.
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
        Noodle.NoodleStore.OnPurchaseSucceeded += PurchaseSuccessfulListener;
    }


    void OnDisable()
    {
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;
        Noodle.NoodleStore.OnPurchaseSucceeded -= PurchaseSuccessfulListener;
    }

    

    //SHOP scene update
    private void Update()
    {
        // Repeats the Awake check every frame, so the free-coin option comes back when a repeating
        // timed event clears its completed flag.
        try {
            if (timedEventsManager.timedEvents.allEvents[0].completed)
            {
                freeCoinOption.SetActive(false);
            }
            else
            {
                freeCoinOption.SetActive(true);
            }
        }catch
        {
        }
    }

    /// <summary>
    /// With ads removed the reward is granted at once and event 0 is marked completed without
    /// checking its title, unlike the ad callback path.
    /// </summary>
    public void AdCurrencyRequest()
    {
        //Check if No_ADs is active
        if (SaveLoadHandler.coreData.noAds == false)
        {
            if (Noodle.NoodleSingleton<Noodle.NoodleAds>.Instance.IsRewardedAdAvailable)
            {
                // The shop passes its own GameObject so the callback can tell its ads apart from
                // other requesters'.
                AdManager.instance.ShowRewardAd(this.gameObject);
            }
            else
            {
                Debug.Log("AD not ready!");
            }
        }
        else
        {
            //add coins anyway
            onRewardAdCompleted.Invoke();
            try
            {
                timedEventsManager.timedEvents.allEvents[0].completed = true;
            }
            catch
            {
            }
        }
    }
    


    void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        // Callbacks for any other source object are ignored in both branches.
        if (wasSuccessful == true && sourceObject == this.gameObject)
        {
            onRewardAdCompleted.Invoke();
            try
            {
                // Event 0 is marked completed only if its title is "FreeCoin".
                if (timedEventsManager.timedEvents.allEvents[0].eventTitle == "FreeCoin")
                {
                    timedEventsManager.timedEvents.allEvents[0].completed = true;
                }
            }
            catch
            {
            }
        }
        else if (wasSuccessful == false && sourceObject == this.gameObject)
        {
            onRewardAdIncomplete.Invoke();
        }
    }


    public void GiveMoney(int Amount)
    {
        bank.Add(Amount);
        SaveLoadHandler.SaveCurrencyData();
        Refresh();
    }

    /// <summary>
    /// Unknown product IDs fall through to default and only redraw; each coin pack ID maps to a
    /// fixed amount, for example "9000_Coins" adds 9000.
    /// </summary>
    public void PurchaseSuccessfulListener(string productID)
    {
        switch (productID)
        {
            case "NoAds":
                SaveLoadHandler.coreData.noAds = true;
                SaveLoadHandler.SaveCoreData();
                break;

            case "1500_Coins":
                GiveMoney(1500);
                break;

            case "9000_Coins":
                GiveMoney(9000);
                break;

            case "19000_Coins":
                GiveMoney(19000);
                break;

            default:
                break;
        }
        Refresh();
    }

    /// <summary>
    /// noAdsOption may be left unset, but moneyTxt and bank must be assigned or this throws.
    /// </summary>
    void Refresh()
    {
        moneyTxt.text = bank.coins.ToString();
        if (noAdsOption != null)
        {
            if (SaveLoadHandler.coreData.noAds == true)
            {
                noAdsOption.SetActive(false);
            }
            else
            {
                noAdsOption.SetActive(true);
            }
        }
    }
}
