/// <summary>
/// An entry of a customisation list: its index in the list and whether it still has to be bought.
/// </summary>
[System.Serializable]
public class ArrayBase
{
    public int id;
    public bool locked;
}
