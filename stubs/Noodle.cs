// Stand-in for the publisher's Noodle SDK (Noodle, Noodle.LinkSharing, Noodle.Gdpr.UI): ads, analytics,
// store, news and consent are not rebuilt. Each call keeps what it was given. The store pays for
// nothing: only a test's own call reports a purchase as paid.
using System;

namespace Noodle
{
    public class NoodleSingleton<T> where T : new()
    {
        static T instance;

        /// <summary>Settable on the host side, to start again from a fresh one.</summary>
        public static T Instance
        {
            get
            {
                if (instance == null) instance = new T();
                return instance;
            }
            set { instance = value; }
        }
    }

    public class NoodleAnalytics : NoodleSingleton<NoodleAnalytics>
    {
        public bool IsInitialized { get; private set; }

        public void InitializeAnalytics()
        {
            IsInitialized = true;
        }
    }

    public class NoodleNewsManager : NoodleSingleton<NoodleNewsManager>
    {
        public bool SessionStarted { get; private set; }
        public bool TrackingAllowed { get; private set; }

        public void StartSession(bool trackingAllowed)
        {
            SessionStarted = true;
            TrackingAllowed = trackingAllowed;
        }
    }

    public class NoodleStore : NoodleSingleton<NoodleStore>
    {
        public static event Action<string> OnPurchaseSucceeded;

        public bool IsInitialized { get; private set; }

        public void InitializeNoodleStore()
        {
            IsInitialized = true;
        }

        /// <summary>Host side, for tests only: reports the product as paid.</summary>
        public static void ReportPaid(string productId)
        {
            if (OnPurchaseSucceeded != null) OnPurchaseSucceeded(productId);
        }
    }

    /// <summary>A rewarded ad is ready once ads are initialised and none is showing; the host ends it.</summary>
    public class NoodleAds : NoodleSingleton<NoodleAds>
    {
        bool initialized;
        Action<bool> onAdEnded;

        public bool TrackingAllowed { get; private set; }

        public bool IsRewardedAdAvailable
        {
            get { return initialized && onAdEnded == null; }
        }

        public void Initialize(bool trackingAllowed)
        {
            initialized = true;
            TrackingAllowed = trackingAllowed;
        }

        public void ShowRewardedAd(Action<bool> onEnded)
        {
            onAdEnded = onEnded;
        }

        /// <summary>Host side: the player watched the ad to the end (true) or closed it early (false).</summary>
        public void EndRewardedAd(bool watched)
        {
            Action<bool> ended = onAdEnded;
            onAdEnded = null;
            if (ended != null) ended(watched);
        }
    }
}

// Only imported by the scripts; a namespace needs one type to be imported.
namespace Noodle.LinkSharing
{
    public static class LinkShare
    {
    }
}

namespace Noodle.Gdpr.UI
{
    public static class GdprConsentPopupWindow
    {
        /// <summary>Host side: the player's answer to the consent popup.</summary>
        public static bool trackingAllowed;

        public static void ShowIfRequired(Action<bool> onConsent)
        {
            onConsent(trackingAllowed);
        }
    }
}
