/*
 * Adds default bring-in and dismiss transitions on top of UIViewBase, plus abstract hooks that
 * each concrete view fills in for creation, updates, messages, escape and direct close. Both
 * transitions first ask RPSUtility.UI whether the view has the matching animation. If it does,
 * they play the named Animator state on the first child and report completion 0.5 seconds later
 * through a coroutine. If it does not, bring-in completes at once and dismiss one frame later.
 * DesrtoyUIView_MySelf hands the view's GameObject to UIViewStackModule for removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ExcelEnum;

/// <summary>
/// 子層反射透過UIViewClickExObj.cs取得。
/// </summary>
public abstract class AdhUIViewBase : UIViewBase
{
    /// <summary>
    /// 建立UI時所需要執行的方法，會在OnAwake之前呼叫。
    /// 與OnUpdateUI()差別在於：
    /// 此方法會發生在UI被"產生"的時候。
    /// OnUpdateUI()方法則是，在"產生"過後，透過程式在事後"再度"設定數值時使用。
    /// </summary>
    public abstract void OnCreateUISend(params object[] iObject);

    /// <summary>
    /// 要求此UIView進行更新時的方法。
    /// ReFresh
    /// </summary>
    /// <param name="iDestroyUIClassTyps">若需要刪除其他UI，則此參數塞入需要被刪除的Type</param>
    /// <param name="iObject">不需要刪除其他UI時，此參數為UpdateUI的傳入數值</param>
    public abstract void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject);

    /// <summary>
    /// Overridable; the base version runs the default bring-in. The callback is invoked directly,
    /// so it must not be null.
    /// </summary>
    public virtual void OnUIBringIn(Action iBringInEndCallBack)
    {
        PlayDefaultBringIn(() => { iBringInEndCallBack(); });
    }

    private void PlayDefaultBringIn(Action iEndCallBack)
    {
        //如果此UI下面沒有'任何'Animator component
        if (!RPSUtility.UI.IsHaveUiAnim_Bringin(this.gameObject))
        {
            iEndCallBack();
        }
        else
        {
            // The Animator and its state name are both read from the first child, so the prefab
            // must keep its animated root at child index 0.
            GameObject _searchResult = this.gameObject.transform.GetChild(0).gameObject; //(從這裡開始建置程式)取得UI下第一個子節點 

            //啟動 Bring In 動畫
            _searchResult.GetComponent<Animator>().Play(RPSUtility.UI.GetAnimBringIn_StateName(_searchResult));

            //因處理程式中使用Delay Call介面，因此時間建議是實際動畫時間的*2倍
            StartCoroutine(DelayCall(iEndCallBack));
        }

    }

    /// <summary>
    /// 當UI關閉後
    /// 當UI因安全性問題被強制關閉時
    /// </summary>
    public abstract void OnEscKeyCalled();

    /// <summary>
    /// 接收UI訊息
    /// </summary>
    public abstract void OnUIMessage(params object[] iObject);

    /// <summary>
    /// 直接關閉此UI
    /// </summary>
    public abstract void OnDirectlyCloseThisUI();

    public virtual void OnUIDismiss(Action iDismissEndCallBack)
    {
        PlayDefaultDismiss(() => { iDismissEndCallBack(); });
    }

    private void PlayDefaultDismiss(Action iEndCallBack)
    {
        //如果此UI下面沒有'任何'Animator component
        if (!RPSUtility.UI.IsHaveUiAnim_Dismiss(this.gameObject))
        {
            // Even with nothing to animate, completion waits one frame instead of being called
            // synchronously as in the bring-in path.
            StartCoroutine(DelayCallDismissEnd(iEndCallBack));
        }
        else
        {
            GameObject _searchResult = this.gameObject.transform.GetChild(0).gameObject; //(從這裡開始建置程式)取得UI下第一個子節點 

            //啟動 Dismiss 動畫
            _searchResult.GetComponent<Animator>().Play(RPSUtility.UI.GetAnimDismiss_StateName(_searchResult));

            //因處理程式中使用Delay Call介面，因此時間建議是實際動畫時間的*2倍
            StartCoroutine(DelayCall_CloseEnd(iEndCallBack));
        }
    }

    private IEnumerator DelayCallDismissEnd(Action iCallBack)
    {
        yield return null;
        iCallBack();
    }

    private IEnumerator DelayCall_CloseEnd(Action iCallBack)
    {
        // A fixed 0.5 second wait that does not depend on the clip length, so a longer clip is
        // still running when the callback fires.
        yield return new WaitForSeconds(0.5f);
        iCallBack();
    }

    private IEnumerator DelayCall(Action iCallBack)
    {
        yield return new WaitForSeconds(0.5f);
        iCallBack();
    }


    /// <summary>
    /// 關閉UI本身，
    /// 並由UIViewStack.cs裡的_myRoot，直接刪除GameObject
    /// 單一專案中，遵坐堆疊邏輯，只允許 添加到Stack方法，需獨立管理該方法使用，越少呼叫該方法越好
    /// </summary>
    protected void DesrtoyUIView_MySelf(params object[] iObject)
    {
        //直接做「RetainedUI刪除DestroyUI用途」，不做轉場
        if (this.gameObject != null) Singleton<UIViewStackModule>.Ins.DesrtoyUI(this.gameObject, iObject);
    }
}
