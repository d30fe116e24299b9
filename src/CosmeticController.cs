/*
 * Builds the cosmetic shop's scrolling panels from the customisation database and keeps a list of
 * the slot UIs created for each body part. Start fills each panel with a leading locked slot when
 * that part still has locked items, then one slot per unlocked item. A successful purchase adds
 * one more slot after a one-second delay and remembers it, so JumpToTargetUnlocked can scroll
 * there. RandomOutFit equips random slots from those lists, NoOutFit resets the saved outfit to
 * default entries, and the static instance points at the most recently awakened controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class CosmeticController : MonoBehaviour
{
    public static CosmeticController instance;
    public GameObject generalGameControllerPrefab;

    [FoldoutGroup("Reference")]
    public CustomisationDataBase database;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel assPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel skinPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel headPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel hairPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel armPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel anklePanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel ShoulderLPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel ShoulderRPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel ThighLPanel;
    [FoldoutGroup("Reference")]
    public UI_CosmeticPanel ThighRPanel;
    public CosmeticPart selectedBodyPart;

    /// <summary>
    /// Percent chances, from 0 to 100, that RandomOutFit changes each optional part; skin and hair
    /// are always changed.
    /// </summary>
    [Header("RandomOutFitSetting")]
    [Range(0,100)]
    public float buttChance;
    [Range(0,100)]
    public float wristChance;
    [Range(0,100)]
    public float ankleChance;
    [Range(0,100)]
    public float shoulderChance;
    [Range(0,100)]
    public float thighChance;
    public UnityEvent onConfirmPuchaseEvent;

    /// <summary>
    /// One list per panel, filled by Start and appended to by DelaySpawn; RandomOutFit picks from
    /// them by index.
    /// </summary>
    private List<AccessorySlotUI> skinSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> hairSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> buttSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> wriastSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> ankleSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> leftShoulderSlots = new List<AccessorySlotUI>();
    private List<AccessorySlotUI> rightThighSlots = new List<AccessorySlotUI>();

    /// <summary>
    /// The panel and button index of the last slot added after a purchase, read by
    /// JumpToTargetUnlocked.
    /// </summary>
    private UI_CosmeticPanel JumpToPanel;
    private int JumpToIndex;

    private void Awake()
    {
        // A newer controller takes over and destroys the older one's whole GameObject.
        if(instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;

        // Awake runs before Start on the same object, so these lists are reset before
        // AssignToScrollLayered builds slots from them.
        database.skinLists.ResetID();
        database.hairLists.ResetID();
        database.buttLists.ResetID();
        database.wraistLists.ResetID();
        database.ankleLists.ResetID();
        database.leftShoulderLists.ResetID();
        database.rightThighLists.ResetID();

        // Paired with the unsubscribe in OnDestroy, which matters because an older instance is
        // destroyed whenever a new one wakes.
        ConfirmPurchaseUI.OnSuccessPurchase += ConfirmPurchaseUI_OnSuccessPurchase;
    }

    private void OnDestroy()
    {
        ConfirmPurchaseUI.OnSuccessPurchase -= ConfirmPurchaseUI_OnSuccessPurchase;
    }

    private void ConfirmPurchaseUI_OnSuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart)
    {
        // Only an item that now reports unlocked gets a new slot; the confirm event fires either
        // way.
        if(itemBase.locked == false) StartCoroutine(DelaySpawn(itemBase, bodyPart));
        onConfirmPuchaseEvent.Invoke();
    }

    IEnumerator DelaySpawn(ArrayBase itemBase, CosmeticPart bodyPart)
    {
        yield return new WaitForSeconds(1);

        // The skin targets are the fallback for any part not matched below.
        UI_CosmeticPanel dPanel = skinPanel;
        AccesariesLayeredDB[] dDataBase = database.skinLists.list;
        List<AccessorySlotUI> dSlotLisr = skinSlots;

        if(bodyPart == CosmeticPart.Skin)
        {
            dPanel = skinPanel;
            dDataBase = database.skinLists.list;
            dSlotLisr = skinSlots;
        }
        if(bodyPart == CosmeticPart.Hair)
        {
            dPanel = hairPanel;
            dDataBase = database.hairLists.list;
            dSlotLisr = hairSlots;
        }
        if(bodyPart == CosmeticPart.Butt)
        {
            dPanel = assPanel;
            dDataBase = database.buttLists.list;
            dSlotLisr = buttSlots;
        }
        if(bodyPart == CosmeticPart.Wrist)
        {
            dPanel = armPanel;
            dDataBase = database.wraistLists.list;
            dSlotLisr = wriastSlots;
        }
        if(bodyPart == CosmeticPart.Ankle)
        {
            dPanel = anklePanel;
            dDataBase = database.ankleLists.list;
            dSlotLisr = ankleSlots;
        }
        // A purchase for either shoulder lands in the left-shoulder panel and list, and either
        // thigh in the right-thigh ones, matching the panels Start fills.
        if(bodyPart == CosmeticPart.LeftShoulder || bodyPart == CosmeticPart.RightShoulder)
        {
            dPanel = ShoulderLPanel;
            dDataBase = database.leftShoulderLists.list;
            dSlotLisr = leftShoulderSlots;
        }
        if(bodyPart == CosmeticPart.RightThigh || bodyPart == CosmeticPart.LeftThigh)
        {
            dPanel = ThighRPanel;
            dDataBase = database.rightThighLists.list;
            dSlotLisr = rightThighSlots;
        }

        AccessorySlotUI h_UI = Instantiate(dPanel.slotPrefab).GetComponent<AccessorySlotUI>();
        dPanel.AddChild(h_UI.gameObject);
        h_UI.SpawnItemUI(dPanel.itemPrefab);
        // The purchased item's id is passed where Start passes the array index, and CheckLocked
        // gets the item's locked flag, which was false when the handler started this coroutine.
        h_UI.AssignItemUILayered(dDataBase, itemBase.id, bodyPart);
        h_UI.CheckLocked(itemBase.locked);
        h_UI.parentScroll = dPanel;
        // AddChild made the slot the last button, as in Start.
        h_UI.indexInScrollSnap = dPanel.bttn.Count-1;
        dSlotLisr.Add(h_UI);
        dPanel.UpdateScroll();

        
        // JumpToTargetUnlocked relies on these values, so call it only after a purchase slot has
        // been spawned.
        JumpToPanel = dPanel;
        JumpToIndex = h_UI.indexInScrollSnap;
    }

    public void JumpToTargetUnlocked()
    {
        JumpToPanel.JumpToButton(JumpToIndex);
    }

    void Start()
    {
        AssignToScrollLayered(database.skinLists.list, skinPanel, CosmeticPart.Skin, skinSlots);
        AssignToScrollLayered(database.hairLists.list, hairPanel, CosmeticPart.Hair, hairSlots);
        AssignToScrollLayered(database.buttLists.list, assPanel, CosmeticPart.Butt, buttSlots);
        AssignToScrollLayered(database.wraistLists.list, armPanel, CosmeticPart.Wrist, wriastSlots);
        AssignToScrollLayered(database.ankleLists.list, anklePanel, CosmeticPart.Ankle, ankleSlots);
        AssignToScrollLayered(database.leftShoulderLists.list, ShoulderLPanel, CosmeticPart.LeftShoulder, leftShoulderSlots);
        AssignToScrollLayered(database.rightThighLists.list, ThighRPanel, CosmeticPart.RightThigh, rightThighSlots);
    }

    private void AssignToScrollLayered(AccesariesLayeredDB[] array, UI_CosmeticPanel scrollSnap, CosmeticPart part, List<AccessorySlotUI> listSlots)
    {
        AccessorySlotUI h_UI;
        // While a part still has locked items, a lead slot with index -1 is placed first. It takes
        // its price from the first database entry, is shown locked and gets no indexInScrollSnap.
        if(!database.isPartAllUnlocked(part))
        {
            h_UI = Instantiate(scrollSnap.slotPrefab).GetComponent<AccessorySlotUI>();
            scrollSnap.AddChild(h_UI.gameObject);
            h_UI.SpawnItemUI(scrollSnap.itemPrefab);
            h_UI.AssignItemUILayered(array, -1, part);
            h_UI.priceTxt.text = "<sprite=0> "+array[0].price.ToString();
            h_UI.lockedUI.SetActive(true);
            h_UI.CheckLocked(true);
            h_UI.parentScroll = scrollSnap;
            listSlots.Add(h_UI);
        }
        // Each unlocked entry gets a slot in array order and is indexed as the newest button. With
        // a lead slot and unlocked entries 2 and 5, listSlots holds the lead slot, then entry 2,
        // then entry 5.
        for (int i = 0; i < array.Length; i++)
        {

            if(array[i].locked == false)
            {
                h_UI = Instantiate(scrollSnap.slotPrefab).GetComponent<AccessorySlotUI>();
                scrollSnap.AddChild(h_UI.gameObject);
                h_UI.SpawnItemUI(scrollSnap.itemPrefab);
                h_UI.AssignItemUILayered(array, i, part);
                h_UI.CheckLocked(array[i].locked);
                h_UI.parentScroll = scrollSnap;
                h_UI.indexInScrollSnap = scrollSnap.bttn.Count-1;
                h_UI.lockedUI.SetActive(false);
                listSlots.Add(h_UI);
            }
        }
        // Refreshes the scroll once, after every slot for this part has been added.
        scrollSnap.UpdateScroll();
    }

    public void RandomOutFit()
    {
        int rndm;
        // Unity's integer Random.Range excludes the maximum, so with 4 slots the pick is 1, 2 or
        // 3, and slot 0 (the lead slot or the first slot) is never chosen. The Count > 1 check
        // skips lists of zero or one slot.
        rndm = Random.Range(1, skinSlots.Count);
        if(rndm > 0 && skinSlots.Count > 1) skinSlots[rndm].EquipThis();

        rndm = Random.Range(1, hairSlots.Count);
        if(rndm != -1 && hairSlots.Count > 1) hairSlots[rndm].EquipThis();

        // The roll is an integer from 0 to 99 and passes when it is at most the chance, so a
        // chance of 30 passes on 31 of 100 rolls and a chance of 100 always passes.
        if(Random.Range(0,100) <= buttChance)
        {
            rndm = Random.Range(1, buttSlots.Count);
            if(rndm != -1 && buttSlots.Count > 1) buttSlots[rndm].EquipThis();
        }
        if(Random.Range(0,100) <= wristChance)
        {
            rndm = Random.Range(1, wriastSlots.Count);
            if(rndm != -1 && wriastSlots.Count > 1) wriastSlots[rndm].EquipThis();
        }
        if(Random.Range(0,100) <= ankleChance)
        {
            rndm = Random.Range(1, ankleSlots.Count);
            if(rndm != -1 && ankleSlots.Count > 1) ankleSlots[rndm].EquipThis();
        }
        if(Random.Range(0,100) <= shoulderChance)
        {
            rndm = Random.Range(1, leftShoulderSlots.Count);
            if(rndm != -1 && leftShoulderSlots.Count > 1) leftShoulderSlots[rndm].EquipThis();
        }
        if(Random.Range(0,100) <= thighChance)
        {
            rndm = Random.Range(1, rightThighSlots.Count);
            if(rndm != -1 && rightThighSlots.Count > 1) rightThighSlots[rndm].EquipThis();
        }
    }
    /// <summary>
    /// Hair and skin go back to their first entry only when the saved index is above 1; the other
    /// parts go back to entry 0, no accessory, when the saved index is above 0 and in range.
    /// </summary>
    public void NoOutFit()
    {
        // Reads the saved indices from GeneralGameController.instance, so that controller must
        // exist, and equips the database entry itself rather than a slot.
        if(GeneralGameController.instance.cosmetics.HairStyle > 1 && GeneralGameController.instance.cosmetics.HairStyle < database.hairLists.list.Length) database.hairLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.SkinColor > 1 && GeneralGameController.instance.cosmetics.SkinColor < database.skinLists.list.Length) database.skinLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.Butt > 0 && GeneralGameController.instance.cosmetics.Butt < database.buttLists.list.Length) database.buttLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.LeftWrist > 0 && GeneralGameController.instance.cosmetics.LeftWrist < database.wraistLists.list.Length) database.wraistLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.LeftAnkle > 0 && GeneralGameController.instance.cosmetics.LeftAnkle < database.ankleLists.list.Length) database.ankleLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.LeftShoulder > 0 && GeneralGameController.instance.cosmetics.LeftShoulder < database.leftShoulderLists.list.Length) database.leftShoulderLists.list[0].EquipThis();
        if(GeneralGameController.instance.cosmetics.RightThigh > 0 && GeneralGameController.instance.cosmetics.RightThigh < database.rightThighLists.list.Length) database.rightThighLists.list[0].EquipThis();
    }
    public void SaveOutFitToCloud()
    {
        SaveLoadHandler.SaveCosmeticData();
    }
}
