using UnityEngine;

/// <summary>
/// The login-streak reward panel, one mark per day.
/// </summary>
public class CoinReward : MonoBehaviour
{
    public GameObject[] dayMarks;

    public void SetProgressiveDay(int day)
    {
        for (int i = 0; i < dayMarks.Length; i++)
        {
            dayMarks[i].SetActive(i < day);
        }
    }
}
