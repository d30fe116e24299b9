/*
 * Holds the cosmetic items in seven lists, one per outfit slot. ResetID numbers a list's items by
 * position, which gives the id that AccessoryUI and the outfit match on. It also unlocks the items
 * the save records as bought for that part. isPartAllUnlocked picks the list for a part and
 * reports whether none of its items is still locked.
 */
using UnityEngine;

/// <summary>
/// Every cosmetic item, one list per part.
/// </summary>
[CreateAssetMenu(fileName = "CustomisationDataBase", menuName = "CustomisationDataBase")]
public class CustomisationDataBase : ScriptableObject
{
    public ItemList skinLists;
    public ItemList hairLists;
    public ItemList buttLists;
    public ItemList wraistLists;
    public ItemList ankleLists;
    public ItemList leftShoulderLists;
    public ItemList rightThighLists;

    [System.Serializable]
    public class ItemList
    {
        public AccesariesLayeredDB[] list;

        /// <summary>
        /// Each item's id becomes its index; items bought before are unlocked again.
        /// </summary>
        public void ResetID()
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i].id = i;
                // Before the first LoadGame, cosmeticData is null and nothing is unlocked here.
                // The match uses the item's own part and its new index.
                if (SaveLoadHandler.cosmeticData != null && SaveLoadHandler.cosmeticData.unlocked.Exists(u => u.part == list[i].part && u.id == i))
                {
                    list[i].locked = false;
                }
            }
        }
    }

    public bool isPartAllUnlocked(CosmeticPart part)
    {
        // rightThighLists is the default, so LeftThigh and RightThigh both check it, while both
        // shoulders check leftShoulderLists.
        ItemList items = rightThighLists;
        switch (part)
        {
            case CosmeticPart.Skin: items = skinLists; break;
            case CosmeticPart.Hair: items = hairLists; break;
            case CosmeticPart.Butt: items = buttLists; break;
            case CosmeticPart.Wrist: items = wraistLists; break;
            case CosmeticPart.Ankle: items = ankleLists; break;
            case CosmeticPart.LeftShoulder:
            case CosmeticPart.RightShoulder: items = leftShoulderLists; break;
        }
        foreach (AccesariesLayeredDB item in items.list)
        {
            if (item.locked) return false;
        }
        // An empty list counts as all unlocked.
        return true;
    }
}
