using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using RPSUtility;

/// <summary>
/// MainUI是特指整個"場景切換"時的場景，TopUI用的MainUIBase.cs 並不是實作此類別 
/// 「全畫面 MainUI」  實作：
/// *門市 
/// *活動頁面 
/// *商城 
/// *喜好設定 
/// *文章內文...等等....(有時候也包含Info)
/// 
/// 
/// PS：
/// 1.所有MainUI將會存放於Canvas2DRoot 
/// 2.當"有堆疊機制的UI"開啟時，所有MainUI將不會受畫面堆疊影響UI GameObject，除非該時間點，其他"有堆疊機制的UI" ，開啟第二個「全畫面MainUI」等。
/// （有堆疊機制的UI，開啟另一個有堆疊機制的UI，後開啟的UI之後，如果該後開啟的UI，使用了RetainedUI的UI機制，正在做堆疊管理，），原先前者才會被完方關閉）
/// 3.開啟後，製作並捕捉「其他子UI」，「其他子UI」也會存放於Canvas2DRoot 
/// （備忘：未來可能因除錯方便，調整捕捉「其他子UI」的方式）
/// 4.Canvas中內容物若為ScrollView時，請閱讀UIScrollRectForFix.cs腳本內容，及RPS底Const_MaxScrollViewWidth...規定，從Unity Hierarchy中「設計版面時」就需調整
/// For example,  請看：F00501_MainScene.cs   
/// 5.記得在RPS_ProjectSettings.cs裡的
/// <PrefabNameArray> 加入新建立的Prefab名稱
/// </summary>
public abstract class MainUIBase : AdhUIViewBase
{

    /// <summary>
    /// 建立子層UI
    /// PS:
    /// 目前_createScrollRectFix未實作，
    /// 目前會依照所有主UI的長寬處理，不區別特別的UI長寬設定(記得去Canvas看有沒有Script要調整其他的長寬)
    /// </summary>
    protected void CreateSubUI<T>(string iAssetID, Action<T> iCompleteCallback)
        where T : SubUIBase
    {
        //建立SubUI實體
        Singleton<UIPrefabCreatorModule>.Ins.CreateSubUI(iAssetID, _iGO =>
        {
            // The parent main UI is set right after AddComponent, so it is still unset while the
            // sub UI's Awake runs.
            T _T2 = _iGO.AddComponent<T>();

            _T2.SetUnderWhichMainUI(this);

            iCompleteCallback(_T2);

        });
    }

    /// <summary>
    /// 建立一個純粹的Prefab
    /// 不會依照 iOrgGameObject 是否為空，做GameObject更新
    /// 可以指定 iParentOfNewGameObject 為 iCompleteCallback 事件發生刑所指定的 Prefab
    /// </summary>
    protected void CreateSimplePrefab_withCustomObj<T>(string iAssetID, T iCustomObj, Action<GameObject, T> iCompleteCallback)
    {
        // Passing true for the all-null case keeps the created object alive when no original
        // object or parent is given.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iAssetID, iCustomObj, iCompleteCallback, null, null, true);
    }

    /// <summary>
    /// 建立
    /// 依照 iOrgGameObject 是否為空，做GameObject更新
    /// 可以指定 iParentOfNewGameObject 為 iCompleteCallback 事件發生刑所指定的 Prefab
    /// </summary>
    protected void CreateSimplePrefab_withCustomObj<T>(string iAssetID, T iCustomObj, Action<GameObject, T> iCompleteCallback, GameObject iOrgGameObject, GameObject iParentObject)
    {
        // With neither an original object nor a parent, the created object is destroyed, because
        // the all-null case defaults to false here.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iAssetID, iCustomObj, iCompleteCallback, iOrgGameObject, iParentObject);
    }
}
