/*
 * Each LateUpdate eases the object's local Y and Z position and its local Y rotation toward the
 * values given to SetPosAndRotation, using SmoothDamp with a 0.1 second smooth time. It does
 * nothing while target is unset.
 */
using UnityEngine;

public class SmoothCameraMove : MonoBehaviour
{
    public Transform target;
    Vector3 m_pos;
    Vector3 m_rotation;

    float y_pos = 0f;
    float z_pos = 0f;

    float y_rotation = 0f;

    public float heightDamping = 0.001f;

    public float rotationDamping = 0.001f;  

    /// <summary>設定位置與旋轉</summary>
    public void SetPosAndRotation(Vector3 i_Pos, Vector3 i_Rota)
    {
        m_pos = i_Pos;
        m_rotation = i_Rota;
    }

    void LateUpdate()
    {
        if (!target)
            return;
        
        float wanted_y_pos = m_pos.y;
        var tempWantValue = 0f;
        var currentYPos = transform.localPosition.y;
        float smooth = 0.1f;
        // The velocity starts at zero every frame and is then reused by the Z and rotation
        // SmoothDamp calls.
        var resultValue = Mathf.SmoothDamp(currentYPos, wanted_y_pos, ref tempWantValue, smooth);
        // Z and rotation are updated while the Y result keeps changing or while Z or the rotation
        // has not yet reached its target.
        if (resultValue != y_pos || z_pos != m_pos.z || y_rotation != m_rotation.y)
        {
            y_pos = resultValue;

            float wanted_z_pos = m_pos.z;


            float wanted_y_rotation = m_rotation.y;


            z_pos = Mathf.SmoothDamp(transform.localPosition.z, wanted_z_pos, ref tempWantValue, smooth);


            y_rotation = Mathf.SmoothDamp(y_rotation, wanted_y_rotation, ref tempWantValue, smooth);

            // X is forced to 0, and the rotation keeps only its Y angle.
            transform.localPosition = new Vector3(0, y_pos, z_pos);

            transform.localRotation = Quaternion.Euler(0, y_rotation, 0);
        }


    }
}
