/*
 * Each LateUpdate copies the main camera's position and orthographic size onto this camera,
 * keeping both views aligned.
 */
using UnityEngine;

public class FollowCamSetting : MonoBehaviour
{
    private Camera me;
    private Camera main;

    void Start()
    {
        me = transform.GetComponent<Camera>();
        main = Camera.main;
    }
    private void LateUpdate()
    {
        transform.position = main.transform.position;
        me.orthographicSize = main.orthographicSize;
    }

}
