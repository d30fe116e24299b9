using Noodle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = GeneralGameController;
using S = SaveLoadHandler;
using E = UnityEngine.EngineHost;
using GS = GameController.GameState;
using NA = Noodle.NoodleSingleton<Noodle.NoodleAds>;

public class SaveAndShopTests : TestBase
{
    int resets;

    static GameObject Go(bool on = false)
    {
        var g = new GameObject();
        g.SetActive(on);
        return g;
    }

    static T C<T>() where T : Component
    {
        return Go(true).AddComponent<T>();
    }

    static S.CoreData Core()
    {
        S.LoadGame();
        return S.coreData;
    }

    [Fact]
    public void Settings()
    {
        Toggle[] q = null;
        Toggle snd = null;
        AccountSettings a = null;
        GameObject blur = null, fade = null;
        E.Build(() =>
        {
            new GameObject().AddComponent<G>();
            a = new GameObject().AddComponent<AccountSettings>();
            a.blurShadowFilter = blur = Go();
            a.reloadSceneFade = fade = Go();
            a.QualityToggles = q = new[] { C<Toggle>(), C<Toggle>(), C<Toggle>() };
            a.soundToggle = snd = C<Toggle>();
            a.inputField = C<InputField>();
            snd.onValueChanged.AddListener(a.MuteSound);
        });
        E.Frame();
        Assert.True(blur.activeSelf && q[2].isOn);
        a.SetQualityLow();
        Assert.False(blur.activeSelf);
        Assert.True(q[0].isOn);
        Assert.Equal(0, Core().quality);
        a.SetQualityHigh();
        Assert.True(blur.activeSelf);
        a.SetQualityMid();
        QualitySettings.SetQualityLevel(2);
        blur.SetActive(true);
        S.LoadGame();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(blur.activeSelf);
        Assert.True(q[1].isOn);
        snd.isOn = true;
        Assert.True(AudioListener.pause);
        Assert.True(Core().soundMute);
        AudioListener.pause = false;
        Make<AccountSettings>();
        E.Frame();
        Assert.True(AudioListener.pause);
        a.inputField.text = "Bob";
        a.CheckNameOK();
        a.inputField.text = "";
        a.CheckNameOK();
        a.RestoreSuccess();
        S.LoadGame();
        Assert.Equal("Bob", S.nameData.username);
        Assert.True(S.coreData.noAds);
        var g = G.instance;
        a.ResetProgress();
        E.Frame();
        Assert.True(g == null && fade.activeSelf);
        S.LoadGame();
        Assert.Equal("", S.nameData.username);
    }

