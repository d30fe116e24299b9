using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Game-wide state kept across scenes: the mode, the current scene, the poses and the outfit. The
/// first one loads the save data and logs the player in.
/// </summary>
public class GeneralGameController : MonoBehaviour
{
    public static GeneralGameController instance;

    public enum GameMode { freeClimb, timeChallenge }
    public enum Scene { freeClimb, cosmetic }

    public GameMode gameMode;
    public Scene currentScene;
    public Pose[] poses;
    public CosmeticSetUp cosmetics = new CosmeticSetUp();

    [System.Serializable]
    public class Pose
    {
        public bool hasNotification;
    }

    /// <summary>
    /// The outfit by entry index; both shoulders share LeftShoulder and both thighs RightThigh.
    /// Bought items are kept here too, so they stay unlocked after a restart.
    /// </summary>
    [System.Serializable]
    public class CosmeticSetUp
    {
        public int SkinColor;
        public int HairStyle;
        public int Butt;
        public int LeftWrist;
        public int LeftAnkle;
        public int LeftShoulder;
        public int RightThigh;
        public List<IDWithPart> unlocked = new List<IDWithPart>();
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        SaveLoadHandler.OnGameLoaded += SaveLoadHandler_OnGameLoaded;
        SaveLoadHandler.LoadGame();

        var request = new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, result => Debug.Log("Logged in as " + result.PlayFabId), error => Debug.LogError(error.ErrorMessage));
    }

    private void OnDestroy()
    {
        SaveLoadHandler.OnGameLoaded -= SaveLoadHandler_OnGameLoaded;
    }

    private void SaveLoadHandler_OnGameLoaded()
    {
        cosmetics = SaveLoadHandler.cosmeticData;
    }

    public void SaveOutfit()
    {
        SaveLoadHandler.cosmeticData = cosmetics;
        SaveLoadHandler.SaveCosmeticData();
    }
}
