/*
 * Exercises the cosmetic screens end to end against a hand-built database of seven three-item
 * lists: panel construction, random and empty outfits, saving, buying a locked item, the
 * appearance picker and the snapping scroll list. Fix builds the shared fixture: it fills the
 * lists, then builds one slot prefab and one item prefab, seven panels wired into one controller,
 * and a hidden purchase dialog, and runs one frame before any test asserts. Results are read back
 * through the shared cosmetic state in Cos, the save file at F and the inherited errors list,
 * which most tests require to stay empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CosmeticTests : TestBase
{
    CustomisationDataBase db;
    /// <summary>
    /// Holds the database's seven lists in the same order as ps, so index i pairs a list with its
    /// panel; items are compared by reference through these arrays.
    /// </summary>
    CustomisationDataBase.ItemList[] ls;
    /// <summary>
    /// Panels in list order (skin, hair, butt, wrist, ankle, left shoulder, right thigh); the
    /// controller's panel fields are assigned from this array by index.
    /// </summary>
    UI_CosmeticPanel[] ps = new UI_CosmeticPanel[7];
    CosmeticController cc;
    ConfirmPurchaseUI cp;

    static GeneralGameController.CosmeticSetUp Cos => GeneralGameController.instance.cosmetics;

    static string F => Path.Combine(Application.persistentDataPath, "CosmeticData");

    /// <summary>
    /// GetComponentsInChildren returns the component's own object first, then children depth-first,
    /// so this is the first Image found under a slot, which is the item picture; it is null when
    /// the slot shows no item sprite.
    /// </summary>
    static Sprite Spr(Component c) => c.GetComponentsInChildren<Image>()[0].sprite;

    static AccessorySlotUI S(UI_CosmeticPanel p, int i) => p.bttn[i].GetComponent<AccessorySlotUI>();

    /// <summary>
    /// Creates a parentless UI object that carries the listed extra components followed by T, and
    /// returns its T.
    /// </summary>
    static T C<T>(params Type[] t) => G(null, t.Append(typeof(T)).ToArray()).GetComponent<T>();

    static GameObject G(Transform parent, params Type[] t)
    {
        // RectTransform is prepended, so every helper object is a UI object; each one also gets a
        // fixed width of 100 along the horizontal axis.
        var g = new GameObject("g", t.Prepend(typeof(RectTransform)).ToArray());
        g.transform.SetParent(parent);
        ((RectTransform)g.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
        return g;
    }

    // Skin: all unlocked; other lists: item 2 locked. Entry 0 costs 10.
    void Fix()
    {
        Make<GeneralGameController>();
        db = ScriptableObject.CreateInstance<CustomisationDataBase>();
        ls = new[] { db.skinLists, db.hairLists, db.buttLists, db.wraistLists, db.ankleLists, db.leftShoulderLists, db.rightThighLists };
        for (int i = 0; i < 7; i++)
        {
            // Entries get ids 0 to 2 and prices 10, 11 and 12; the first six lists use part values
            // 0 to 5 and the seventh uses 8. Each item has one new sprite, which later asserts
            // match by reference with Assert.Same.
            ls[i].list = Enumerable.Range(0, 3).Select(j => new AccesariesLayeredDB { id = j, price = 10 + j, part = (CosmeticPart)(i < 6 ? i : 8), locked = i > 0 && j == 2, layers = new[] { new Sprite() } }).ToArray();
        }
        EngineHost.Build(() =>
        {
            var lib = EngineHost.Prefab("lib");
            // In the slot prefab, its own text is the price label, a new child is the lock
            // overlay, and item copies are parented directly to the slot.
            var slot = G(lib.transform, typeof(AccessorySlotUI), typeof(TextMeshProUGUI));
            var s = slot.GetComponent<AccessorySlotUI>();
            (s.priceTxt, s.lockedUI, s.itemParent) = (slot.GetComponent<TextMeshProUGUI>(), G(slot.transform), slot.transform);
            var item = G(lib.transform);
            // The item prefab is a holder with one child that carries the Image and AccessoryUI,
            // so Spr finds the picture one level down.
            G(item.transform, typeof(Image), typeof(AccessoryUI));
            for (int i = 0; i < 7; i++)
            {
                // Each panel's scroll content is a child with a HorizontalLayoutGroup, and all
                // seven panels share the same slot and item prefabs.
                var p = ps[i] = C<UI_CosmeticPanel>(typeof(ScrollRect));
                (p.scrollRect, p.scrollContent, p.slotPrefab, p.itemPrefab) = (p.GetComponent<ScrollRect>(), G(p.transform, typeof(HorizontalLayoutGroup)).transform, slot, item);
            }
            cc = C<CosmeticController>();
            (cc.database, cc.buttChance, cc.wristChance) = (db, 100, 50);
            (cc.skinPanel, cc.hairPanel, cc.assPanel, cc.armPanel, cc.anklePanel, cc.ShoulderLPanel, cc.ThighRPanel) = (ps[0], ps[1], ps[2], ps[3], ps[4], ps[5], ps[6]);
            cp = C<ConfirmPurchaseUI>(typeof(Currency));
            (cp.bank, cp.panel) = (cp.GetComponent<Currency>(), G(cp.transform));
            // The dialog starts hidden, so a test can see EquipThis on a buy slot open it.
            cp.panel.SetActive(false);
        });
        EngineHost.Frame();
    }

    [Fact]
    public void StartBuildsOnePanelPerPart()
    {
        Fix();
        Assert.Equal(3, ps[0].bttn.Count);
        for (int i = 0; i < 7; i++)
        {
            // The skin list's item 0 is on button 0, but every other panel shows item 0 on button
            // 1, one place later.
            Assert.Same(ls[i].list[0].layers[0], Spr(S(ps[i], i == 0 ? 0 : 1)));
        }
        var b = ps[2].bttn.Select(t => t.GetComponent<AccessorySlotUI>()).ToArray();
        Assert.Equal(3, b.Length);
        // The butt panel's first button shows entry 0's price, has its lock overlay on and shows
        // no sprite. Item 1 then sits on button 2 with its overlay off, and the locked item 2 is
        // not shown.
        Assert.Equal("<sprite=0> 10", b[0].priceTxt.text);
        Assert.True(b[0].lockedUI.activeSelf);
        Assert.Null(Spr(b[0]));
        Assert.False(b[2].lockedUI.activeSelf);
        Assert.Same(ls[2].list[1].layers[0], Spr(b[2]));
        Assert.Equal(2, b[2].indexInScrollSnap);
        Assert.Empty(errors);
    }

    [Fact]
    public void RandomNoAndSavedOutfit()
    {
        Fix();
        // The fixed seed makes the 200 draws repeatable, so the count ranges below do not vary
        // between runs.
        UnityEngine.Random.InitState(7);
        var seen = new HashSet<int>();
        int w = 0, a = 0;
        for (int i = 0; i < 200; i++)
        {
            // 9 is outside the ids 0 to 2, so a value still equal to 9 after RandomOutFit means
            // that part was not assigned.
            Cos.SkinColor = Cos.Butt = Cos.LeftWrist = Cos.LeftAnkle = 9;
            cc.RandomOutFit();
            // Encodes the pair as skin*10+butt, so skin 2 with butt 1 gives 21. The expected set
            // allows skin 1 or 2 and butt 0 or 1, never the locked butt item 2.
            seen.Add(Cos.SkinColor * 10 + Cos.Butt);
            w += Cos.LeftWrist != 9 ? 1 : 0;
            a += Cos.LeftAnkle != 9 ? 1 : 0;
        }
        Assert.Equal(new[] { 10, 11, 20, 21 }, seen.OrderBy(x => x));
        // With wristChance 50, about half of the 200 runs should set a wrist. Ankles are expected
        // to be set almost never.
        Assert.InRange(w, 60, 140);
        Assert.InRange(a, 0, 10);
        Assert.False(cp.panel.activeSelf);
        Cos.SkinColor = Cos.HairStyle = 2;
        Cos.Butt = Cos.LeftWrist = Cos.LeftAnkle = Cos.LeftShoulder = Cos.RightThigh = 1;
        cc.NoOutFit();
        Assert.Equal(new int[7], new[] { Cos.SkinColor, Cos.HairStyle, Cos.Butt, Cos.LeftWrist, Cos.LeftAnkle, Cos.LeftShoulder, Cos.RightThigh });
        // Button 2 of the butt panel holds item 1, so the saved JSON is expected to contain Butt
        // 1.
        S(ps[2], 2).EquipThis();
        cc.SaveOutFitToCloud();
        Assert.Contains("\"Butt\":1", File.ReadAllText(F));
        Assert.Empty(errors);
    }

    [Fact]
    public void BuyingUnlocksAndAddsSlot()
    {
        Fix();
        int raised = 0;
        // Counts purchase events to show that only the paid confirm raises one.
        cc.onConfirmPuchaseEvent.AddListener(() => raised++);
        var it = ls[2].list[2];
        // Five coins is below the price of 10 on the buy slot that opens the dialog.
        SaveLoadHandler.currencyData.coins = 5;
        S(ps[2], 0).EquipThis();
        Assert.True(cp.panel.activeSelf);
        cp.Confirm();
        // Even 60 frames after a confirm without enough coins, nothing changes: the item stays
        // locked, the coins, slots and saved unlocks stay the same, and no event is raised.
        EngineHost.Frames(60);
        Assert.True(it.locked);
        Assert.Equal(5, cp.bank.coins);
        Assert.Equal(3, ps[2].bttn.Count);
        Assert.Empty(SaveLoadHandler.cosmeticData.unlocked);
        Assert.Equal(0, raised);
        // With 15 coins, paying 10 leaves the 5 asserted below.
        SaveLoadHandler.currencyData.coins = 15;
        cp.Confirm();
        Assert.False(it.locked);
        Assert.Equal(1, raised);
        Assert.Equal(5, cp.bank.coins);
        Assert.False(cp.panel.activeSelf);
        // The new slot is expected after more than 0.9 and no more than 1.1 seconds of frame time.
        // Only the butt panel gains it.
        EngineHost.Frame(0.9f);
        Assert.Equal(3, ps[2].bttn.Count);
        EngineHost.Frame(0.2f);
        Assert.Equal(4, ps[2].bttn.Count);
        Assert.Equal(3, ps[3].bttn.Count);
        Assert.Same(it.layers[0], Spr(S(ps[2], 3)));
        Assert.False(S(ps[2], 3).lockedUI.activeSelf);
        // The bought item is in the last slot, so jumping to it leaves the butt panel fully
        // scrolled (normalised position 1).
        cc.JumpToTargetUnlocked();
        EngineHost.Frame();
        Assert.Equal(1f, ps[2].scrollRect.horizontalNormalizedPosition);
        // Relocks the item in memory. Loading the save and calling ResetID must restore the saved
        // unlock and coin count, while the wrist list's item 2 stays locked.
        it.locked = true;
        SaveLoadHandler.LoadGame();
        ls[2].ResetID();
        ls[3].ResetID();
        Assert.False(it.locked);
        Assert.True(ls[3].list[2].locked);
        Assert.Equal(5, SaveLoadHandler.currencyData.coins);
        Assert.Empty(errors);
    }

    [Fact]
    public void SelectAppearancePicksAndHighlights()
    {
        Fix();
        SelectAppearanceSlots[] s = null;
        CharacterUI ch = null;
        SelectAppearance pg = null;
        int n = 0;
        EngineHost.Build(() =>
        {
            // Part is i%4/2, so indexes 0 to 4 give 0, 0, 1, 1, 0: two skin slots, two hair slots,
            // then a skin slot with the out-of-range id 9.
            s = new[] { 1, 2, 0, 1, 9 }.Select((id, i) =>
            {
                var x = C<SelectAppearanceSlots>();
                G(x.transform, typeof(Image), typeof(AccessoryUI));
                (x.db, x.id, x.part, x.selected) = (db, id, (CosmeticPart)(i % 4 / 2), G(x.transform));
                x.OnApperanceSelected += () => n++;
                return x;
            }).ToArray();
            ch = C<CharacterUI>();
            AccessoryUI[] L() => new[] { G(ch.transform, typeof(Image), typeof(AccessoryUI)).GetComponent<AccessoryUI>() };
            (ch.db, ch.skin, ch.hair) = (db, L(), L());
            pg = C<SelectAppearance>();
            (pg.characterUI, pg.skinSlots, pg.hairSlots) = (ch, s[..2], s[2..4]);
        });
        // Slots resolve their item during Build, so s[1] with id 2 already shows skin entry 2
        // before any frame runs.
        Assert.Same(ls[0].list[2], s[1].item);
        Assert.Same(ls[0].list[2].layers[0], Spr(s[1]));
        Assert.Equal(0, Cos.SkinColor);
        EngineHost.Frames(2);
        // After two frames the page is expected to have chosen the first slot of each group (skin
        // 1, hair 0), highlighted those slots and raised one selection event.
        Assert.Equal((1, 0, 1), (Cos.SkinColor, Cos.HairStyle, n));
        Assert.Equal(new[] { true, false, true, false }, s[..4].Select(x => x.selected.activeSelf));
        Assert.Same(ls[0].list[1].layers[0], Spr(ch.skin[0]));
        // Deletes the save to show which choice writes it: choosing the slot that is already
        // selected writes nothing, and choosing a new one does.
        File.Delete(F);
        s[0].ChooseThis();
        Assert.False(File.Exists(F));
        s[3].ChooseThis();
        Assert.True(File.Exists(F));
        EngineHost.Frame();
        Assert.Equal((1, 2), (Cos.HairStyle, n));
        Assert.Equal(new[] { true, false, false, true }, s[..4].Select(x => x.selected.activeSelf));
        Assert.Same(ls[1].list[1].layers[0], Spr(ch.hair[0]));
        // Turning the page off and on runs its enable logic again; both stored choices are
        // expected to be kept, with no new event.
        pg.gameObject.SetActive(false);
        pg.gameObject.SetActive(true);
        EngineHost.Frames(2);
        Assert.Equal((1, 1, 2), (Cos.SkinColor, Cos.HairStyle, n));
        Assert.Equal(new[] { "SKIN id Out of range, please check 9" }, errors);
    }

    [Fact]
    public void ScrollScalesAndSnaps()
    {
        ScrollController sc = null;
        EngineHost.Build(() =>
        {
            sc = C<ScrollController>(typeof(ScrollRect));
            (sc.getContentChild, sc.focusRange, sc.scaleBig, sc.scaleSmall) = (true, 0.005f, 1.2f, 0.6f);
            (sc.scrollRect, sc.scrollContent) = (sc.GetComponent<ScrollRect>(), G(sc.transform, typeof(HorizontalLayoutGroup)).transform);
            for (int i = 0; i < 3; i++) G(sc.scrollContent);
        });
        var r = sc.scrollRect;
        EngineHost.Frames(2);
        // Each child's starting scale falls with its distance from the focus point: 1.1, 0.9, 0.8.
        Assert.Equal(new[] { 1.1, 0.9, 0.8 }, sc.objList.Select(t => Math.Round(t.localScale.x, 3)));
        // During a drag, the controller is expected to leave a manual position of 0.4 alone for
        // five frames.
        sc.OnDrag();
        r.horizontalNormalizedPosition = 0.4f;
        EngineHost.Frames(5);
        Assert.Equal(0.4f, r.horizontalNormalizedPosition);
        // After the drag ends, the list is expected to ease toward the middle child: between 0.41
        // and 0.49 after two frames, and 0.5 once settled.
        sc.DragEnd();
        EngineHost.Frames(2);
        Assert.InRange(r.horizontalNormalizedPosition, 0.41f, 0.49f);
        EngineHost.Frames(100);
        Assert.Equal(0.5f, r.horizontalNormalizedPosition, 3);
        (r.horizontalNormalizedPosition, r.velocity) = (0.501f, new Vector2(2000, 0));
        EngineHost.Frame();
        Assert.Equal(2000, r.velocity.x);
        r.velocity = new Vector2(500, 0);
        EngineHost.Frame();
        Assert.Equal(0, r.velocity.x);
        Assert.Empty(errors);
    }
}
