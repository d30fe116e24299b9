/*
 * Applies and saves the player's sound mute and graphics quality, and also handles the username, a
 * progress reset and the no-ads flag, all through SaveLoadHandler. Saved settings are applied once
 * core data exists: from Start if it is already loaded, otherwise when OnGameLoaded fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountSettings : MonoBehaviour
{
    public GameObject blurShadowFilter;
    public Toggle[] QualityToggles;
    public Toggle soundToggle;
    public InputField inputField;
    public GameObject reloadSceneFade;
    public bool debugMode = true;

    /// <summary>
    /// Paired with the unsubscribe in OnDestroy, so a later load does not call into a destroyed
    /// settings screen.
    /// </summary>
    private void Awake() {
        SaveLoadHandler.OnGameLoaded += SaveLoadHandler_OnGameLoaded;
    }

    private void OnDestroy() {
        SaveLoadHandler.OnGameLoaded -= SaveLoadHandler_OnGameLoaded;
    }

    private void SaveLoadHandler_OnGameLoaded()
    {
        Init();
    }

    private void Init()
    {
        // When a toggle is present, only its state is set from the save; without one, the saved
        // mute is applied to the audio directly.
        if(soundToggle != null)
        {
            soundToggle.isOn = SaveLoadHandler.coreData.soundMute;
        }else{
            MuteSound(SaveLoadHandler.coreData.soundMute);
        }
        // Passing false skips the already-at-this-level check, so every Init applies the saved
        // level and saves it again.
        SetQuality(SaveLoadHandler.coreData.quality, false);
    }

    void Start()
    {
        if(SaveLoadHandler.coreData != null) Init();
    }

    private void SetQuality(int quality, bool check)
    {
        // The buttons pass true for check, so pressing the level already in use does nothing.
        if(QualitySettings.GetQualityLevel() != quality || !check){
            SaveLoadHandler.coreData.quality = quality;
            SaveLoadHandler.SaveCoreData();

            QualitySettings.SetQualityLevel(quality);
            if(blurShadowFilter != null)
            {
                // Level 2 and above turn the blur shadow filter on; levels 0 and 1 turn it off.
                if(quality < 2) blurShadowFilter.SetActive(false);
                else blurShadowFilter.SetActive(true);
            }
            if(QualityToggles.Length > quality && QualityToggles[quality] != null) QualityToggles[quality].isOn = true;
        }  
    }

    public void SetQualityLow()
    {
        SetQuality(0, true);
    }
    
    public void SetQualityMid()
    {
        SetQuality(1, true);
    }

    public void SetQualityHigh()
    {
        SetQuality(2, true);
    }

    public void MuteSound(bool mute)
    {
        if(mute)
        {
            SaveLoadHandler.coreData.soundMute = true;
            SaveLoadHandler.SaveCoreData();

            AudioListener.pause = true;
        }else{
            SaveLoadHandler.coreData.soundMute = false;
            SaveLoadHandler.SaveCoreData();
            AudioListener.pause = false;
        }
    }

    public void CheckNameOK()
    {
        // An empty field leaves the stored username unchanged.
        if(inputField.text != string.Empty)
        {
            UpdatePlayerUsername();
        }
    }

    public void UpdatePlayerUsername()
    {
        SaveLoadHandler.nameData.username = inputField.text;
        SaveLoadHandler.SaveNameData();
    }

    public void ResetProgress()
    {
        // Clears all saved data, gives the controller a fresh cosmetic set, destroys the
        // controller's object and then shows the fade object.
        SaveLoadHandler.DeleteAllData();
        GeneralGameController.instance.cosmetics = new GeneralGameController.CosmeticSetUp();
        Destroy(GeneralGameController.instance.gameObject);
        reloadSceneFade.SetActive(true);
    }

    public void RestoreSuccess()
    {
        SaveLoadHandler.coreData.noAds = true;
        SaveLoadHandler.SaveCoreData();
    }
}
