using Noodle;
using UnityEngine;

/// <summary>
/// Shows rewarded ads and tells every listener how each ended, with the object that asked for it.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public delegate void IncentivizedCallBack(bool wasSuccessful, GameObject sourceObject);
    public static event IncentivizedCallBack OnIncentivizedCallBack;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InitializeAds(bool trackingAllowed)
    {
        NoodleSingleton<NoodleAds>.Instance.Initialize(trackingAllowed);
    }

    public void ShowRewardAd(GameObject source)
    {
        NoodleSingleton<NoodleAds>.Instance.ShowRewardedAd(wasSuccessful =>
        {
            if (OnIncentivizedCallBack != null) OnIncentivizedCallBack(wasSuccessful, source);
        });
    }
}
