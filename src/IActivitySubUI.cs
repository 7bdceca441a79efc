using UnityEngine;

/// <summary>
/// 活動頁面(ActivityMain_UIView)裡的子活動介面
/// </summary>
public interface IActivitySubUI
{
    /// <summary>建立介面，iActivityParents 為活動頁面放子介面的位置</summary>
    void CreatUI(GameObject iActivityParents);

    /// <summary>更新顯示</summary>
    void UpdateUI();
}
