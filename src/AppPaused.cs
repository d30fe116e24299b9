/*
 * Shows a pause screen and stops time when the app loses focus or is paused during play, and keeps
 * audio paused while the app is in the background.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class AppPaused : MonoBehaviour
{
    private bool isPaused;
    public bool listenPause = true;
    private float originalTimeScale = 1.7f;
    public GameObject pauseScreen;
    public GameObject[] UI_toIgnore;

    private void Awake() {
        // Captures the time scale in use at Awake, replacing the 1.7 default, so OnUnPause
        // restores it.
        originalTimeScale = Time.timeScale;
    }

    private void Update() {
        // Re-evaluated every frame: the screen can only open while the game state is Playing and
        // no listed UI object is active.
        if(GameController.instance != null && GameController.instance.gameState == GameController.GameState.Playing && allUIClosed())
        {
            listenPause = true;
        }else{
            listenPause = false;
        }
    }

    private bool allUIClosed()
    {
        if(UI_toIgnore != null)
        {
            for(int i = 0; i < UI_toIgnore.Length ; i++)
            {
                if(UI_toIgnore[i] != null && UI_toIgnore[i].activeInHierarchy)
                return false;
            }
        }
        return true;
    }

    private void OnApplicationFocus(bool hasFocus) {
        if(!hasFocus)
        {
            if(listenPause) OnPause();
            AudioListener.pause = true;
        }else if(!isPaused && SaveLoadHandler.coreData != null){
            AudioListener.pause = SaveLoadHandler.coreData.soundMute;
        }
    }
    
    private void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus)
        {
            if(listenPause) OnPause();
            AudioListener.pause = true;
        }else if(!isPaused && SaveLoadHandler.coreData != null){
            AudioListener.pause = SaveLoadHandler.coreData.soundMute;
        }
    }

    [Button(ButtonSizes.Small)]
    public void OnPause()
    {
        // Repeated calls while already paused do nothing.
        if(!isPaused)
        {
            pauseScreen.SetActive(true);
            Time.timeScale = 0;
            isPaused = true;
        }
    }

    public void OnUnPause()
    {
        pauseScreen.SetActive(false);  
        Time.timeScale = originalTimeScale;
        isPaused = false; 
        AudioListener.pause = SaveLoadHandler.coreData.soundMute;
    }
}
