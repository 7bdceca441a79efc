/*
 * Classifies the screen by its long-to-short side ratio, so orientation doesn't matter. For
 * example, 2436x1125 gives 2.17 (tall phone), 2048x1536 gives 1.33 (tablet), and 1920x1080 gives
 * 1.78, which is neither.
 */
using UnityEngine;

/// <summary>
/// 依螢幕長寬比判斷裝置畫面：全面屏(iPhoneX 類，長寬比 2:1 以上)與平板(4:3 以下)
/// </summary>
public class ScreenPushInsideDetect
{
    private const float const_iPhoneX_AspectRatio = 2.0f;
    private const float const_iPad_AspectRatio = 4.0f / 3.0f;

    private static float GetAspectRatio()
    {
        float _long = Mathf.Max(Screen.width, Screen.height);
        float _short = Mathf.Min(Screen.width, Screen.height);
        // A zero side returns 0, which both checks reject.
        return _short > 0 ? _long / _short : 0f;
    }

    public static bool Is_iPhoneX_ModeDetect()
    {
        return GetAspectRatio() >= const_iPhoneX_AspectRatio;
    }

    public static bool Is_iPad_ModeDetect()
    {
        float _ratio = GetAspectRatio();
        return _ratio > 0f && _ratio <= const_iPad_AspectRatio + 0.01f;
    }
}
