/*
 * Counts elapsed time while started and shows it as whole seconds in whichever text fields are
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TimerScript : MonoBehaviour
{  
    public Text timerText;
    public TextMeshProUGUI timerTxtTMP;
    float timer;
    private bool startTimer;

    public void StartTimer(bool _start){
        startTimer = _start;
    }
    void Update()
    {
        if(startTimer){
            timer += Time.deltaTime;

            // The cast truncates, so 2.9 seconds shows as "2s"; stopping the timer keeps the
            // count.
            int sec = (int)timer;
            if(timerText != null) timerText.text = sec + "s";
            if(timerTxtTMP != null) timerTxtTMP.text = sec + "s";
        }
    }
}
