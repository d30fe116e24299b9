/*
 * Tests the loading scene, rewards driven by PlayFab cloud scripts, and rewarded-ad callbacks. A
 * creates a bare object with one component, E wraps a callback in a UnityEvent so counters can
 * watch events, and Ads reads the shared ad singleton, which tests replace before use. Cloud
 * replies are set per function name in CloudScriptReplies before each call.
 */
using System.Linq;
using Noodle;
using Noodle.Gdpr.UI;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : TestBase
{
    static T A<T>() where T : Component => new GameObject().AddComponent<T>();
    static UnityEvent E(UnityAction a)
    {
        var e = new UnityEvent();
        e.AddListener(a);
        return e;
    }
    static NoodleAds Ads => NoodleSingleton<NoodleAds>.Instance;

    [Fact]
    public void LoadingScene()
    {
        EngineHost.AddScene("Start", () => { });
        EngineHost.AddScene("Game", () => { });
        NoodleAnalytics.Instance = new NoodleAnalytics();
        NoodleNewsManager.Instance = new NoodleNewsManager();
        NoodleStore.Instance = new NoodleStore();
        NoodleSingleton<NoodleAds>.Instance = new NoodleAds();
        // With tracking not allowed, the first loader is expected to start every service except
        // analytics.
        GdprConsentPopupWindow.trackingAllowed = false;
        Make<AdManager>();
        var tips = new[] { new GameObject(), new GameObject(), new GameObject() };
        var s = Make<StartLoadingScene>(x =>
        {
            x.Tips = tips;
            x.percentageTxt = A<TextMeshProUGUI>();
            x.progressFill = A<Image>();
        });
        // After two half-second frames, one of the three tips is shown and progress is one third
        // (33%).
        EngineHost.Frames(2, 0.5f);
        Assert.Single(tips, t => t.activeSelf);
        Assert.False(NoodleAnalytics.Instance.IsInitialized);
        Assert.True(Ads.IsRewardedAdAvailable);
        Assert.True(NoodleNewsManager.Instance.SessionStarted);
        Assert.True(NoodleStore.Instance.IsInitialized);
        Assert.Equal("33%", s.percentageTxt.text);
        Assert.Equal(1 / 3f, s.progressFill.fillAmount, 3);
        // Progress reaches 100% before the scene changes; the Game scene loads only after one more
        // half second.
        EngineHost.Frames(3, 0.5f);
        Assert.Equal("100%", s.percentageTxt.text);
        Assert.Equal("Untitled", SceneManager.GetSceneAt(0).name);
        EngineHost.Frame(0.5f);
        Assert.Equal("Game", SceneManager.GetSceneAt(0).name);
        // A second loader, started with tracking allowed, is expected to initialise analytics and
        // pass tracking on to ads.
        GdprConsentPopupWindow.trackingAllowed = true;
        Make<StartLoadingScene>(x => x.percentageTxt = s.percentageTxt);
        EngineHost.Frame();
        Assert.True(NoodleAnalytics.Instance.IsInitialized);
        Assert.True(Ads.TrackingAllowed);
        Assert.Empty(errors);
    }

    /// <summary>
    /// Builds a streak reply whose LoginStreak sets how many day marks are active.
    /// </summary>
    static string Day(int d) => "{\"LoginStreak\":" + d + ",\"FormatNextReward\":\"05:30:00\"}";

    [Fact]
    public void Rewards()
    {
        // Clears credentials and scripted replies left over from earlier tests.
        PlayFabClientAPI.ForgetAllCredentials();
        PlayFabClientAPI.CloudScriptReplies.Clear();
        int first = 0, share = 0;
        var marks = Enumerable.Range(0, 5).Select(i => new GameObject()).ToArray();
        RewardsManager r = null;
        EngineHost.Build(() =>
        {
            A<GeneralGameController>();
            var e = A<PlayFabEventsManager>();
            e.OnFirstLoginEvent = E(() => first++);
            e.OnDailyShareReward = E(() => share++);
            var c = A<CoinReward>();
            c.dayMarks = marks;
            A<PlayFabReferenceUI>().loginStreakReward = c;
            r = A<RewardsManager>();
        });
        int On() => marks.Count(m => m.activeSelf);
        void Reply(string f, string v) => PlayFabClientAPI.CloudScriptReplies[f] = new ExecuteCloudScriptResult { FunctionResult = v };
        // Building the scene is expected to log the client in.
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());
        Reply("CheckDailyReward", "False");
        r.CheckDailyReward();
        Assert.DoesNotContain("Daily Reward Obtained!", logs);
        Reply("CheckDailyReward", "True");
        r.CheckDailyReward();
        Assert.Contains("Daily Reward Obtained!", logs);
        // Coins are saved and all data deleted, yet after a first-login reply the in-memory
        // balance is expected to still be 77.
        SaveLoadHandler.currencyData.coins = 77;
        SaveLoadHandler.SaveCurrencyData();
        SaveLoadHandler.DeleteAllData();
        Reply("CheckIn", "FirstLogin");
        r.CheckLoginStreak();
        Assert.Equal(1, first);
        Assert.Equal(77, SaveLoadHandler.currencyData.coins);
        Reply("CheckIn", Day(3));
        r.CheckLoginStreak();
        Assert.Equal(3, On());
        Reply("SimulateDay", Day(4));
        r.SimulateDay();
        Assert.Equal(4, On());
        Reply("ResetCurrentTracker", Day(1));
        r.ResetTracker();
        Assert.Equal(1, On());
        Reply("DailyShareCheck", "False");
        r.DailyShareCheck();
        Assert.Equal(0, share);
        Reply("DailyShareCheck", "True");
        r.DailyShareCheck();
        Assert.Equal(1, share);
        // Without a scripted reply, the call is expected to log one HTTP 400 CloudScriptNotFound
        // error that names the function.
        PlayFabClientAPI.CloudScriptReplies.Remove("CheckDailyReward");
        r.CheckDailyReward();
        string err = Assert.Single(errors);
        Assert.StartsWith("HTTP:400\n ERROR:CloudScriptNotFound -- No CloudScript", err);
        Assert.Contains("[FunctionName, ", err);
        // Once logged out, every reward call is expected to do nothing: no logs and no errors.
        PlayFabClientAPI.ForgetAllCredentials();
        logs.Clear();
        errors.Clear();
        r.CheckDailyReward();
        r.CheckLoginStreak();
        r.ResetTracker();
        r.DailyShareCheck();
        Assert.Empty(logs);
        Assert.Empty(errors);
    }

    [Fact]
    public void RewardedAds()
    {
        NoodleSingleton<NoodleAds>.Instance = new NoodleAds();
        SaveLoadHandler.LoadGame();
        int sf = 0, ok = 0, fail = 0;
        SHOP shop = null;
        YouDiedPage page = null;
        GameController gc = null;
        EngineHost.Build(() =>
        {
            A<AdManager>();
            gc = A<GameController>();
            gc.revivePage = new GameObject();
            shop = A<SHOP>();
            shop.moneyTxt = A<TextMeshProUGUI>();
            shop.bank = A<Currency>();
            shop.onRewardAdCompleted = E(() => shop.GiveMoney(100));
            shop.onRewardAdIncomplete = E(() => sf++);
            page = A<YouDiedPage>();
            page.priceTag = A<TextMeshProUGUI>();
            page.onRewardAdCompleted = E(() => ok++);
            page.onRewardAdIncomplete = E(() => fail++);
        });
        shop.AdCurrencyRequest();
        page.AdReviveRequest();
        // Before InitializeAds, both requests only log that the ad is not ready.
        Assert.Equal(2, logs.Count(l => l == "AD not ready!"));
        AdManager.instance.InitializeAds(true);
        shop.AdCurrencyRequest();
        Ads.EndRewardedAd(true);
        Assert.Equal(100, shop.bank.coins);
        // A completed shop ad grants 100 coins, and allowRevive is expected to be 2 at that point.
        Assert.Equal(2, gc.allowRevive);
        page.AdReviveRequest();
        // A failed ad is counted only by the page that asked for it, so the shop's failure count
        // stays 0; the next success then lowers allowRevive to 1.
        Ads.EndRewardedAd(false);
        Assert.Equal(1, fail);
        Assert.Equal(0, sf);
        page.AdReviveRequest();
        Ads.EndRewardedAd(true);
        Assert.Equal(1, ok);
        Assert.Equal(1, gc.allowRevive);
        shop.AdCurrencyRequest();
        Ads.EndRewardedAd(false);
        Assert.Equal(1, sf);
        Assert.Equal(1, fail);
        Assert.Empty(errors);
    }
}