    [Fact]
    public void Pause()
    {
        S.LoadGame();
        Time.timeScale = 0.5f;
        GameObject scr = null, ui = null;
        AppPaused p = null;
        E.Build(() =>
        {
            new GameObject().AddComponent<GameController>();
            p = new GameObject().AddComponent<AppPaused>();
            p.pauseScreen = scr = Go();
            p.UI_toIgnore = new[] { ui = Go(true) };
        });
        var gc = GameController.instance;
        E.Frame();
        E.Broadcast("OnApplicationFocus", false);
        Assert.False(scr.activeSelf);
        Assert.True(AudioListener.pause);
        E.Broadcast("OnApplicationFocus", true);
        Assert.False(AudioListener.pause);
        ui.SetActive(false);
        E.Frame();
        E.Broadcast("OnApplicationPause", true);
        E.Broadcast("OnApplicationFocus", true);
        Assert.True(scr.activeSelf && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        S.coreData.soundMute = true;
        p.OnUnPause();
        Assert.True(!scr.activeSelf && AudioListener.pause);
        Assert.Equal(0.5f, Time.timeScale);
        gc.gameState = GS.Lost;
        E.Frame();
        E.Broadcast("OnApplicationFocus", false);
        Assert.False(scr.activeSelf);
        gc.gameState = GS.Playing;
        E.Frame();
        E.Broadcast("OnApplicationFocus", false);
        Assert.True(scr.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    YouDiedPage Died(int coins)
    {
        S.LoadGame();
        S.currencyData.coins = coins;
        NA.Instance = new NoodleAds();
        YouDiedPage d = null;
        E.Build(() =>
        {
            var gc = new GameObject().AddComponent<GameController>();
            gc.losePage = Go();
            gc.noNamePage = Go();
            d = (gc.revivePage = new GameObject()).AddComponent<YouDiedPage>();
            d.priceTag = C<TextMeshProUGUI>();
            d.timerBar = C<Image>();
            d.bank = C<Currency>();
            d.shop = Go();
            d.onReset.AddListener(() => resets++);
        });
        return d;
    }

    static void Again(GameObject page, string name)
    {
        S.nameData.username = name;
        page.SetActive(false);
        page.SetActive(true);
        E.Frames(60, 0.1f);
    }

    [Fact]
    public void DiedCountdown()
    {
        var d = Died(0);
        var gc = GameController.instance;
        S.nameData.username = "Bob";
        Time.timeScale = 0;
        E.Frames(200);
        Assert.Equal(0.2f, d.timerBar.fillAmount, 2);
        d.shop.SetActive(true);
        E.Frames(100, 0.1f);
        d.shop.SetActive(false);
        new GameObject().AddComponent<AdManager>();
        NA.Instance.Initialize(true);
        d.AdReviveRequest();
        E.Frames(100, 0.1f);
        Assert.Equal(GS.Playing, gc.gameState);
        NA.Instance.EndRewardedAd(false);
        E.Frames(20, 0.1f);
        Assert.Equal(GS.Lost, gc.gameState);
        Assert.True(gc.losePage.activeSelf);
        Assert.False(gc.revivePage.activeSelf);
        Assert.Equal(0, gc.allowRevive);
        Again(gc.revivePage, "");
        Assert.Equal(GS.EnteringName, gc.gameState);
        gc.noNamePage.SetActive(false);
        Again(gc.revivePage, "Nood Climbr");
        Assert.True(gc.noNamePage.activeSelf);
    }

    [Fact]
    public void DiedRevive()
    {
        var d = Died(400);
        var gc = GameController.instance;
        Assert.Equal(1, resets);
        d.CoinsReviveRequset();
        Assert.Equal(100, d.bank.coins);
        Assert.Equal(1, gc.allowRevive);
        Assert.False(gc.revivePage.activeSelf);
        gc.revivePage.SetActive(true);
        d.CoinsReviveRequset();
        Assert.True(d.shop.activeSelf && gc.revivePage.activeSelf);
        Assert.Equal(100, d.bank.coins);
        Assert.Equal(1, resets);
        S.coreData.noAds = true;
        d.AdReviveRequest();
        Assert.Equal(0, gc.allowRevive);
        Assert.False(gc.revivePage.activeSelf);
    }

    [Fact]
    public void Shop()
    {
        S.LoadGame();
        NA.Instance = new NoodleAds();
        NA.Instance.Initialize(true);
        SHOP s = null;
        TimedEventsManager t = null;
        E.Build(() =>
        {
            new GameObject().AddComponent<AdManager>();
            t = new GameObject().AddComponent<TimedEventsManager>();
            t.timedEvents.allEvents.Add(new TimedEvent { eventTitle = "FreeCoin", days = 1 });
            s = new GameObject().AddComponent<SHOP>();
            s.moneyTxt = C<TextMeshProUGUI>();
            s.bank = C<Currency>();
            s.noAdsOption = Go();
            s.freeCoinOption = Go();
            s.onRewardAdCompleted.AddListener(() => s.GiveMoney(100));
        });
        var e = t.timedEvents.allEvents[0];
        Assert.True(s.freeCoinOption.activeSelf && s.noAdsOption.activeSelf);
        Assert.Equal("0", s.moneyTxt.text);
        s.AdCurrencyRequest();
        Assert.False(e.completed);
        NA.Instance.EndRewardedAd(true);
        Assert.True(e.completed);
        E.Frame();
        Assert.False(s.freeCoinOption.activeSelf);
        e.completed = false;
        NoodleStore.ReportPaid("1500_Coins");
        Assert.Equal("1600", s.moneyTxt.text);
        NoodleStore.ReportPaid("NoAds");
        Assert.False(s.noAdsOption.activeSelf);
        s.AdCurrencyRequest();
        Assert.True(e.completed);
        Assert.True(Core().noAds);
        Assert.Equal(1700, S.currencyData.coins);
    }

    [Fact]
    public void Alerts()
    {
        StartingUIPage p = null;
        TimedEventsManager t = null;
        E.Build(() =>
        {
            new GameObject().AddComponent<G>().poses = new[] { new G.Pose(), new G.Pose { hasNotification = true } };
            t = new GameObject().AddComponent<TimedEventsManager>();
            t.timedEvents.allEvents.Add(new TimedEvent { days = 1 });
            p = new GameObject().AddComponent<StartingUIPage>();
            p.poseDexAlert = Go();
            p.shopAlert = Go();
        });
        E.Frame();
        Assert.True(p.poseDexAlert.activeSelf && p.shopAlert.activeSelf);
        G.instance.poses[1].hasNotification = false;
        t.timedEvents.allEvents[0].completed = true;
        E.Frame();
        Assert.False(p.poseDexAlert.activeSelf || p.shopAlert.activeSelf);
    }

    [Fact]
    public void Modes()
    {
        E.AddScene("Main", () => new GameObject().AddComponent<TimeChallengeMode>());
        E.AddScene("Cos", () => { });
        var g = Make<G>();
        var l = Make<SceneLoader>(x => { x.preloadMainSceneOnAwake = false; x.CosmeticSceneID = 1; });
        l.LoadCosmeticScene();
        Assert.Equal(G.Scene.cosmetic, g.currentScene);
        g.gameMode = G.GameMode.timeChallenge;
        l.LoadMainMenu();
        Assert.Equal(G.GameMode.freeClimb, g.gameMode);
        Assert.Equal(G.Scene.freeClimb, g.currentScene);
        E.Frames(2);
        Assert.Equal(G.GameMode.timeChallenge, g.gameMode);
    }
}
