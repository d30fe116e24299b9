using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Xunit;

public class ComponentTests : TestBase
{
    /// <summary>
    /// Joins the loaded scene names in SceneManager's order, for example "Untitled,A,B", so one
    /// string checks both which scenes are loaded and in what order.
    /// </summary>
    static string Scenes()
    {
        return string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
    }

    [Fact]
    public void BackClosesOnlyTopTracker()
    {
        string log = "";
        // Each tracker's button click appends the name as given and its backEvent appends it in
        // lower case, so the log shows which tracker reacted and in which order.
        AndriodBackTracker T(string n)
        {
            var b = new GameObject(n).AddComponent<Button>();
            b.onClick.AddListener(() => log += n);
            return Make<AndriodBackTracker>(t => { t.targetButton = b; t.backEvent.AddListener(() => log += n.ToLower()); });
        }
        T("A");
        T("B");
        // A single Escape press must give "Bb": only B, the tracker made last, reacts, with its
        // button click logged before its backEvent, while A adds nothing.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("Bb", log);
        // An empty frame passes before the second press. That press then reaches A, so the log
        // becomes "BbAa".
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("BbAa", log);
        Assert.Empty(errors);
    }

    [Fact]
    public void AnimationActionsRunAllWithName()
    {
        int jump = 0, run = 0;
        // The null entry and the duplicate "jump" name are deliberate. Both jump actions must fire
        // once, run must not fire, and the null slot must be passed over without an exception.
        var a = Make<AnimationActions>(x => x.events = new[] { new AnimationAction { name = "jump" }, null, new AnimationAction { name = "run" }, new AnimationAction { name = "jump" } });
        a.events[0].actionEvent.AddListener(() => jump++);
        a.events[3].actionEvent.AddListener(() => jump++);
        a.events[2].actionEvent.AddListener(() => run++);
        a.InvokeAnimationAction("jump");
        Assert.Equal((2, 0), (jump, run));
    }

    [Fact]
    public void TimerAndAdTimer()
    {
        var txt = new GameObject("t").AddComponent<Text>();
        var tmp = new GameObject("p").AddComponent<TextMeshProUGUI>();
        var fill = new GameObject("f").AddComponent<Image>();
        // At 0.5 the fill is not full, so WhenFillIsMax must stay silent during the first frame.
        fill.fillAmount = 0.5f;
        int full = 0;
        var t = Make<TimerScript>(x => { x.timerText = txt; x.timerTxtTMP = tmp; });
        Make<AdTimer>(x => { x.Fill = fill.gameObject; x.WhenFillIsMax.AddListener(() => full++); });
        // The timer has not been started, so after one frame the text is still blank.
        EngineHost.Frame(1);
        Assert.Equal(("", 0), (txt.text, full));
        t.StartTimer(true);
        // Three frames of 0.5 give 1.5 elapsed, which both text fields must show as "1s", whole
        // seconds only.
        EngineHost.Frames(3, 0.5f);
        Assert.Equal(("1s", "1s"), (txt.text, tmp.text));
        t.StartTimer(false);
        fill.fillAmount = 1;
        // With the timer stopped, two frames of 1 leave "1s" unchanged. With the fill at 1,
        // AdTimer's event fires once per frame, so full reaches 2.
        EngineHost.Frames(2, 1);
        Assert.Equal(("1s", 2), (txt.text, full));
        t.StartTimer(true);
        // 1.5 + 0.6 = 2.1 shows as "2s". This proves that restarting keeps the earlier elapsed
        // time and that the stopped frames were not counted; a reset would show "0s".
        EngineHost.Frame(0.6f);
        Assert.Equal("2s", tmp.text);
    }

