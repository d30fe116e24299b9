/*
 * Loads and unloads scenes around the player by distance. Start finds the BodyReferences object
 * and starts a coroutine that, once a second, measures the distance from it to this object. Near
 * enough, each neighbour scene that is not already open is loaded additively and asynchronously;
 * far enough away, the scene named by thisScene is unloaded. OnDestroy stops the coroutine.
 */
using System.Collections;
using UnityEngine;                  

public class LoadNeighbourScenes : MonoBehaviour
{
    private Transform body;

    public UnityEngine.SceneManagement.Scene thisScene;
    public UnityEngine.SceneManagement.Scene[] neighbourScenes;

    private float dist;
    private WaitForSeconds delay = new WaitForSeconds(1f);
    /// <summary>
    /// Between 6 and 15 units nothing is loaded or unloaded, so small moves near one distance do
    /// not toggle scenes back and forth.
    /// </summary>
    private float loadDist = 6f;
    private float unloadDist = 15f;
    
    void Start()
    {
        body = FindObjectOfType<BodyReferences>().transform;
        StartCoroutine(DelayCheck());
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
    IEnumerator DelayCheck()
    {
        yield return delay;
        CheckLoadUnload();

        // Each round starts a new run of itself after the check, repeating until the object is
        // destroyed.
        StartCoroutine(DelayCheck());
    }
    void CheckLoadUnload()
    {
        //CHECKS IF PERSON IS NEAR THEN LOAD OR UNLOAD
        if (body != null)
        {
            dist = (body.position - transform.position).magnitude;

            if (dist <= loadDist)
            {
                //Load Neighbour scenes
                for (int i = 0; i < neighbourScenes.Length; i++)
                {
                    if (!isScene_CurrentlyLoaded(neighbourScenes[i].name))
                    {
                        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(neighbourScenes[i].name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    }
                }
            }
            else if (dist > unloadDist)
            {
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(thisScene.name);
            }
        }
    }
    /// <summary>
    /// Matches by name against every scene the SceneManager currently counts.
    /// </summary>
    bool isScene_CurrentlyLoaded(string sceneName_no_extention)
    {
        //Loop through all scenes and check if it already loaded
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name == sceneName_no_extention)
            {
                return true;
            }
        }
        return false;
    }
}
