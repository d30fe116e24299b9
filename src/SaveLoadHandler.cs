/*
 * Holds the player's save data in four static fields, each stored as JSON in its own file under
 * persistentDataPath. Each Save method writes one field through Save, which also sends the same
 * JSON to PlayFab user data while logged in, keyed by the file name. LoadGame fills all four
 * fields from their files, or with fresh defaults, and then raises OnGameLoaded. Listeners such as
 * GeneralGameController must therefore subscribe before calling it.
 */
using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Keeps the player's save data and writes each part as JSON under persistentDataPath, and to the
/// player's PlayFab user data while logged in.
/// </summary>
public static class SaveLoadHandler
{
    public delegate void GameLoaded();
    public static event GameLoaded OnGameLoaded;

    /// <summary>
    /// Null until the first load.
    /// </summary>
    public static CoreData coreData;
    public static NameData nameData;
    /// <summary>
    /// After a load, GeneralGameController.cosmetics refers to this same object, so outfit edits
    /// change it too.
    /// </summary>
    public static GeneralGameController.CosmeticSetUp cosmeticData;
    public static CurrencyData currencyData;

    const string coreFile = "CoreData";
    const string nameFile = "NameData";
    const string cosmeticFile = "CosmeticData";
    const string currencyFile = "CurrencyData";

    [System.Serializable]
    public class CoreData
    {
        public bool soundMute;
        public int quality = 2;
        public bool noAds;
    }

    [System.Serializable]
    public class NameData
    {
        public string username = string.Empty;
    }

    [System.Serializable]
    public class CurrencyData
    {
        public int coins;
    }

    public static void SaveCoreData()
    {
        Save(coreFile, coreData);
    }

    public static void SaveNameData()
    {
        Save(nameFile, nameData);
    }

    public static void SaveCosmeticData()
    {
        Save(cosmeticFile, cosmeticData);
    }

    public static void SaveCurrencyData()
    {
        Save(currencyFile, currencyData);
    }

    /// <summary>
    /// Fills every part from its file, or with fresh defaults where there is none, then raises
    /// OnGameLoaded.
    /// </summary>
    public static void LoadGame()
    {
        coreData = Load<CoreData>(coreFile);
        nameData = Load<NameData>(nameFile);
        cosmeticData = Load<GeneralGameController.CosmeticSetUp>(cosmeticFile);
        currencyData = Load<CurrencyData>(currencyFile);
        // Raised only after all four fields are set, so a handler can read any of them.
        if (OnGameLoaded != null) OnGameLoaded();
    }

    public static void DeleteAllData()
    {
        // File.Delete does nothing for a missing file. The fields get fresh defaults but are not
        // written, and OnGameLoaded is not raised.
        foreach (string file in new[] { coreFile, nameFile, cosmeticFile, currencyFile })
        {
            File.Delete(Path.Combine(Application.persistentDataPath, file));
        }
        coreData = new CoreData();
        nameData = new NameData();
        cosmeticData = new GeneralGameController.CosmeticSetUp();
        currencyData = new CurrencyData();
    }

    static void Save(string fileName, object data)
    {
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), json);

        // The local file is written first, so a failed cloud update, which is only logged, still
        // leaves the local save.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            var request = new UpdateUserDataRequest { Data = new Dictionary<string, string> { { fileName, json } } };
            PlayFabClientAPI.UpdateUserData(request, result => { }, error => Debug.LogError(error.ErrorMessage));
        }
    }

    static T Load<T>(string fileName) where T : new()
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (File.Exists(path))
        {
            return JsonUtility.FromJson<T>(File.ReadAllText(path));
        }
        // With no file, the part starts from its class defaults, for example quality 2 and an
        // empty username.
        return new T();
    }
}