    [Fact]
    public void TriggerOnlyForPlayer()
    {
        int hits = 0;
        var g = Make<GenericTrigger>(x => x.OnTrigger.AddListener(() => hits++));
        var col = new GameObject("c").AddComponent<CircleCollider2D>();
        // Three sends are made: the first with an untagged collider, then two after it is tagged
        // Player. Together they must add up to exactly one hit.
        g.gameObject.SendMessage("OnTriggerEnter2D", col);
        col.tag = "Player";
        g.gameObject.SendMessage("OnTriggerEnter2D", col);
        g.gameObject.SendMessage("OnTriggerEnter2D", col);
        Assert.Equal(1, hits);
    }

    [Fact]
    public void CameraUprightMassColour()
    {
        Camera me = null;
        Transform lerp = null, up = null, col = null;
        Rigidbody2D rb = null;
        Color[] cs = { new Color(1, 0, 0), new Color(0, 0, 1) };
        EngineHost.Build(() =>
        {
            var main = new GameObject("main") { tag = "MainCamera" }.AddComponent<Camera>();
            main.transform.position = new Vector3(1, 2, -10);
            main.orthographicSize = 7;
            me = new GameObject("me").AddComponent<Camera>();
            me.gameObject.AddComponent<FollowCamSetting>();
            var target = new GameObject("target").transform;
            target.position = new Vector3(10, 0, 0);
            lerp = new GameObject("lerp").AddComponent<TutorialCameraFollow>().transform;
            lerp.GetComponent<TutorialCameraFollow>().target = target;
            up = new GameObject("up").AddComponent<RectTransformUpright>().transform;
            up.rotation = new Quaternion { z = 0.7f, w = 0.7f };
            rb = new GameObject("rb").AddComponent<Rigidbody2D>();
            rb.centerOfMass = new Vector2(3, 3);
            rb.gameObject.AddComponent<SetCentreOfMass>();
            col = new GameObject("col").AddComponent<RandomizeColor>().transform;
            col.GetComponent<RandomizeColor>().RandomizeColours = cs;
            Child(col).AddComponent<Image>();
            Child(col).AddComponent<Image>();
        });
        EngineHost.Frame();
        // After one frame the camera carrying FollowCamSetting must match the MainCamera's
        // position and orthographic size.
        Assert.Equal(new Vector3(1, 2, -10), me.transform.position);
        Assert.Equal(7, me.orthographicSize);
        // The target sits at x = 10, and after one frame the follower is at 0.5, a twentieth of
        // the way there.
        Assert.Equal(new Vector3(0.5f, 0, 0), lerp.position);
        // The rotation set above, roughly a quarter turn about z, must be reset to identity.
        Assert.Equal(Quaternion.identity, up.rotation);
        // The centre of mass set to (3, 3) must be zeroed, and the inertia set to 1.
        Assert.Equal((0f, 0f, 1f), (rb.centerOfMass.x, rb.centerOfMass.y, rb.inertia));
        // Each child image must end up with one of the two colours given, though not necessarily a
        // particular one.
        foreach (Transform c in col) Assert.Contains(c.GetComponent<Image>().color, cs);
        Assert.Empty(errors);
    }

    [Fact]
    public void ArmLineAndRateBox()
    {
        var wp = new[] { (0, 0), (1, 2), (2, 0), (3, 5) }.Select(p => new GameObject("w") { transform = { position = new Vector3(p.Item1, p.Item2, 0) } }.transform).ToList();
        var line = Make<ArmRender>(a => { a.gameObject.AddComponent<LineRenderer>(); a.WP = wp; }).GetComponent<LineRenderer>();
        EngineHost.Frame();
        // Four waypoints yield ten line points; the first must equal the first waypoint, and index
        // 5 must equal the third.
        Assert.Equal(10, line.positionCount);
        Assert.Equal(wp[0].position, line.GetPosition(0));
        Assert.Equal(wp[2].position, line.GetPosition(5));
        var box = PaperPlaneTools.RateBox.Instance;
        var r = Make<RateBoxTest>();
        (box.rated, box.timesShown) = (true, 0);
        r.OnButtonShow();
        r.OnButtonForceShow();
        box.rated = false;
        r.OnButtonShow();
        Assert.Equal(2, box.timesShown);
    }

