/*
 * Classifies a 3D role model as small, middle or large from the height between its UI and main
 * roots, and returns a camera position and rotation for it. Middle models get the base position
 * and rotation unchanged; the others offset base y, z and y rotation by deltas scaled by the
 * height's distance from 2.0.
 */
using UnityEngine;


//使用流程 1. new helper
//         2. 取模型 ModelPos

public class RoleModelSize
{
    float m_roleHeight;
    Vector3 M_Model_position = new Vector3(1.1f, -0.26f, -0.23f);
    Vector3 M_rotate_Angle = new Vector3(0, 2f, 0);

    float R_Large_delta = 4f;
    float PY_Large_delta = 0.086f;
    float PZ_Large_delta = -1.6f;

    float R_Small_delta = -4.33f;
    float PY_Small_delta = 0.123f;
    float PZ_Small_delta = 0.107f;

    float m_cache_diff = -1;


    public RoleModelSize(GameObject iRole3DModel)
    {
        ActorRoots _actorRoots = iRole3DModel.GetComponent<ActorRoots>();
        m_roleHeight = _actorRoots.UI_Root.localPosition.y - _actorRoots.Main_Root.localPosition.y;
    }

    public bool IsSamllSize()
    {
        return HeightDiff < 1.95f;
    }

    public bool IsMiddleSize()
    {
        return HeightDiff >= 1.95f && HeightDiff < 2.15f;
    }

    public bool IsLargeSize()
    {
        return HeightDiff >= 2.15f;
    }

    float HeightDiff { get { return this.m_roleHeight; } }

    /// <summary>
    /// For height 1.7 (small), the coefficient is 0.3: rotation y = 2 + 0.3 × -4.33 = 0.701, and
    /// position = (0, -0.26 + 0.0369, -0.23 + 0.0321) = (0, -0.2231, -0.1979).
    /// </summary>
    public Vector3 GetModelPos_OutRotate(out Vector3 iOut_Rotation)
    {
        if (IsSamllSize())
        {
            iOut_Rotation = ToModifyRotate(R_Small_delta);
            return ToModifyPos(PY_Small_delta, PZ_Small_delta);
        }
        else if (IsMiddleSize())
        {
            iOut_Rotation = M_rotate_Angle;
            return M_Model_position;
        }
        else
        {
            iOut_Rotation = ToModifyRotate(R_Large_delta);
            return ToModifyPos(PY_Large_delta, PZ_Large_delta);
        }
    }


    float CoeffDiff
    {
        get
        {
            // -1 marks "not computed"; the absolute value is never negative, so every later read
            // reuses the cached value.
            if (m_cache_diff < 0)
            {
                m_cache_diff = IsMiddleSize() ? 1.0f : Mathf.Abs(HeightDiff - 2.0f);
            }
            return m_cache_diff;
        }
    }


    Vector3 ToModifyPos(float iModifyPos_Y, float iModifyPos_Z)
    {
        return new Vector3(0, (M_Model_position.y + CoeffDiff * iModifyPos_Y), (M_Model_position.z + CoeffDiff * iModifyPos_Z));
    }

    Vector3 ToModifyRotate(float iModifyAngle_Y)
    {
        return new Vector3(0, M_rotate_Angle.y + CoeffDiff * iModifyAngle_Y, 0);
    }

}
