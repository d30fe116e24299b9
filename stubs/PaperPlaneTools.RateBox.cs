// Replacement for PaperPlaneTools.RateBox (a rate-this-app prompt), written from its callers: Show()
// asks only while the player has not rated yet, ForceShow() always asks.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        /// <summary>Set once the player has rated; Show then stays silent.</summary>
        public bool rated;
        public int timesShown;

        public void Show()
        {
            if (!rated) ForceShow();
        }

        public void ForceShow()
        {
            timesShown++;
            Debug.Log("Rate this app?");
        }
    }
}