    [Fact]
    public void PoolAndNewestInstances()
    {
        var prefab = EngineHost.Prefab("bullet");
        var p = Make<NewObjectPoolerScript>(x => { x.pooledObject = prefab; x.pooledAmount = 2; x.willGrow = false; });
        var m1 = Make<PoolingManager>();
        var m2 = Make<PoolingManager>();
        var s1 = Make<SFX_DB>();
        var s2 = Make<SFX_DB>();
        EngineHost.Frame();
        var a = p.GetPooledObject();
        // Pooled objects are handed out inactive and are never the prefab itself. Activating one
        // keeps it from being handed out again.
        Assert.False(a.activeSelf);
        Assert.NotSame(prefab, a);
        a.SetActive(true);
        var b = p.GetPooledObject();
        Assert.NotSame(a, b);
        b.SetActive(true);
        // Both of the two pooled objects are active and willGrow is false, so no object is
        // available.
        Assert.Null(p.GetPooledObject());
        p.willGrow = true;
        // Once growing is allowed, the extra object comes back already active and is added as a
        // third child of the pooler.
        Assert.True(p.GetPooledObject().activeSelf);
        Assert.Equal(3, p.transform.childCount);
        // The first PoolingManager and SFX_DB compare equal to null because destroyed objects do
        // so under Object's == operator. Only the newer instances remain as the shared instances.
        Assert.True(m1 == null && s1 == null);
        Assert.Same(m2, PoolingManager.instance);
        Assert.Same(s2, SFX_DB.instance);
    }

    [Fact]
    public void TimedEventsLoadSaveBroadcast()
    {
        string path = Path.Combine(Application.persistentDataPath, "TimeEvents");
        var made = Make<TimedEventsManager>(x => x.timedEvents.allEvents.Add(new TimedEvent { eventStartUnix = 0 }));
        // Creating the manager saves the file at once, with the zero start time replaced by a Unix
        // time above 1e9.
        Assert.True(JsonUtility.FromJson<TimedEventsSave>(File.ReadAllText(path)).allEvents[0].eventStartUnix > 1e9);
        // The manager is removed so that the next one loads the file written below instead of this
        // state.
        Object.DestroyImmediate(made.gameObject);
        TimedEvent E(string n, bool rep, bool done) => new TimedEvent { eventTitle = n, repeating = rep, completed = done, minutes = 1, eventStartUnix = 0 };
        // The three saved events are a (one-off, pending), b (repeating, already completed) and c
        // (repeating, pending). All of them last one minute and start at 0.
        File.WriteAllText(path, JsonUtility.ToJson(new TimedEventsSave { allEvents = { E("a", false, false), E("b", true, true), E("c", true, false) } }));
        var m = Make<TimedEventsManager>();
        string got = "";
        TimedEventsManager.WithTimedEvent h = e => got += e.eventTitle;
        TimedEventsManager.OnTimedEventComplete += h;
        EngineHost.Frames(2, 1);
        TimedEventsManager.OnTimedEventComplete -= h;
        // Across two frames, a must be reported twice and c once, while b is not reported at all.
        Assert.Equal("aca", got);
        var ev = m.timedEvents.allEvents;
        // b must be reopened with a fresh start time, while a keeps its start time of 0.
        Assert.True(!ev[1].completed && ev[1].eventStartUnix > 1e9 && ev[0].eventStartUnix == 0);
        ev[0].completed = true;
        Make<AndriodBackTracker>().QuitGame();
        // After QuitGame, the file must hold the completed flag that was just set on the first
        // event.
        Assert.True(JsonUtility.FromJson<TimedEventsSave>(File.ReadAllText(path)).allEvents[0].completed);
        Assert.Empty(errors);
    }

