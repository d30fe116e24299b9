using UnityEngine;

/// <summary>
/// The player's coins, as SaveLoadHandler keeps them.
/// </summary>
public class Currency : MonoBehaviour
{
    public int coins
    {
        get { return SaveLoadHandler.currencyData.coins; }
    }

    public void Add(int amount)
    {
        SaveLoadHandler.currencyData.coins += amount;
    }

    /// <summary>
    /// Returns false and changes nothing when the coins are short; a spend is saved at once.
    /// </summary>
    public bool Spend(int amount)
    {
        if (coins < amount)
        {
            return false;
        }
        SaveLoadHandler.currencyData.coins -= amount;
        SaveLoadHandler.SaveCurrencyData();
        return true;
    }
}
