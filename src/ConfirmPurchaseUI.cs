using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The purchase popup that the locked slot opens: confirming buys one locked item of that part for
/// the price of the list's first entry.
/// </summary>
public class ConfirmPurchaseUI : MonoBehaviour
{
    public static ConfirmPurchaseUI instance;

    public delegate void SuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart);
    public static event SuccessPurchase OnSuccessPurchase;

    public GameObject panel;
    public Currency bank;

    private AccesariesLayeredDB[] items;
    private CosmeticPart part;

    private void Awake()
    {
        instance = this;
    }

    public void Open(AccesariesLayeredDB[] array, CosmeticPart bodyPart)
    {
        items = array;
        part = bodyPart;
        panel.SetActive(true);
    }

    /// <summary>
    /// With too few coins nothing changes. Otherwise a random locked item is unlocked, kept in the
    /// save and announced.
    /// </summary>
    public void Confirm()
    {
        List<AccesariesLayeredDB> lockedItems = new List<AccesariesLayeredDB>();
        foreach (AccesariesLayeredDB item in items)
        {
            if (item.locked) lockedItems.Add(item);
        }
        if (lockedItems.Count == 0 || !bank.Spend(items[0].price))
        {
            return;
        }

        AccesariesLayeredDB bought = lockedItems[Random.Range(0, lockedItems.Count)];
        bought.locked = false;
        SaveLoadHandler.cosmeticData.unlocked.Add(new IDWithPart { part = bought.part, id = bought.id });
        SaveLoadHandler.SaveCosmeticData();
        panel.SetActive(false);

        if (OnSuccessPurchase != null) OnSuccessPurchase(bought, part);
    }
}