    [Fact]
    public void ScenesAndModes()
    {
        // The IDs used below (1 Challenge, 2 Free, 4 Cosmetic) follow the order of these AddScene
        // calls.
        EngineHost.AddScene("Menu", () => { });
        EngineHost.AddScene("Challenge", () => new GameObject("c").AddComponent<TimeChallengeMode>());
        // Sets the private sceneName field of the startGrid field, so the Free scene names "Grid"
        // as the scene to load with it.
        EngineHost.AddScene("Free", () => typeof(SceneField).GetField("sceneName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(new GameObject("f").AddComponent<FreeClimbModeControl>().startGrid, "Grid"));
        EngineHost.AddScene("Grid", () => { });
        EngineHost.AddScene("Cosmetic", () => { });
        var g = Make<GeneralGameController>();
        var s = Make<StartSceneManager>(x => { x.ChallengeModeSceneID = 1; x.FreeClimbModeSceneID = 2; });
        // No listener is attached yet, so this only records 2 as the next scene and loads nothing.
        s.EnterFreeClimbMode();
        Assert.Equal(2, s.nextSceneID);
        s.OnGameModeSelected.AddListener(s.LoadScene);
        s.EnterChallengeMode();
        EngineHost.Frames(2);
        Assert.Equal(("Challenge", GeneralGameController.GameMode.timeChallenge), (Scenes(), g.gameMode));
        // The main-scene preload is turned off, so this loader only loads the scene at ID 4.
        Make<SceneLoader>(x => { x.preloadMainSceneOnAwake = false; x.CosmeticSceneID = 4; }).LoadCosmeticScene();
        EngineHost.Frame();
        Assert.Equal(("Cosmetic", GeneralGameController.Scene.cosmetic), (Scenes(), g.currentScene));
        var l = Make<SceneLoader>(x => x.MainScene = 2);
        // Five frames with this loader alive must leave only "Cosmetic" loaded.
        EngineHost.Frames(5);
        Assert.Equal("Cosmetic", Scenes());
        l.LoadMainMenu();
        EngineHost.Frames(3);
        // Loading the main scene at ID 2 must bring in Free and then Grid alongside it, and set
        // both the free-climb mode and the free-climb scene.
        Assert.Equal(("Free,Grid", GeneralGameController.GameMode.freeClimb, GeneralGameController.Scene.freeClimb), (Scenes(), g.gameMode, g.currentScene));
    }

    [Fact]
    public void NeighbourScenesByDistance()
    {
        var body = new GameObject("body").AddComponent<BodyReferences>().transform;
        body.position = new Vector3(3, 0, 0);
        EngineHost.AddScene("A", () =>
        {
            var n = new GameObject("n").AddComponent<LoadNeighbourScenes>();
            n.thisScene = new Scene { name = "A" };
            n.neighbourScenes = new[] { new Scene { name = "B" }, new Scene { name = "C" } };
        });
        EngineHost.AddScene("B", () => { });
        EngineHost.AddScene("C", () => { });
        // A and B are loaded additively beside the starting scene, "Untitled". C is loaded only as
        // A's neighbour, while the body sits at x = 3.
        SceneManager.LoadScene("A", LoadSceneMode.Additive);
        SceneManager.LoadScene("B", LoadSceneMode.Additive);
        EngineHost.Frames(16, 0.1f);
        Assert.Equal("Untitled,A,B,C", Scenes());
        // C is unloaded, and with the body moved to x = 10 it must not return.
        SceneManager.UnloadSceneAsync("C");
        body.position = new Vector3(10, 0, 0);
        EngineHost.Frames(20, 0.1f);
        Assert.Equal("Untitled,A,B", Scenes());
        // Moving the body to (0, 20) must unload A. B stays because the test loaded it directly.
        body.position = new Vector3(0, 20, 0);
        EngineHost.Frames(10, 0.1f);
        Assert.Equal("Untitled,B", Scenes());
        Assert.Empty(errors);
    }
}
