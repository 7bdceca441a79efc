/*
 * Static geometry helpers for battle positioning. They cover a line-circle test and a point on a
 * circle, both in the horizontal XZ plane, the angle between two vectors, and a 2D rotation about
 * a pivot.
 */
using System;
using UnityEngine;

public class MathFormula
{
    //判斷 圓形 XZ 有沒有跟直線 XZ做交接
    public static int FindLineCircleIntersections(Vector3 cPoint, float radius, Vector3 point1, Vector3 point2)
    {
        // Solves A·t² + B·t + C = 0 for P = point1 + t·(point2 − point1). Since t is unbounded,
        // the whole line is tested, not just the segment. Example: centre at the origin, radius 1,
        // points (−2,0,0) and (2,0,0) give A=16, B=−16, C=3 and det=64, so the result is 2.
        float dx, dz, A, B, C, det;

        dx = point2.x - point1.x;
        dz = point2.z - point1.z;
        A = dx * dx + dz * dz;
        B = 2 * (dx * (point1.x - cPoint.x) + dz * (point1.z - cPoint.z));
        C = (point1.x - cPoint.x) * (point1.x - cPoint.x) + (point1.z - cPoint.z) * (point1.z - cPoint.z) - radius * radius;

        det = B * B - 4 * A * C;
        // A near zero means the two points share X and Z, so there is no direction and 0 is
        // returned. One intersection is reported only when det is exactly zero.
        if ((A <= 0.0000001) || (det < 0))
        {
            return 0;
        }
        else if (det == 0)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }    

    //整球兩向量角度（0~180度）
    public static float GetTwoVectorAngle(Vector3 A, Vector3 B)
    {
        // The parameters are struct copies, so normalizing leaves the caller's vectors unchanged.
        // Perpendicular vectors give 90.
        A.Normalize();
        B.Normalize();
        float thisRadian = Mathf.Acos(Vector3.Dot(A, B));
        float thisAngle = thisRadian * 180 / Mathf.PI;
        return thisAngle;
    }

    //giving 2 degree values (in degrees) and give 2 point(Vector2, and rotate this point use refPoint)
    //然後轉回來的座標就會是 beRotatePoint 做 angle 角度的轉換
    public static Vector2 RotatingCoordinate(Vector2 beRotatePoint, Vector2 refPoint, float angle)
    {
        Vector2 result = Vector2.zero;

        // Counter-clockwise rotation of the offset from refPoint. Example: (2,1) about (1,1) by 90
        // gives the offset (1,0), which rotates to (0,1), so the result is (1,2).
        angle = angle * Mathf.PI / 180; 
        beRotatePoint -= refPoint;

        result.x = Mathf.Cos(angle) * beRotatePoint.x - Mathf.Sin(angle) * beRotatePoint.y;
        result.y = Mathf.Sin(angle) * beRotatePoint.x + Mathf.Cos(angle) * beRotatePoint.y;

        result += refPoint;

        return result;
    }

    //給入毎一個單一角度轉換
    public static Vector3 GetPositionByAngle(Vector3 cPoint, float radius, float angle)
    {
        // Angle 0 points along +X, and 90 points along +Z.
        angle = angle * Mathf.PI / 180.0f;
        Vector3 v = Vector3.zero;

        v.x = radius * Mathf.Cos(angle);
        // The result's y comes from cPoint when it is added below.
        v.y = 0f;
        v.z = radius * Mathf.Sin(angle);

        v += cPoint;

        return v;
    }
}
