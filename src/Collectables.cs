using UnityEngine;

public class Collectables : MonoBehaviour
{
    /// <summary>
    /// Index of its type in DifficultyDataBase.collectables.
    /// </summary>
    public int typeID;
}
