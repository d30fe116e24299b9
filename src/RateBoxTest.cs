/*
 * Button handlers passing to the RateBox singleton: one normal show, one forced show.
 */
using UnityEngine;

public class RateBoxTest : MonoBehaviour {

    public void OnButtonShow()
    {
        PaperPlaneTools.RateBox.Instance.Show();
    }

    public void OnButtonForceShow()
    {
        PaperPlaneTools.RateBox.Instance.ForceShow();
    }
}
