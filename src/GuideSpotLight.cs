/*
 * Sets both width and height to the diameter; without a RectTransform the call does nothing.
 */
using UnityEngine;

/// <summary>
/// 教學的聚光圈：圈住要點擊的位置，大小為直徑
/// </summary>
public class GuideSpotLight : MonoBehaviour
{
    public void SetDiameter(int iDiameter)
    {
        RectTransform _rect = GetComponent<RectTransform>();
        if (_rect != null)
        {
            _rect.sizeDelta = new Vector2(iDiameter, iDiameter);
        }
    }
}
