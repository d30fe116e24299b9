using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public int MainScene;

    public int CosmeticSceneID;

    public bool preloadMainSceneOnAwake = true; //OPTIONAL: preload the Main Scene (in the background) to skip loading times.

    /// <summary>
    /// Static, so it outlives this component and holds one pending load at a time.
    /// </summary>
    private static AsyncOperation asyncLoad = null; //OPTIONAL: asynchronously load the Main Scene

    // Start is called before the first frame update
    void Start()
    {
        if (preloadMainSceneOnAwake)
        {
            asyncLoad = SceneManager.LoadSceneAsync(MainScene);
            // The scene loads in the background, but activation is held back until LoadMainMenu
            // releases it.
            asyncLoad.allowSceneActivation = false;
        }
    }

    public void LoadMainMenu()
    {
        if(GeneralGameController.instance!=null)
        {
            GeneralGameController.instance.gameMode = GeneralGameController.GameMode.freeClimb;
            GeneralGameController.instance.currentScene = GeneralGameController.Scene.freeClimb;
        }

        if (preloadMainSceneOnAwake)
        {
            // Relies on Start having run. The main scene appears once its background load
            // finishes.
            asyncLoad.allowSceneActivation = true;
        }
        else
        {
            SceneManager.LoadScene(MainScene);
        }
    }

    public void LoadCosmeticScene()
    {
        if (GeneralGameController.instance != null)
        {
            GeneralGameController.instance.currentScene = GeneralGameController.Scene.cosmetic;
        }
        // Single mode unloads all currently loaded scenes.
        SceneManager.LoadScene(CosmeticSceneID,LoadSceneMode.Single);
    }
}
