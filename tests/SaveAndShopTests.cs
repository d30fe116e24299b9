/*
 * Tests saved settings, pause handling, the death and revive page, the shop and the start-page
 * alerts. Go makes a bare object that is inactive by default, C makes an active one with a
 * component, and Core reloads the save so asserts read stored values rather than live ones. Died
 * sets the starting coins, replaces the ad singleton and builds a game controller whose lose,
 * no-name and revive pages are wired to a bank and a shop.
 */
using Noodle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveAndShopTests : TestBase
{
    /// <summary>
    /// Counts the revive page's onReset events across the Died tests.
    /// </summary>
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

    static SaveLoadHandler.CoreData Core()
    {
        SaveLoadHandler.LoadGame();
        return SaveLoadHandler.coreData;
    }

    [Fact]
    public void Settings()
    {
        Toggle[] q = null;
        Toggle snd = null;
        AccountSettings a = null;
        GameObject blur = null, fade = null;
        EngineHost.Build(() =>
        {
            new GameObject().AddComponent<GeneralGameController>();
            a = new GameObject().AddComponent<AccountSettings>();
            a.blurShadowFilter = blur = Go();
            a.reloadSceneFade = fade = Go();
            a.QualityToggles = q = new[] { C<Toggle>(), C<Toggle>(), C<Toggle>() };
            a.soundToggle = snd = C<Toggle>();
            a.inputField = C<InputField>();
            snd.onValueChanged.AddListener(a.MuteSound);
        });
        EngineHost.Frame();
        // The first frame is expected to apply the high-quality default: blur filter on, third
        // toggle selected.
        Assert.True(blur.activeSelf && q[2].isOn);
        a.SetQualityLow();
        Assert.False(blur.activeSelf);
        Assert.True(q[0].isOn);
        Assert.Equal(0, Core().quality);
        a.SetQualityHigh();
        Assert.True(blur.activeSelf);
        a.SetQualityMid();
        // After Mid is chosen, the engine level and blur are deliberately changed; LoadGame is
        // expected to reapply the saved level 1, turn blur off and select the middle toggle.
        QualitySettings.SetQualityLevel(2);
        blur.SetActive(true);
        SaveLoadHandler.LoadGame();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(blur.activeSelf);
        Assert.True(q[1].isOn);
        // Turning the sound toggle on mutes audio through its listener and saves the mute; a new
        // AccountSettings is expected to reapply it after one frame.
        snd.isOn = true;
        Assert.True(AudioListener.pause);
        Assert.True(Core().soundMute);
        AudioListener.pause = false;
        Make<AccountSettings>();
        EngineHost.Frame();
        Assert.True(AudioListener.pause);
        a.inputField.text = "Bob";
        a.CheckNameOK();
        // The empty name submitted second is expected not to replace the saved name.
        a.inputField.text = "";
        a.CheckNameOK();
        a.RestoreSuccess();
        SaveLoadHandler.LoadGame();
        Assert.Equal("Bob", SaveLoadHandler.nameData.username);
        Assert.True(SaveLoadHandler.coreData.noAds);
        var g = GeneralGameController.instance;
        a.ResetProgress();
        EngineHost.Frame();
        // Unity's == null is true for a destroyed object, so this checks that reset destroyed the
        // general controller and showed the fade; the saved name is cleared.
        Assert.True(g == null && fade.activeSelf);
        SaveLoadHandler.LoadGame();
        Assert.Equal("", SaveLoadHandler.nameData.username);
    }

    [Fact]
    public void Pause()
    {
        SaveLoadHandler.LoadGame();
        // The 0.5 time scale is checked later to confirm that unpausing restores it.
        Time.timeScale = 0.5f;
        GameObject scr = null, ui = null;
        AppPaused p = null;
        EngineHost.Build(() =>
        {
            new GameObject().AddComponent<GameController>();
            p = new GameObject().AddComponent<AppPaused>();
            p.pauseScreen = scr = Go();
            p.UI_toIgnore = new[] { ui = Go(true) };
        });
        var gc = GameController.instance;
        EngineHost.Frame();
        // While an object in UI_toIgnore is active, losing focus mutes audio without showing the
        // pause screen.
        EngineHost.Broadcast("OnApplicationFocus", false);
        Assert.False(scr.activeSelf);
        Assert.True(AudioListener.pause);
        EngineHost.Broadcast("OnApplicationFocus", true);
        Assert.False(AudioListener.pause);
        ui.SetActive(false);
        EngineHost.Frame();
        // With the ignored UI hidden, pausing shows the screen, mutes audio and sets time scale to
        // 0.
        EngineHost.Broadcast("OnApplicationPause", true);
        EngineHost.Broadcast("OnApplicationFocus", true);
        Assert.True(scr.activeSelf && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        // With mute saved, unpausing hides the screen but keeps audio paused.
        SaveLoadHandler.coreData.soundMute = true;
        p.OnUnPause();
        Assert.True(!scr.activeSelf && AudioListener.pause);
        Assert.Equal(0.5f, Time.timeScale);
        // In the Lost state, focus loss shows no pause screen; in Playing, it does.
        gc.gameState = GameController.GameState.Lost;
        EngineHost.Frame();
        EngineHost.Broadcast("OnApplicationFocus", false);
        Assert.False(scr.activeSelf);
        gc.gameState = GameController.GameState.Playing;
        EngineHost.Frame();
        EngineHost.Broadcast("OnApplicationFocus", false);
        Assert.True(scr.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    YouDiedPage Died(int coins)
    {
        SaveLoadHandler.LoadGame();
        SaveLoadHandler.currencyData.coins = coins;
        NoodleSingleton<NoodleAds>.Instance = new NoodleAds();
        YouDiedPage d = null;
        EngineHost.Build(() =>
        {
            var gc = new GameObject().AddComponent<GameController>();
            gc.losePage = Go();
            gc.noNamePage = Go();
            // The revive page is a new active object, so building it runs the page's enable logic
            // at once.
            d = (gc.revivePage = new GameObject()).AddComponent<YouDiedPage>();
            d.priceTag = C<TextMeshProUGUI>();
            d.timerBar = C<Image>();
            d.bank = C<Currency>();
            d.shop = Go();
            d.onReset.AddListener(() => resets++);
        });
        return d;
    }

    /// <summary>
    /// Sets the name and turns the page off and on to restart it, then runs 60 frames of 0.1 s, six
    /// seconds in all.
    /// </summary>
    static void Again(GameObject page, string name)
    {
        SaveLoadHandler.nameData.username = name;
        page.SetActive(false);
        page.SetActive(true);
        EngineHost.Frames(60, 0.1f);
    }

    [Fact]
    public void DiedCountdown()
    {
        var d = Died(0);
        var gc = GameController.instance;
        SaveLoadHandler.nameData.username = "Bob";
        // Even with time scale 0, the timer bar is expected to drop to 0.2 after 200 frames.
        Time.timeScale = 0;
        EngineHost.Frames(200);
        Assert.Equal(0.2f, d.timerBar.fillAmount, 2);
        d.shop.SetActive(true);
        EngineHost.Frames(100, 0.1f);
        d.shop.SetActive(false);
        new GameObject().AddComponent<AdManager>();
        NoodleSingleton<NoodleAds>.Instance.Initialize(true);
        // Ten seconds after an ad request the game is still Playing; two seconds after the ad
        // fails, it is Lost, the lose page shows and no revives remain.
        d.AdReviveRequest();
        EngineHost.Frames(100, 0.1f);
        Assert.Equal(GameController.GameState.Playing, gc.gameState);
        NoodleSingleton<NoodleAds>.Instance.EndRewardedAd(false);
        EngineHost.Frames(20, 0.1f);
        Assert.Equal(GameController.GameState.Lost, gc.gameState);
        Assert.True(gc.losePage.activeSelf);
        Assert.False(gc.revivePage.activeSelf);
        Assert.Equal(0, gc.allowRevive);
        // Restarting with an empty name is expected to enter the EnteringName state; restarting
        // with a name is expected to show the no-name page.
        Again(gc.revivePage, "");
        Assert.Equal(GameController.GameState.EnteringName, gc.gameState);
        gc.noNamePage.SetActive(false);
        Again(gc.revivePage, "Nood Climbr");
        Assert.True(gc.noNamePage.activeSelf);
    }

    [Fact]
    public void DiedRevive()
    {
        var d = Died(400);
        var gc = GameController.instance;
        // The page's first enable already raised one reset.
        Assert.Equal(1, resets);
        // With 400 coins, a paid revive leaves 100, gives one revive and closes the page.
        d.CoinsReviveRequset();
        Assert.Equal(100, d.bank.coins);
        Assert.Equal(1, gc.allowRevive);
        Assert.False(gc.revivePage.activeSelf);
        gc.revivePage.SetActive(true);
        // With 100 coins, the second paid revive is expected to open the shop instead, leaving the
        // page open, the coins and the reset count unchanged.
        d.CoinsReviveRequset();
        Assert.True(d.shop.activeSelf && gc.revivePage.activeSelf);
        Assert.Equal(100, d.bank.coins);
        Assert.Equal(1, resets);
        // With noAds set, an ad revive is expected to succeed at once and close the page.
        SaveLoadHandler.coreData.noAds = true;
        d.AdReviveRequest();
        Assert.Equal(0, gc.allowRevive);
        Assert.False(gc.revivePage.activeSelf);
    }

    [Fact]
    public void Shop()
    {
        SaveLoadHandler.LoadGame();
        NoodleSingleton<NoodleAds>.Instance = new NoodleAds();
        NoodleSingleton<NoodleAds>.Instance.Initialize(true);
        SHOP s = null;
        TimedEventsManager t = null;
        EngineHost.Build(() =>
        {
            new GameObject().AddComponent<AdManager>();
            t = new GameObject().AddComponent<TimedEventsManager>();
            // A daily FreeCoin event that the shop marks completed when a free-coin ad succeeds.
            t.timedEvents.allEvents.Add(new TimedEvent { eventTitle = "FreeCoin", days = 1 });
            s = new GameObject().AddComponent<SHOP>();
            s.moneyTxt = C<TextMeshProUGUI>();
            s.bank = C<Currency>();
            s.noAdsOption = Go();
            s.freeCoinOption = Go();
            s.onRewardAdCompleted.AddListener(() => s.GiveMoney(250));
        });
        var e = t.timedEvents.allEvents[0];
        Assert.True(s.freeCoinOption.activeSelf && s.noAdsOption.activeSelf);
        Assert.Equal("0", s.moneyTxt.text);
        s.AdCurrencyRequest();
        // The event stays incomplete until the ad ends successfully; the next frame hides the
        // free-coin option.
        Assert.False(e.completed);
        NoodleSingleton<NoodleAds>.Instance.EndRewardedAd(true);
        Assert.True(e.completed);
        Assert.Equal("250", s.moneyTxt.text);
        EngineHost.Frame();
        Assert.False(s.freeCoinOption.activeSelf);
        e.completed = false;
        // Buying 1500 coins adds to the 250 from the ad, giving 1750.
        NoodleStore.ReportPaid("1500_Coins");
        Assert.Equal("1750", s.moneyTxt.text);
        NoodleStore.ReportPaid("NoAds");
        Assert.False(s.noAdsOption.activeSelf);
        // After NoAds is bought, a free-coin request is expected to pay out at once: 250 more
        // coins, giving 2000, with the event completed and noAds saved.
        s.AdCurrencyRequest();
        Assert.True(e.completed);
        Assert.True(Core().noAds);
        Assert.Equal(2000, SaveLoadHandler.currencyData.coins);
        Assert.Equal("2000", s.moneyTxt.text);
    }

    [Fact]
    public void Alerts()
    {
        StartingUIPage p = null;
        TimedEventsManager t = null;
        EngineHost.Build(() =>
        {
            // The second pose has a notification, and the daily event is not completed, so both
            // alerts should show on the first frame.
            new GameObject().AddComponent<GeneralGameController>().poses = new[] { new GeneralGameController.Pose(), new GeneralGameController.Pose { hasNotification = true } };
            t = new GameObject().AddComponent<TimedEventsManager>();
            t.timedEvents.allEvents.Add(new TimedEvent { days = 1 });
            p = new GameObject().AddComponent<StartingUIPage>();
            p.poseDexAlert = Go();
            p.shopAlert = Go();
        });
        EngineHost.Frame();
        Assert.True(p.poseDexAlert.activeSelf && p.shopAlert.activeSelf);
        // Clearing the pose notification and completing the event is expected to hide both alerts
        // after one frame.
        GeneralGameController.instance.poses[1].hasNotification = false;
        t.timedEvents.allEvents[0].completed = true;
        EngineHost.Frame();
        Assert.False(p.poseDexAlert.activeSelf || p.shopAlert.activeSelf);
    }
}
