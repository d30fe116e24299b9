/*
 * Stores the scene of the chosen game mode and fires OnGameModeSelected. LoadScene later opens the
 * stored scene, which is build index 0 if no mode was picked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class StartSceneManager : MonoBehaviour
{
    [HideInInspector]
    public int nextSceneID = 0;
    public int ChallengeModeSceneID;
    public int FreeClimbModeSceneID;

    public UnityEvent OnGameModeSelected;

    public void EnterChallengeMode()
    {
        nextSceneID = ChallengeModeSceneID;

        OnGameModeSelected.Invoke();
    }

    public void EnterFreeClimbMode()
    {
        nextSceneID = FreeClimbModeSceneID;
        OnGameModeSelected.Invoke();
    } 

    public void LoadScene()
    {
        SceneManager.LoadScene(nextSceneID);
    }
}
