/*
 * Routes the Escape key, which is the Android back button, to whichever tracked panel was enabled
 * most recently. Each instance keeps its own list of enabled trackers, fed by two static events,
 * and only the instance at the end of its own list responds.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AndriodBackTracker : MonoBehaviour
{
   public Button targetButton;
   [HideInInspector]public bool isOn = false;

    public delegate void Tracker(AndriodBackTracker tracker);
    public static event Tracker OnBackTrackerIsOn;//add to list
    public static event Tracker OnBackTrackerIsOff;//remove from list

    [ReadOnly]public List<AndriodBackTracker> backTrackers = new List<AndriodBackTracker>();
    public UnityEvent backEvent;
    public bool trackOnEnabled = true;
    public bool untrackOnDisable = true;
    private void OnEnable()
    {
        // Because the list is cleared and the handlers subscribed before EnableThis runs, this
        // instance's list starts with itself, followed by any trackers enabled later.
        backTrackers.Clear();
        OnBackTrackerIsOn += AndriodBackTracker_OnBackTrackerIsOn;
        OnBackTrackerIsOff += AndriodBackTracker_OnBackTrackerIsOff;

        if(trackOnEnabled) EnableThis();
    }

    private void OnDisable() {
        // Unsubscribing first keeps this instance's own removal from touching its list.
        OnBackTrackerIsOn -= AndriodBackTracker_OnBackTrackerIsOn;
        OnBackTrackerIsOff -= AndriodBackTracker_OnBackTrackerIsOff;

        if(untrackOnDisable) DisableThis();
    }
    
    void AndriodBackTracker_OnBackTrackerIsOn(AndriodBackTracker tracker)
    {
        backTrackers.Add(tracker);
    }
    
    void AndriodBackTracker_OnBackTrackerIsOff(AndriodBackTracker tracker)
    {
        backTrackers.Remove(tracker);
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && isOn)
        {
            // Only the last entry acts. With panels A and then B enabled, A's list ends with B, so
            // Escape closes B first.
            if(backTrackers[backTrackers.Count - 1] ==  this)
            {
                BackFunction();
            }
        }     
    }
    void EnableThis()
    {
        if(!isOn)
        {
            isOn = true;
            if(OnBackTrackerIsOn != null)OnBackTrackerIsOn.Invoke(this);
        }
    }
    void DisableThis()
    {
        if(isOn)
        {
            if(OnBackTrackerIsOff != null)OnBackTrackerIsOff.Invoke(this);
            isOn = false;
        }
    }

    void BackFunction()
    {
        // Clearing isOn and broadcasting the removal here means a later OnDisable will not
        // broadcast it a second time.
        isOn = false;
        if(targetButton != null) targetButton.onClick.Invoke();
        backEvent.Invoke();
        if(OnBackTrackerIsOff != null)OnBackTrackerIsOff.Invoke(this);
        
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
