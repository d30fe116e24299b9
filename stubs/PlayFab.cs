// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): the game's server and sign-in
// service is not rebuilt. A login with a custom id is accepted, user data is kept in memory, and each
// CloudScript function answers with the reply the host set for it. Callbacks run at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public List<LogStatement> Logs = new List<LogStatement>();
        public ScriptExecutionError Error;
    }

    public class LogStatement
    {
        public string Message;
    }

    public class ScriptExecutionError
    {
        public string Message;
    }

    /// <summary>
    /// Real PlayFab's GetUserDataRequest also takes Keys, to limit which entries come back, and
    /// PlayFabId, to read another player's data. This stub's request takes neither, so GetUserData
    /// always returns every entry of the logged-in player.
    /// </summary>
    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    /// <summary>
    /// Real PlayFab records also carry LastUpdated and Permission; this stub keeps only the value.
    /// </summary>
    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }
}

namespace PlayFab
{
    public enum PlayFabErrorCode { InvalidParams, AccountNotFound, NotAuthenticated, CloudScriptNotFound }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>Host side: the reply of each CloudScript function, by name.</summary>
        public static Dictionary<string, ExecuteCloudScriptResult> CloudScriptReplies = new Dictionary<string, ExecuteCloudScriptResult>();
        static Dictionary<string, Dictionary<string, string>> userData = new Dictionary<string, Dictionary<string, string>>();
        static string playFabId;

        public static bool IsClientLoggedIn()
        {
            return playFabId != null;
        }

        public static void ForgetAllCredentials()
        {
            playFabId = null;
        }

        /// <summary>Needs a custom id; an id never seen before needs CreateAccount.</summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(request.CustomId))
            {
                errorCallback(Fail(400, PlayFabErrorCode.InvalidParams, "CustomId is required"));
                return;
            }
            bool created = !userData.ContainsKey(request.CustomId);
            if (created && request.CreateAccount != true)
            {
                errorCallback(Fail(404, PlayFabErrorCode.AccountNotFound, "User not found"));
                return;
            }
            if (created) userData[request.CustomId] = new Dictionary<string, string>();
            playFabId = request.CustomId;
            resultCallback(new LoginResult { PlayFabId = playFabId });
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            ExecuteCloudScriptResult reply;
            if (!IsClientLoggedIn()) errorCallback(NotLoggedIn());
            else if (!CloudScriptReplies.TryGetValue(request.FunctionName, out reply))
            {
                PlayFabError error = Fail(400, PlayFabErrorCode.CloudScriptNotFound, "No CloudScript function " + request.FunctionName);
                error.ErrorDetails = new Dictionary<string, List<string>> { { "FunctionName", new List<string> { request.FunctionName } } };
                errorCallback(error);
            }
            else resultCallback(reply);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!IsClientLoggedIn())
            {
                errorCallback(NotLoggedIn());
                return;
            }
            var data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> entry in userData[playFabId]) data[entry.Key] = new UserDataRecord { Value = entry.Value };
            resultCallback(new GetUserDataResult { Data = data });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!IsClientLoggedIn())
            {
                errorCallback(NotLoggedIn());
                return;
            }
            foreach (KeyValuePair<string, string> entry in request.Data) userData[playFabId][entry.Key] = entry.Value;
            resultCallback(new UpdateUserDataResult());
        }

        static PlayFabError NotLoggedIn()
        {
            return Fail(401, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
        }

        static PlayFabError Fail(int httpCode, PlayFabErrorCode error, string message)
        {
            return new PlayFabError { HttpCode = httpCode, Error = error, ErrorMessage = message };
        }
    }
}
