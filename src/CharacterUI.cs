/*
 * Shows an outfit on the character preview. SetCosmetic takes each part's chosen entry index from
 * the outfit, and Show has every AccessoryUI layer of that part draw the matching sprite layer of
 * that entry from the database list.
 */
using UnityEngine;

/// <summary>
/// Preview of the climber wearing an outfit; each part lists its AccessoryUI layers in order.
/// </summary>
public class CharacterUI : MonoBehaviour
{
    public CustomisationDataBase db;
    public AccessoryUI[] skin;
    public AccessoryUI[] hair;
    public AccessoryUI[] butt;
    public AccessoryUI[] wrist;
    public AccessoryUI[] ankle;
    public AccessoryUI[] shoulder;
    public AccessoryUI[] thigh;

    public void SetCosmetic(GeneralGameController.CosmeticSetUp outfit)
    {
        Show(skin, db.skinLists.list, outfit.SkinColor);
        Show(hair, db.hairLists.list, outfit.HairStyle);
        Show(butt, db.buttLists.list, outfit.Butt);
        Show(wrist, db.wraistLists.list, outfit.LeftWrist);
        Show(ankle, db.ankleLists.list, outfit.LeftAnkle);
        Show(shoulder, db.leftShoulderLists.list, outfit.LeftShoulder);
        Show(thigh, db.rightThighLists.list, outfit.RightThigh);
    }

    /// <summary>
    /// Layer i gets sprite i of the item whose id equals the given id, not the item at that index.
    /// AccessoryUI layers beyond the item's sprite count are hidden, and id -1 hides all of them.
    /// </summary>
    void Show(AccessoryUI[] layers, AccesariesLayeredDB[] list, int id)
    {
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i].SetWithLayer(list, id, i);
        }
    }
}
