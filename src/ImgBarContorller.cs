using UnityEngine;

/// <summary>
/// A bar shown by the width of its image: the width set in the layout is the full bar, and
/// SetWidthBy shrinks it to the given rate.
/// </summary>
public class ImgBarContorller : MonoBehaviour
{
    private RectTransform m_rect;
    private float m_fullWidth = -1;

    void Awake()
    {
        m_rect = GetComponent<RectTransform>();
        if (m_rect != null) { m_fullWidth = m_rect.sizeDelta.x; }
    }

    /// <summary>0 到 1，超出範圍的值會被限制</summary>
    public void SetWidthBy(float iRate)
    {
        if (m_rect == null) { return; }
        m_rect.sizeDelta = new Vector2(m_fullWidth * Mathf.Clamp01(iRate), m_rect.sizeDelta.y);
    }
}
