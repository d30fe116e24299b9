/*
 * Holds an inspector-filled list of described sound clips behind a static instance; each new
 * instance destroys the previous instance's GameObject and takes its place.
 */
using UnityEngine;

public class SFX_DB : MonoBehaviour
{
    public static SFX_DB instance;
    public SFX_other[] sfx_oth;

    [System.Serializable]
    public class SFX_other
    {
        public string Descripion;

        public AudioClip SoundClip;
    }
    
    private void Awake()
    {

        if (instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;
    }
}
