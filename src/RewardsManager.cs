/*
 * Sends PlayFab cloud script calls for the daily reward, the login streak check-in, a simulated
 * day, a tracker reset and the daily share, and handles their replies. Each public call builds an
 * ExecuteCloudScriptRequest naming a server function, then pairs it with a result callback and the
 * shared OnApiCallError handler. Check-in, SimulateDay and ResetTracker all feed
 * OnCheckLoginStreak, which either starts first-login handling or parses a RewardTracker JSON and
 * updates the streak UI. Most calls and all result handlers run only while the client is logged
 * in.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class RewardsManager : MonoBehaviour
{
    /// <summary>
    /// Gates the progress messages; the handlers log script errors whether or not it is set, but
    /// OnApiCallError writes only when it is set.
    /// </summary>
    private bool debugMode = true;

    public void CheckDailyReward()
    {
        // Nothing is sent while logged out, so the caller gets no callback and no error in that
        // case.
        if(PlayFabClientAPI.IsClientLoggedIn())
        {
            if(debugMode)
            {
                Debug.Log("Checking-in with Server...");
            }

            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "CheckDailyReward"
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnCheckDailyReward, OnApiCallError);
        }
    }

    /// <summary>
    /// The reply is handled only if the client is still logged in when it arrives; both outcomes
    /// are only logged here.
    /// </summary>
    private void OnCheckDailyReward(ExecuteCloudScriptResult result)
    {
        if(PlayFabClientAPI.IsClientLoggedIn())
        {
            if(debugMode)
            {
                Debug.Log("Daily reward result: " + result.FunctionResult);
            }

            // A script error is logged and stops handling before the result string is read.
            if(result.Error!=null)
            {
                Debug.LogError($"{result.Error} -- {result.Error.Message}");
                return;
            }

            // The result is compared as text, so only the exact string "True" counts as a grant,
            // and a null result with no script error throws here.
            if(result.FunctionResult.ToString() == "True")
            {
                if(debugMode)
                {
                    Debug.Log("Daily Reward Obtained!");
                }
            }
            else
            {
                if(debugMode)
                {
                    Debug.Log("No Daily reward available, please log in again tomorrow!");
                }
            }
        }
    }

    /// <summary>
    /// Asks the server function "CheckIn" for the streak; its reply goes to OnCheckLoginStreak.
    /// </summary>
    public void CheckLoginStreak()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (debugMode)
            {
                Debug.Log("Checking-in with Server...");
            }

            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "CheckIn"
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
        }
    }

    /// <summary>
    /// Shared by the CheckIn, SimulateDay and ResetCurrentTracker replies, so any change to the
    /// reply format must hold for all three.
    /// </summary>
    private void OnCheckLoginStreak(ExecuteCloudScriptResult result)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            // A missing result with no script error ends the handler silently.
            if (result.FunctionResult == null && result.Error == null)
            {
                return;
            }

            if(result.Error!=null)
            {
                Debug.LogError($"{result.Error} -- {result.Error.Message}");
                return;
            }

            // A reply of "FirstLogin" fires the first-login event and starts the cloud data check,
            // and no tracker is parsed.
            if(result.FunctionResult.ToString() == "FirstLogin")
            {
                if(debugMode)
                {
                    Debug.Log("Player is new locally, check their profile for cloud save...");
                }

                PlayFabEventsManager.instance.OnFirstLoginEvent.Invoke();
                UserDetailsManager.CheckUserHasCloudData();
                return;
            }

            // Any other reply is read as JSON; JsonUtility fills fields by exact name, so the
            // server keys must match LoginStreak, NextEligibleGrant and FormatNextReward.
            RewardTracker tracker = JsonUtility.FromJson<RewardTracker>(result.FunctionResult.ToString());

            if (debugMode)
            {
                Debug.Log("Current Login Streak: " + tracker.LoginStreak);
            }

            if (debugMode)
            {
                Debug.Log("Time Until Next Reward : " + tracker.NextEligibleGrant);
            }

            // TimeSpan.Parse throws a FormatException on text it can't read, which ends the
            // handler before the streak UI is updated; "05:30:00" parses as 5 hours 30 minutes.
            TimeSpan timeParsed = TimeSpan.Parse(tracker.FormatNextReward);

            if (debugMode)
            {
                Debug.Log("Formatted : " + tracker.FormatNextReward);
            }

            // The streak count drives the progressive day display.
            PlayFabReferenceUI.instance.loginStreakReward.SetProgressiveDay(tracker.LoginStreak);

            //Get Logs!
            if (result.Logs.Count > 0)
            {
                foreach (LogStatement log in result.Logs)
                {
                    Debug.Log(log.Message);
                }
            }
            else
            {
                if (debugMode)
                {
                    Debug.Log("CheckIn Successful!");
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other calls, this one sends without checking login first; its reply goes through
    /// OnCheckLoginStreak.
    /// </summary>
    public void SimulateDay()
    {

            if (debugMode)
            {
                Debug.Log("Checking-in with Server...");
            }

            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "SimulateDay"
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
    }

    /// <summary>
    /// Calls "ResetCurrentTracker" and handles the reply the same way as a check-in reply.
    /// </summary>
    public void ResetTracker()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (debugMode)
            {
                Debug.Log("Checking-in with Server...");
            }

            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "ResetCurrentTracker"
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnCheckLoginStreak, OnApiCallError);
        }
    }

    public void DailyShareCheck()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (debugMode)
            {
                Debug.Log("Checking-in with Server...");
            }

            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "DailyShareCheck"
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnDailyShareCheck, OnApiCallError);
        }
    }

    /// <summary>
    /// Only an exact "True" reply raises the daily share event; any other text is treated as
    /// already shared today, and a null result with no error throws on ToString.
    /// </summary>
    public void OnDailyShareCheck(ExecuteCloudScriptResult result)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (debugMode)
            {
                Debug.Log("Daily Share reward result: " + result.FunctionResult);
            }

            if (result.Error != null)
            {
                Debug.LogError($"{result.Error} -- {result.Error.Message}");
                return;
            }

            if (result.FunctionResult.ToString() == "True")
            {
                if (debugMode)
                {
                    Debug.Log("Daily Share Reward Obtained!");
                }

                PlayFabEventsManager.instance.OnDailyShareReward.Invoke();
            }
            else
            {
                if (debugMode)
                {
                    Debug.Log("Already shared today, share again tomorrow for a reward!");
                }
            }
        }
    }
    /// <summary>
    /// Joins the HTTP code, error code, message and each detail entry into one message.
    /// </summary>
    private void OnApiCallError(PlayFabError err)
    {
        var httpCode = $"HTTP:{err.HttpCode}";
        var error = $"ERROR:{err.Error} -- {err.ErrorMessage}";

        var errorDetails = string.Empty;
        if (err.ErrorDetails != null)
        {
            foreach (var detail in err.ErrorDetails)
            {
                errorDetails += $"{detail} \n";
            }
        }

        if(debugMode)
        {
            Debug.LogError($"{httpCode}\n {error}\n {errorDetails}\n");
        }
    }

    /// <summary>
    /// NextEligibleGrant is kept as text and only logged; FormatNextReward must be in a format
    /// TimeSpan.Parse accepts.
    /// </summary>
    [Serializable]
    public class RewardTracker
    {
        public int LoginStreak;
        public string NextEligibleGrant;
        public string FormatNextReward;
    }
}
