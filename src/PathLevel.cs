/*
 * Parses one or more 2D paths from strings and samples smooth positions along them. Init must run
 * first, and it also sums each path's straight-segment length. GetPoint evaluates a Catmull-Rom
 * spline over the chosen path.
 */
using EngineDefine;
using UnityEngine;
using System.Collections.Generic;

public class PathLevel : MonoBehaviour
{
    public PATH_TYPE PathType;

    public float[] DistanceLength;

    private Vector2[][] points2D;

    public List<string> PointsDataList;

    public int points2DCount;

    public void Init()
    {
        points2D = new Vector2[PointsDataList.Count][];
        DistanceLength = new float[PointsDataList.Count];
        points2DCount = points2D.Length;
        for (int dd = 0; dd < PointsDataList.Count; dd++)
        {
            points2D[dd] = DataManager.Vector2ArrayFromString(PointsDataList[dd]);
            DistanceLength[dd] = 0;
            for (int i = 1; i < points2D[dd].Length; i++)
            {
                DistanceLength[dd] += Vector2.Distance(points2D[dd][i - 1], points2D[dd][i]);
            }
        }
    }

    public Vector2 GetPoint(float t, int indexArray)
    {
        // Each section needs four control points, so n points give n - 3 sections and n must be at
        // least 4.
        int numSections = points2D[indexArray].Length - 3;
        int currPt = (int)System.Math.Floor(t * numSections);
        // Clamps t = 1 into the last section: 6 points give 3 sections, and t = 1 gives currPt 2
        // and u = 1.
        if (currPt > numSections - 1) currPt = numSections - 1;

        float u = t * numSections - currPt;

        Vector2 a = points2D[indexArray][currPt];
        Vector2 b = points2D[indexArray][currPt + 1];
        Vector2 c = points2D[indexArray][currPt + 2];
        Vector2 d = points2D[indexArray][currPt + 3];

        return .5f * (
                        (-a + 3f * b - 3f * c + d) * (u * u * u) +
                        (2f * a - 5f * b + 4f * c - d) * (u * u) +
                        (-a + c) * u +
                        2f * b
                    );
    }
}
