/*
 * Represents one clickable skin or hair option. On enable it finds its item in the customisation
 * database by index, and each child AccessoryUI draws one layer of that item. ChooseThis equips
 * the item, notifies listeners and saves the outfit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAppearanceSlots : MonoBehaviour
{
    [HideInInspector]
    public AccesariesLayeredDB item;
    public CustomisationDataBase db;
    public GameObject selected;
    public int id; // to locate the item in the database
    public CosmeticPart part;
    [HideInInspector]
    public AccessoryUI[] layers;
    public delegate void ApperanceSelected();
    public  ApperanceSelected OnApperanceSelected;

    void OnEnable()
    {
        selected.SetActive(false);

        // Child i is drawn with layer index i, so the order of the AccessoryUI children decides
        // which layer each one shows.
        layers = GetComponentsInChildren<AccessoryUI>();

        if (db != null)
        {
            if(part == CosmeticPart.Skin)
            { 
                // An id outside the list, such as -1 or the list length, only logs an error and
                // assigns no item or layers.
                if(id>=0 && id<db.skinLists.list.Length)
                {
                    item = db.skinLists.list[id];
                    for (int i = 0; i < layers.Length; i++)
                    {
                        layers[i].SetWithLayer(db.skinLists.list,item.id, i);
                    }
                } else
                {
                    Debug.LogError("SKIN id Out of range, please check " + id);
                }

            } else if (part == CosmeticPart.Hair)
            {
                if (id >= 0 && id < db.hairLists.list.Length)
                {
                    item = db.hairLists.list[id];
                    for (int i = 0; i < layers.Length; i++)
                    {
                        layers[i].SetWithLayer(db.hairLists.list, item.id, i);
                    }
                }
                else
                {
                    Debug.LogError("HAIR id Out of range, please check " + id);
                }
            }
            else
            {
                Debug.LogError("Please select hair or skin");
            }
        }
        else
        {
            Debug.LogError("Please attach database");
        }
    }

    public void ChooseThis()
    {
        // Compares the slot's id with the saved choice for its part, so picking the option that is
        // already equipped does nothing. A part other than skin or hair never equips.
        if ( (part == CosmeticPart.Skin && GeneralGameController.instance.cosmetics.SkinColor != id) ||
             (part == CosmeticPart.Hair && GeneralGameController.instance.cosmetics.HairStyle != id) )
        {
            item.EquipThis();
            if(OnApperanceSelected != null)
            {
                OnApperanceSelected();
            }
            GeneralGameController.instance.SaveOutfit();
        }
    }
}
