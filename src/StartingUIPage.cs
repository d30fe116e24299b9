/*
 * Every frame, shows the pose alert while any pose has a notification, and shows the shop alert
 * while the first timed event is incomplete.
 */
using UnityEngine;
using Noodle;

public class StartingUIPage : MonoBehaviour
{
    public PoseTileManager poseTileManager;
    public GameObject poseDexAlert;
    public GameObject shopAlert;

    public TimedEventsManager timedEventsManager
    {
        get
        {
            return TimedEventsManager.instance;
        }
    }

    private void Update()
    {
        try
        {
            poseDexAlert.SetActive(false);
            for (int i = 0; i < GeneralGameController.instance.poses.Length; i++)
            {
                if (GeneralGameController.instance.poses[i].hasNotification)
                {
                    poseDexAlert.SetActive(true);
                    break;
                }
            }
        }
        catch { }

        // The empty catches swallow errors such as a missing manager or an empty event list, so
        // one failing check does not stop the other.
        try
        {
            if (timedEventsManager.timedEvents.allEvents[0].completed)
            {
                shopAlert.SetActive(false);
            }
            else
            {
                shopAlert.SetActive(true);
            }
        }
        catch { }
    }

}
