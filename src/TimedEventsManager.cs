using System;
using System.Collections.Generic;
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Keeps timed events in a JSON file under persistentDataPath, checks them on a timer, and
/// broadcasts when one passes its end time.
/// </summary>
public class TimedEventsManager : MonoBehaviour
{

    public static TimedEventsManager instance;

    //Callbacks
    public delegate void WithTimedEvent(TimedEvent t);
    /// <summary>
    /// Static event, so listeners must unsubscribe themselves.
    /// </summary>
    public static event WithTimedEvent OnTimedEventComplete;

    /// <summary>
    /// The interval is read once in Awake; changing it later has no effect.
    /// </summary>
    [Title("Configuration", null, TitleAlignments.Left, true, true)]
    [InfoBox("Time between each completion check of events, in * Seconds *")]
    //Time between each completion check of events, in *SECONDS*
    public float eventCheckInterval = 2f;

    //Overall time event tracker
    [Space]
    [InfoBox("All timed events active within the game")]
    public TimedEventsSave timedEvents = new TimedEventsSave();


    //Save location
    [ReadOnly]
    public string fileName = "TimeEvents";

    public void Awake()
    {
        // First we check if there are any other instances conflicting
        if (instance != null)
        {
            // If that is the case, we destroy other instances
            Destroy(gameObject);
        }
        else
        {
            // Here we save our singleton instance
            instance = this;

            // Furthermore we make sure that we don't destroy between scenes
            DontDestroyOnLoad(this);
        }


        //Load the saved list of events
        LoadTimedEvents();


        //Check refresh every x seconds
        InvokeRepeating("CheckTimedRefresh", 0, eventCheckInterval);

    }

    /// <summary>
    /// Besides first creation, this is the only save, so completion changes made during play are
    /// written here.
    /// </summary>
    public void OnApplicationQuit()
    {
        //When we quit, event save. Save the time
        SaveTimedEvents();
    }

    //To load Timed events
    private void LoadTimedEvents()
    {
        //Get location to path
        string path = Path.Combine(Application.persistentDataPath, fileName);

        //check if the file exists at the path
        if (File.Exists(path))
        {
            //get json string from file target
            string json = File.ReadAllText(path);

            //apply this json to our object in game
            timedEvents = JsonUtility.FromJson<TimedEventsSave>(json);
        }
        else
        {
            //if that file does not exist for the target, create a new one (aka. default values or )
            ResetTimedEvents();
            // Saved at once so the next launch reads these start times instead of resetting them
            // again.
            SaveTimedEvents();
        }
    }

    [Button(ButtonSizes.Small)]
    private void SaveTimedEvents()
    {
        //convert to a local json string
        string jsonStr = JsonUtility.ToJson(timedEvents);


        //convert to a local path location
        string path = Path.Combine(Application.persistentDataPath, fileName);

        //write the string to the above path
        File.WriteAllText(path, jsonStr);
    }

    //Check event timings
    public void CheckTimedRefresh()
    {
        //Loop through events, check if current time if greater to timer
        for (int i = 0; i < timedEvents.allEvents.Count; i++)
        {
            //When was the event started (aka. timer count down reset at this time)?
            DateTime startTime = UnixTimeStampToDateTime(timedEvents.allEvents[i].eventStartUnix);

            //What is the end date and time? (count down goal)
            startTime = startTime.AddDays(timedEvents.allEvents[i].days);
            // End time is start plus days, hours and minutes. For example, 1 day 2 hours 30
            // minutes ends 95,400 s after the start.
            startTime = startTime.AddHours(timedEvents.allEvents[i].hours);
            startTime = startTime.AddMinutes(timedEvents.allEvents[i].minutes);

            DateTime endTime = startTime;

            //Get the current DateTime (aka. current time?)
            DateTime currentTime = DateTime.UtcNow;

            //If the gone through timer for the event has elasped (gone past the time)
            if (currentTime > endTime)
            {
                //If the event was not completed, and register there are people who listen to it, invoke!
                if (!timedEvents.allEvents[i].completed)
                {
                    // A non-repeating event that stays incomplete is broadcast on every check. A
                    // repeating event is reset below, so it is broadcast once per cycle.
                    if (OnTimedEventComplete != null)
                    {
                        //Are people listening to it? Then broadcast!
                        OnTimedEventComplete(timedEvents.allEvents[i]);
                    }
                }


                //Only if the event is repeating - reset timer to current time!
                if (timedEvents.allEvents[i].repeating)
                {
                    //set the new start time
                    timedEvents.allEvents[i].eventStartUnix = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

                    //we know it's repeating - reset it's completion status
                    timedEvents.allEvents[i].completed = false;
                }
            }
        }
    }

    // function to convert a UNIX time stamp to a C# DateTime
    private DateTime UnixTimeStampToDateTime(int unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(unixTimeStamp);
        return dateTime;
    }

    /// <summary>
    /// Editor button: restarts every event's countdown from now without touching the completion
    /// flags.
    /// </summary>
    [Button(ButtonSizes.Small)]
    private void ResetTimedEvents()
    {
        for (int i = 0; i < timedEvents.allEvents.Count; i++)
        {
            //set the new start time
            timedEvents.allEvents[i].eventStartUnix = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        }
    }

}


/// <summary>
/// Wrapper object, because JsonUtility cannot serialise a bare list at the top level.
/// </summary>
[Serializable]
public class TimedEventsSave
{
    /// <summary>
    /// Order matters: the shop reads index 0 as the free-coin event.
    /// </summary>
    public List<TimedEvent> allEvents = new List<TimedEvent>();
}

[Serializable]
public class TimedEvent
{
    [FoldoutGroup("$eventTitle")]
    public int days;
    [FoldoutGroup("$eventTitle")]
    public int hours;
    [FoldoutGroup("$eventTitle")]
    public int minutes;


    [FoldoutGroup("$eventTitle")]
    public bool completed = false;

    [FoldoutGroup("$eventTitle")]
    [InfoBox("Amount of time until refresh event is called")]
    public string eventTitle = "Event Title";

    [FoldoutGroup("$eventTitle")]
    public bool repeating = true;

    /// <summary>
    /// Defaults to the moment of creation; values loaded from the save file replace it.
    /// </summary>
    [FoldoutGroup("$eventTitle")]
    [HideInInspector]
    public int eventStartUnix = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
}
