using UnityEngine;

using RPSUtility;
using UnityEngine.UI;

/// <summary>
/// SubUI專屬的類別，SubUI只要繼承一次相關此類別，且於該c#檔名插入SubUI.cs 字串
/// SubUI不會受UIViewStack.cs影響
/// 前置"不受影響"備忘：
/// 1.單層UIView，開啟「第二個單層UIVing」時，第一個單層UIView不會被毀滅
/// 
/// 2.單層UIView，會有UIViewStack.cs來控制，有該層UIView會存在的Gameobject作清除
/// </summary>
public abstract class SubUIBase : UIViewBase
{

    /// <summary>
    /// 此子UI掛在哪個MainUI底下，
    /// 
    /// PS:
    /// 目前_createScrollRectFix未實作，
    /// 目前會依照所有主UI的長寬處理，不區別特別的UI長寬設定(記得去Canvas看有沒有Script要調整其他的長寬)
    /// </summary>
    protected MainUIBase m_underWhichMainUI;

    /// <summary>
    /// Stores the main UI that created this sub UI; MainUIBase.CreateSubUI sets it right after
    /// adding the component.
    /// </summary>
    public void SetUnderWhichMainUI(MainUIBase iParentMainUI)
    {
        m_underWhichMainUI = iParentMainUI;
    }


}
