/*
 * On Start, additively loads the scene named by startGrid through its string conversion.
 */
using UnityEngine;
using Utilities;

public class FreeClimbModeControl : MonoBehaviour 
{
    public SceneField startGrid;

	void Start () 
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(startGrid, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}
}
