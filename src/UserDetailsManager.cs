using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public static class UserDetailsManager
{
    /// <summary>
    /// Where the player's PlayFab user data holds saves, they replace the local files and are
    /// loaded.
    /// </summary>
    public static void CheckUserHasCloudData()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
        {
            if (result.Data == null || result.Data.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<string, UserDataRecord> entry in result.Data)
            {
                File.WriteAllText(Path.Combine(Application.persistentDataPath, entry.Key), entry.Value.Value);
            }
            SaveLoadHandler.LoadGame();
        }, error => Debug.LogError(error.ErrorMessage));
    }
}
