/*
 * Serializable scene reference that stores an asset and its name; converting it to string yields
 * the stored name, so it can be passed straight to SceneManager.LoadScene.
 */
using UnityEngine;

namespace Utilities
{
    [System.Serializable]
    public class SceneField
    {
        [SerializeField]
        private Object sceneAsset;
        [SerializeField]
        private string sceneName = string.Empty;

        public string SceneName
        {
            get { return sceneName; }
        }

        public string SceneAsset
        {
            get { return sceneAsset.name; }
        }

        public static implicit operator string(SceneField sceneField)
        {
            return sceneField.SceneName;
        }
    }
}
