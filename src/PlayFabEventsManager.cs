/*
 * Holds two Inspector-set events and exposes the last awakened instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayFabEventsManager : MonoBehaviour
{
    public static PlayFabEventsManager instance;

    public UnityEvent OnFirstLoginEvent;
    public UnityEvent OnDailyShareReward;

    private void Awake()
    {
        instance = this;
    }
}
