/*
 * Static access to the poolers that DotsGrid indexes by poolerID; on Awake, a newer instance
 * destroys the older one's GameObject.
 */
using UnityEngine;

public class PoolingManager : MonoBehaviour 
{
    public static PoolingManager instance;
    public NewObjectPoolerScript[] Poolers;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
}
