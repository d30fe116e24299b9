// Replacement for AlanZucconi.CatmullRomSpline (a spline helper), written from its caller: a
// Catmull-Rom curve through the points' positions, the end points repeated at the ends.
using System.Collections.Generic;
using UnityEngine;

namespace AlanZucconi
{
    public static class CatmullRomSpline
    {
        /// <summary>t counts segments from 0: t = i is points[i], t = i + 0.5 is halfway to points[i + 1].</summary>
        public static Vector3 GetPosition(List<Transform> points, float t)
        {
            int last = points.Count - 1;
            int i = (int)Mathf.Clamp((int)t, 0, last);
            float u = t - i;
            Vector3 p0 = points[System.Math.Max(i - 1, 0)].position;
            Vector3 p1 = points[i].position;
            Vector3 p2 = points[System.Math.Min(i + 1, last)].position;
            Vector3 p3 = points[System.Math.Min(i + 2, last)].position;
            return ((p1 * 2) + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
        }
    }
}
