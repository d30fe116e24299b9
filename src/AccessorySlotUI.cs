using TMPro;
using UnityEngine;

/// <summary>
/// One slot of a cosmetic panel: an item to equip, or the locked slot that opens the purchase.
/// </summary>
public class AccessorySlotUI : MonoBehaviour
{
    public UI_CosmeticPanel parentScroll;
    public int indexInScrollSnap;
    public TextMeshProUGUI priceTxt;
    public GameObject lockedUI;
    public Transform itemParent;

    private AccessoryUI[] layers;
    private AccesariesLayeredDB[] items;
    private int itemID;
    private CosmeticPart itemPart;
    private bool locked;

    public void SpawnItemUI(GameObject itemPrefab)
    {
        layers = Instantiate(itemPrefab, itemParent).GetComponentsInChildren<AccessoryUI>();
    }

    public void AssignItemUILayered(AccesariesLayeredDB[] array, int id, CosmeticPart part)
    {
        items = array;
        itemID = id;
        itemPart = part;
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].SetWithLayer(array, id, i);
        }
    }

    public void CheckLocked(bool isLocked)
    {
        locked = isLocked;
        lockedUI.SetActive(isLocked);
    }

    /// <summary>
    /// Tapping the slot: the locked slot opens the purchase, any other equips its item.
    /// </summary>
    public void EquipThis()
    {
        if (locked)
        {
            ConfirmPurchaseUI.instance.Open(items, itemPart);
        }
        else
        {
            items[itemID].EquipThis();
        }
    }
}
