using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Rendering;

/// <summary>
/// Runs its event once, the first time the Player enters the trigger.
/// </summary>
public class GenericTrigger : MonoBehaviour
{
    public UnityEvent OnTrigger;

    void OnTriggerEnter2D(Collider2D col2D)
    {
        // Is the object that enters the collision tagged 'Player'?
        // Trigger messages still reach a disabled component, so enabled is checked as well.
        if (enabled && col2D.tag == "Player")
        {
            OnTrigger.Invoke();
            // Disabling the component stops the event from firing again.
            this.enabled = false;
        }
    }
}
