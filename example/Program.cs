// The start: does the engine's part. It registers the build scenes, runs frames through the loading
// scene and the menu, chooses free climb, moves the climber up and quits. Blank art only.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Holds and coins go on this layer, and whatIsDot is 1 &lt;&lt; 8 = 256, the mask of that
    /// single layer.
    /// </summary>
    const int DotLayer = 8;

    /// <summary>
    /// LoadScene(0) and FreeClimbModeSceneID = 2 are indices that follow the order of the AddScene
    /// calls below: Loading first, Menu second, FreeClimb third.
    /// </summary>
    static void Main()
    {
        EngineHost.AddScene("Loading", () =>
        {
            var loading = new GameObject("Loading").AddComponent<StartLoadingScene>();
            loading.Tips = new[] { new GameObject("Tip: hold on"), new GameObject("Tip: look up") };
            loading.percentageTxt = new GameObject("Percentage").AddComponent<TextMeshProUGUI>();
            loading.progressFill = new GameObject("Fill").AddComponent<Image>();
            // AdManager's Awake marks it DontDestroyOnLoad, so it is still there in the menu and
            // in free climb.
            new GameObject("Ads").AddComponent<AdManager>();
        });
        EngineHost.AddScene("Menu", () =>
        {
            // Its Awake loads the save and logs in; a later copy would destroy itself.
            new GameObject("GeneralGameController").AddComponent<GeneralGameController>();
            new GameObject("TimedEvents").AddComponent<TimedEventsManager>().timedEvents.allEvents.Add(new TimedEvent { eventTitle = "FreeCoin", hours = 4 });
            var menu = new GameObject("Menu").AddComponent<StartSceneManager>();
            menu.FreeClimbModeSceneID = 2;
            menu.OnGameModeSelected.AddListener(menu.LoadScene);
        });
        EngineHost.AddScene("FreeClimb", BuildFreeClimb);

        SceneManager.LoadScene(0);
        EngineHost.Frames(150);
        Console.WriteLine("Scene: " + SceneManager.GetSceneAt(0).name);

        // The Menu builder's StartSceneManager is found by type. Two frames later, gameMode is
        // read from GeneralGameController.instance, which survives the scene change through
        // DontDestroyOnLoad.
        UnityEngine.Object.FindObjectOfType<StartSceneManager>().EnterFreeClimbMode();
        EngineHost.Frames(2);
        Console.WriteLine("Scene: " + SceneManager.GetSceneAt(0).name + ", mode " + GeneralGameController.instance.gameMode);
        // The climber starts at the origin and the step is 2 x 10 = 20, so the tiles sit at x and
        // y of -20, 0 and 20.
        PrintTiles();

        Transform body = UnityEngine.Object.FindObjectOfType<BodyReferences>().transform;
        // 25 / 20 = 1.25 rounds to 1, so the middle moves to y = 20. The bottom row, 40 below it,
        // passes -30 and jumps +60 to y = 40, and only those three tiles are laid out again.
        body.position = new Vector3(0, 25, 0);
        // GridSpawner notices the move only in its Update, so frames must run before printing.
        EngineHost.Frames(2);
        Console.WriteLine("Climber at " + body.position);
        PrintTiles();

        Application.Quit();
    }

    static void PrintTiles()
    {
        // GetComponentsInChildren without true skips inactive objects, so the counts cover active
        // holds and collectables only.
        foreach (DotsGrid tile in UnityEngine.Object.FindObjectOfType<GridSpawner>().GetComponentsInChildren<DotsGrid>())
        {
            string level = tile.currentLevel == null ? "none" : tile.currentLevel.Label;
            Console.WriteLine("  tile " + tile.transform.position + ": " + tile.dotParent.GetComponentsInChildren<Dot>().Length + " holds, " + tile.collectableParent.GetComponentsInChildren<Collectables>().Length + " collectables, " + level);
        }
    }

    /// <summary>
    /// The fields are set after AddComponent; this works because Start, which reads them, runs
    /// later, before the first Update.
    /// </summary>
    static void BuildFreeClimb()
    {
        var body = new GameObject("Climber").AddComponent<BodyReferences>();
        var data = ScriptableObject.CreateInstance<DifficultyDataBase>();
        data.gridSize = 10;
        data.dotScale = 1;
        data.padding = 1;
        data.dotPrefab = Hold();
        data.collectables = new[] { Collectable() };
        data.collectableChanceWeight = new[] { 1 };
        // FindLevelByHeight takes the highest level not above h: at 0 the first, at 25 the second,
        // and below -20 none.
        data.levels = new[]
        {
            new DifficultyDataBase.Levels { height = -20, dotsDensity = 15, dotSpacing = 1, collectableDensity = 3, collectableSpacing = new[] { 1f }, specialObjects = new DifficultyDataBase.SpecialObjects[0] },
            new DifficultyDataBase.Levels { height = 20, dotsDensity = 10, dotSpacing = 2, hasLifeTimeChance = 50, minDotLifetime = 3, maxDotLifetime = 8, collectableDensity = 2, collectableSpacing = new[] { 1f }, specialObjects = new DifficultyDataBase.SpecialObjects[0] },
        };
        data.height = new[] { 20f, 40f };

        var spawner = new GameObject("GridSpawner").AddComponent<GridSpawner>();
        spawner.body = body;
        spawner.data = data;
        spawner.tilePrefab = Tile();
    }

    static DotsGrid Tile()
    {
        DotsGrid tile = EngineHost.Prefab("Tile").AddComponent<DotsGrid>();
        tile.whatIsDot = 1 << DotLayer;
        tile.dotParent = Child("Dots", tile.transform);
        tile.collectableParent = Child("Collectables", tile.transform);
        tile.startLine = Child("StartLine", tile.transform).gameObject;
        tile.heightLine = Child("HeightLine", tile.transform).gameObject;
        tile.heightTxt = tile.heightLine.AddComponent<TextMeshPro>();
        return tile;
    }

    static GameObject Hold()
    {
        GameObject hold = EngineHost.Prefab("Hold", typeof(SpriteRenderer), typeof(CircleCollider2D));
        hold.layer = DotLayer;
        var dot = hold.AddComponent<Dot>();
        // Dot.Start picks colorID with Random.Range(0, 2), giving 0 or 1, so each hold is red or
        // blue.
        dot.randomColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
        dot.spriteRenderer = hold.GetComponent<SpriteRenderer>();
        // Dot.Init writes this text on Start; with the default lifetime of -1 it stays empty.
        dot.timeTxt = Child("Time", hold.transform).gameObject.AddComponent<TextMeshPro>();
        return hold;
    }

    static GameObject Collectable()
    {
        GameObject coin = EngineHost.Prefab("Coin", typeof(CircleCollider2D), typeof(Collectables));
        coin.layer = DotLayer;
        return coin;
    }

    static Transform Child(string name, Transform parent)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }
}
