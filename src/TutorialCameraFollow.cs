/*
 * Eases the camera toward the target, closing 5% of the remaining gap each physics step.
 */
using UnityEngine;

public class TutorialCameraFollow : MonoBehaviour
{
    public Transform target;

    private void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, 0.05f);
    }
}
