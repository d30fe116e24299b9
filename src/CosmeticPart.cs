/// <summary>
/// Nine body parts a cosmetic item can be worn on.
/// </summary>
public enum CosmeticPart
{
    Skin,
    Hair,
    Butt,
    Wrist,
    Ankle,
    LeftShoulder,
    RightShoulder,
    LeftThigh,
    RightThigh
}
