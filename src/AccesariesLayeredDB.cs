using UnityEngine;

/// <summary>
/// A cosmetic item drawn in layers, one sprite per layer.
/// </summary>
[System.Serializable]
public class AccesariesLayeredDB : ArrayBase
{
    public int price;
    public Sprite[] layers;
    public CosmeticPart part;

    public void EquipThis()
    {
        GeneralGameController.CosmeticSetUp cosmetics = GeneralGameController.instance.cosmetics;
        switch (part)
        {
            case CosmeticPart.Skin:
                cosmetics.SkinColor = id;
                break;
            case CosmeticPart.Hair:
                cosmetics.HairStyle = id;
                break;
            case CosmeticPart.Butt:
                cosmetics.Butt = id;
                break;
            case CosmeticPart.Wrist:
                cosmetics.LeftWrist = id;
                break;
            case CosmeticPart.Ankle:
                cosmetics.LeftAnkle = id;
                break;
            // Both shoulders and both thighs share one entry, as CosmeticController groups them.
            case CosmeticPart.LeftShoulder:
            case CosmeticPart.RightShoulder:
                cosmetics.LeftShoulder = id;
                break;
            default:
                cosmetics.RightThigh = id;
                break;
        }
    }
}
