using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a 3D model around its up axis while the player drags on this object.
/// </summary>
public class ModelRotateComponent : MonoBehaviour, IDragHandler
{
    private GameObject m_model;
    /// <summary>每拖曳一個像素轉動的角度的十分之一</summary>
    private float m_rotateSpeed;

    public void SetRotateModel(GameObject iModel, float iRotateSpeed)
    {
        m_model = iModel;
        m_rotateSpeed = iRotateSpeed;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_model == null) { return; }
        // Dragging right turns the model to its left, as if turning it by hand.
        Vector3 _angles = m_model.transform.localEulerAngles;
        m_model.transform.localEulerAngles = new Vector3(_angles.x, _angles.y - eventData.delta.x * m_rotateSpeed / 10f, _angles.z);
    }
}
