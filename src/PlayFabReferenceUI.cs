/*
 * Holds scene UI references for the account, reward and leaderboard panels, reached through a
 * static instance that Awake sets to the most recently awoken copy.
 */
using UnityEngine;
using System.Collections.Generic;		// Required for using Lists.
using UnityEngine.UI;

public class PlayFabReferenceUI : MonoBehaviour
{
    public static PlayFabReferenceUI instance;

	[Header("Account")]
	public UnityEngine.UI.Button accountSettingsButton;

	public UnityEngine.UI.InputField usernameInput;
	public UnityEngine.UI.Text usernameInputPlaceholder;
    [Header("Login Streak Reward Panel")]

	[Header("Daily Reward Panel")]
	public CoinReward loginStreakReward;
	
	[Header("Leaderboard")]
	public GameObject leaderboardEntries;
    
    void Awake()
    {
        instance = this;
    }
}
