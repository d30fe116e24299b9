using UnityEngine;

public class TimeChallengeMode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Tells the shared controller that this scene runs as a time challenge.
        GeneralGameController.instance.gameMode = GeneralGameController.GameMode.timeChallenge;
    }
}
