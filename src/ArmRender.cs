using System.Collections.Generic;
using AlanZucconi;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

/// <summary>
/// Runs in edit mode so the arm line follows the waypoints while editing.
/// </summary>
[ExecuteInEditMode]
public class ArmRender : MonoBehaviour
{
    private Vector3[] points;
    public LineRenderer line;
    public int pointCount = 10;
    public List<Transform> WP = new List<Transform>();

    [PropertyTooltip("Render Arm Now")]
    [Button(ButtonSizes.Small)]
    public void RenderNow()
    {
        points = new Vector3[pointCount];
        RenderArm();
    }

    // Start is called before the first frame update
    void Start()
    {
        if(GetComponent<LineRenderer>() != null)
        line = GetComponent<LineRenderer>();

        points = new Vector3[pointCount];
    }

    // Update is called once per frame
    void Update()
    {
        if(line != null)
        {
            RenderArm();
        }
    }

    public void RenderArm()    
    {
        // Rebuilds the buffer when it was lost, as after editing during play.
        if(points == null || points.Length == 0)//on edit in play mode
        {
            points = new Vector3[pointCount];
        }

        for (int i = 0; i < points.Length; i++)
        {
            // Spreads the samples across the spline parameter from 0 to just under WP.Count; with
            // 10 points and 4 waypoints, the parameter runs 0, 0.4, up to 3.6.
            points[i] = CatmullRomSpline.GetPosition(WP,(float)i/points.Length*WP.Count);
        }
        

        // Uses pointCount, so after changing it without rebuilding the buffer the count and array
        // length differ.
        line.positionCount = pointCount;
        line.SetPositions(points);
    }
}
