/*
 * Tests the procedural dot map: tiles built from a seed according to height-based difficulty
 * levels, collectable types chosen by weight, the spawner keeping a 3x3 block of tiles around the
 * body, and the map editing helpers. Map builds a difficulty database, a tile prefab whose dot
 * mask is layer 8, and a GridSpawner. Tile places a copy of the tile and runs GenerateDots and
 * then Init, both with seed 7. Dots, Coins and Lay read the generated children back, so layouts
 * can be compared as strings.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MapTests : TestBase
{
    /// <summary>
    /// One level entry: dot lifetimes are fixed at 4 to 5, both collectable spacing bounds equal
    /// sp, and any special objects are passed through.
    /// </summary>
    static DifficultyDataBase.Levels Lv(float h, int dots, float sp, float life, int coins, params DifficultyDataBase.SpecialObjects[] so)
        => new DifficultyDataBase.Levels { height = h, dotsDensity = dots, dotSpacing = sp, hasLifeTimeChance = life, minDotLifetime = 4, maxDotLifetime = 5, collectableDensity = coins, collectableSpacing = new[] { sp, sp }, specialObjects = so };

    /// <summary>
    /// Prefabs go on layer 8, which matches the 1 &lt;&lt; 8 mask given to whatIsDot; collectable
    /// prefabs are created inactive.
    /// </summary>
    static GameObject Pre(string n, bool on = true)
    {
        var g = EngineHost.Prefab(n, typeof(CircleCollider2D));
        g.layer = 8;
        g.SetActive(on);
        return g;
    }

    static Dot Hold(GameObject g)
    {
        var d = g.AddComponent<Dot>();
        d.randomColors = new[] { Color.white, new Color(1, 0, 0) };
        d.spriteRenderer = g.AddComponent<SpriteRenderer>();
        d.timeTxt = g.AddComponent<TextMeshPro>();
        return d;
    }

    static GridSpawner Map(params DifficultyDataBase.Levels[] levels)
    {
        var d = ScriptableObject.CreateInstance<DifficultyDataBase>();
        d.gridSize = 10;
        d.dotScale = 1;
        d.padding = 1;
        d.height = new[] { 40f, 160f };
        d.levels = levels;
        // Collectable prefabs are named c0 and c1, so a spawned collectable's name can be checked
        // against its typeID.
        d.collectables = new[] { "c0", "c1" }.Select(n => Pre(n, false).AddComponent<Collectables>().gameObject).ToArray();
        d.collectableChanceWeight = new[] { 1, 1 };
        d.dotPrefab = Hold(Pre("h")).gameObject;
        var t = EngineHost.Prefab("t").AddComponent<DotsGrid>();
        t.whatIsDot = 1 << 8;
        t.dotParent = Child(t.transform).transform;
        t.collectableParent = Child(t.transform).transform;
        t.startLine = Child(t.transform);
        t.heightLine = Child(t.transform);
        t.heightTxt = t.heightLine.AddComponent<TextMeshPro>();
        return Make<GridSpawner>(s =>
        {
            s.data = d;
            s.tilePrefab = t;
            s.body = new GameObject("b").AddComponent<BodyReferences>();
        });
    }

    static DotsGrid Tile(GridSpawner gs, float x, float y)
    {
        var t = Object.Instantiate(gs.tilePrefab, gs.transform);
        t.GS = gs;
        t.transform.position = new Vector3(x, y, 0);
        // GenerateDots and Init both get seed 7, so calling Init again on the same tile should
        // reproduce its layout.
        t.GenerateDots(7);
        t.Init(7);
        return t;
    }

    static Dot[] Dots(DotsGrid t) => t.dotParent.GetComponentsInChildren<Dot>();
    static Collectables[] Coins(DotsGrid t) => t.collectableParent.GetComponentsInChildren<Collectables>();
    /// <summary>
    /// Joins the local positions of every 2D collider under the component; equal strings mean the
    /// same layout.
    /// </summary>
    static string Lay(Component c) => string.Join(";", c.GetComponentsInChildren<Collider2D>().Select(x => x.transform.localPosition));
    /// <summary>
    /// Gives the smallest world-space distance between any two of the given objects; for objects at
    /// x = 0, 4 and 10 it returns 4.
    /// </summary>
    static float Gap(params Component[][] a)
    {
        var c = a.SelectMany(x => x).ToArray();
        return c.SelectMany(p => c.Where(q => q != p).Select(q => (p.transform.position - q.transform.position).magnitude)).Min();
    }

    [Fact]
    public void TileLaysOutFromSeedByLevel()
    {
        // A special object with spacing 3 is pooled, so generated specials appear under the pool
        // rather than under the tile.
        var so = Pre("so").AddComponent<SpecialObject>();
        so.spacing = 3;
        var pool = Make<PoolingManager>(p =>
        {
            var n = p.gameObject.AddComponent<NewObjectPoolerScript>();
            n.pooledObject = so.gameObject;
            p.Poolers = new[] { n };
        });
        EngineHost.Frame();
        // Three levels: a low base with dense, close dots; height 40 with specials and a 100
        // lifetime chance; and height 200 with 20 dots at spacing 50.
        var gs = Map(Lv(-100, 12, 0.5f, 0, 3), Lv(40, 8, 3, 100, 2, new DifficultyDataBase.SpecialObjects { minDensity = 1, maxDensity = 2 }), Lv(200, 20, 50, 0, 0));
        var low = Tile(gs, 40, 0);
        Assert.Equal((12, 3, 0, true, false), (Dots(low).Length, Coins(low).Length, pool.GetComponentsInChildren<SpecialObject>().Length, low.startLine.activeSelf, low.heightLine.activeSelf));
        Assert.All(Dots(low), d => Assert.Equal("", d.timeTxt.text));
        // A tile at the origin is expected to stay empty until spawnMiddleGrid is set; then Init
        // fills it like the first tile.
        var mid = Tile(gs, 0, 0);
        Assert.Empty(Dots(mid).Concat<Component>(Coins(mid)));
        gs.spawnMiddleGrid = true;
        mid.Init(7);
        Assert.Equal((12, 3), (Dots(mid).Length, Coins(mid).Length));
        // Seed 7 at (80, 160) draws maxDensity specials.
        var high = Tile(gs, 80, 160);
        var sp = pool.GetComponentsInChildren<SpecialObject>();
        Assert.Equal((8, 2, 2, false, true, "160"), (Dots(high).Length, Coins(high).Length, sp.Length, high.startLine.activeSelf, high.heightLine.activeSelf, high.heightTxt.text));
        // With a lifetime chance of 100, every dot here is expected to show the minimum lifetime,
        // 4.
        Assert.All(Dots(high), d => Assert.Equal("4", d.timeTxt.text));
        Assert.True(Gap(Dots(high), Coins(high), sp) > 3.5f);
        string layout = Lay(high) + Lay(pool);
        high.Init(7);
        Assert.Equal(layout, Lay(high) + Lay(pool));
        // The same seed at another position is expected to give a different layout.
        Assert.NotEqual(Lay(high), Lay(Tile(gs, 0, 40)));
        // At spacing 50, only one of the 20 requested dots fits, and 19 INFINITE LOOP logs are
        // expected over the whole test.
        Assert.Single(Dots(Tile(gs, 200, 200)));
        Assert.Equal(19, logs.Count(l => l == "INFINITE LOOP"));
        Assert.Empty(errors);
    }

    [Fact]
    public void CollectableTypesFollowWeights()
    {
        var gs = Map(Lv(-100, 0, 1, 0, 0));
        // Dots are turned off, so only collectables are generated.
        gs.spawnDot = false;
        // Weights {0, 1} are expected to give only type 1; weights {1, 3} give both types.
        foreach (var (w, types) in new[] { (new[] { 0, 1 }, "1"), (new[] { 1, 3 }, "01") })
        {
            gs.data.collectableChanceWeight = w;
            var c = Tile(gs, 40, 0).collectableParent.Cast<Transform>().Select(x => x.GetComponent<Collectables>()).ToArray();
            Assert.All(c, x => Assert.Equal("c" + x.typeID, x.name));
            Assert.Equal(types, string.Concat(c.Select(x => x.typeID).Distinct().OrderBy(i => i)));
        }
        // With both weights zero, no collectables are expected, and the test expects thirty ERROR
        // logs over the whole test.
        gs.data.collectableChanceWeight = new[] { 0, 0 };
        Assert.Empty(Tile(gs, 40, 0).collectableParent.Cast<Transform>());
        Assert.Equal(Enumerable.Repeat("ERROR", 30), errors);
    }

    [Fact]
    public void SpawnerKeepsTilesAroundBody()
    {
        var gs = Map(Lv(-100, 5, 1, 0, 3), Lv(40, 4, 1, 100, 1));
        EngineHost.Frame();
        var tiles = gs.GetComponentsInChildren<DotsGrid>();
        // Lists the tile positions sorted by x and then y, to compare with Cells.
        string Grid() => string.Join(" ", tiles.Select(t => t.transform.position).OrderBy(p => p.x).ThenBy(p => p.y));
        // Builds the expected 3x3 block of positions, 20 units apart, centred on row y at x = 0.
        string Cells(int y) => string.Join(" ", from i in new[] { -20, 0, 20 } from j in new[] { y - 20, y, y + 20 } select new Vector3(i, j, 0));
        Assert.Equal(Cells(0), Grid());
        // The body at y = 25 is expected to move the block's centre row to 20. The same tile
        // objects are read again, so existing tiles are moved, not replaced.
        gs.body.transform.position = new Vector3(0, 25, 0);
        EngineHost.Frame();
        Assert.Equal(Cells(20), Grid());
        // Tiles moved up to y = 40 are expected to regenerate with the second level's 4 dots and 1
        // collectable, and to show their height.
        foreach (var t in tiles.Where(t => t.transform.position.y == 40))
        {
            Assert.Equal((4, 1, "40"), (Dots(t).Length, Coins(t).Length, t.heightTxt.text));
        }
        Assert.Empty(errors);
    }

    [Fact]
    public void EditorButtonsAdjustMap()
    {
        var map = new GameObject("m").AddComponent<HandPlacedMapController>();
        // held is a direct child with a time set; dots[0] is a grandchild and dots[1] is a copy of
        // held.
        var held = Hold(Child(map.transform));
        held.SetTime(5);
        var dots = new[] { Hold(Child(Child(map.transform).transform)), Object.Instantiate(held, map.transform) };
        foreach (var d in dots)
        {
            d.colorID = 1;
            d.timeTxt.text = "9";
        }
        // The update is expected to give colour 1 (red, green channel 0) to dots at any depth, to
        // clear timer text on dots without a time, and to restore "5" on the copy.
        map.UpdateShowDotColourAndTime();
        Assert.All(dots, d => Assert.True(d.spriteRenderer.color.g == 0));
        Assert.Equal(("", "5"), (dots[0].timeTxt.text, dots[1].timeTxt.text));
        var s = new GameObject("s", typeof(SliderDot)).AddComponent<CapsuleCollider2D>();
        s.size = new Vector2(1, 6.06f);
        var g = Child(s.transform);
        var shadow = g.AddComponent<SpriteRenderer>();
        g.AddComponent<SliderShadowLengthAdjust>();
        // A capsule 6.06 high is expected to give a shadow size of (1.10, 10.10).
        Assert.Equal("(1.10, 10.10)", shadow.size.ToString());
        var b = new GameObject("b").AddComponent<BodyReferences>();
        b.limbs = Enumerable.Range(0, 4).Select(i => new BodyReferences.Limb { parent = Child(b.transform).transform }).ToArray();
        var a = b.gameObject.AddComponent<AdjustLimbsLength>();
        a.legsJointDistance = 0.3f;
        for (int i = 0; i < 4; i++)
        {
            b.limbs[i].parent.position = new Vector3(i, i, 0);
            for (int k = 0; k < 10; k++) Child(b.limbs[i].parent);
        }
        // Each limb's ten children are expected to be laid out along x from the limb's position,
        // with steps of ±0.15 for limbs 0 and 1 and ±0.3 for limbs 2 and 3. For example, limb 3
        // child 4 is at x = 3 + 0.3*4 = 4.2.
        a.ChangeLength();
        float[] step = { -0.15f, 0.15f, -0.3f, 0.3f };
        for (int i = 0; i < 4; i++)
        {
            for (int k = 0; k < 10; k++) Assert.Equal(new Vector3(i + step[i] * k, i, 0), b.limbs[i].parent.GetChild(k).position);
        }
    }
}
