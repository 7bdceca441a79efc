/*
 * Base MonoBehaviour for every view. It holds the one-shot InitComplete_OutCallBack that the
 * creator module assigns and UIInitEnd fires, and name lookups that go through Utility.GetGOs with
 * a per-view Hashtable cache. It also builds the return and home buttons, cloning a shared button
 * from Global_NoneStackUI_All_UIView and parenting it under an existing or newly made root. The
 * rest are thin wrappers that forward text, settings, hint and sound requests to SettingsModule,
 * HintViewModule and SoundModule.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using RPSUtility;
using ExcelEnum;

/// <summary>
/// 1. 使用方法  UI右鍵  Create  UIView 即可建立
/// </summary>
public abstract class UIViewBase : MonoBehaviour
{
    /// <summary>
    /// UIView初始化完成時的Callback
    /// </summary>
    public Action InitComplete_OutCallBack = null;

    /// <summary>
    /// 儲存 UIViewClickExObj 腳本底下執行過 GetGOByName(iName)  GetGOByName(iName) 方法的GameObject參考。
    /// 這個方法被呼叫後一定會馬上執行「将GO从场景中查找出来」的邏輯。
    /// 將GO从场景中查找出来 是非常消耗效能的
    /// 
    /// 所以產生了本機制：
    /// 將GO从场景中查找出来「後」，就直接維持必要時的参照，下次再有需求時再使用快取的變數
    /// mFindedCache(Key= gameObjectName , Value=gameObject)
    /// </summary>
    Hashtable mFindedCache = new Hashtable();


    //公開方法：建立新的「回到上一頁」按鈕
    GameObject m_CloneNewReturnBtn;
    /// <summary>
    /// Holds the cloned home button; it is cloned once and moved to a new parent on each later
    /// call. The return button field above works the same way.
    /// </summary>
    GameObject m_CloneNew_HomeBtn;

    /// <summary>
    /// 用在 UIView底下Awake時，需要呼叫 UnityEngine.UI.Button 或 擅自newGammeObject時，並且呼叫方法"殺掉"UIView本身。
    /// 程式用於：新增入堆疊後，立即呼叫"UI底下的Awake"，這時候UI內容物還不是最新的。
    /// </summary>
    protected void UIInitEnd()
    {
        //child main canvas用
        if (this is SubUIBase)
        {
            // Only logs; a SubUIBase still goes on to fire its callback if one is set.
            Debug.LogError("腳本：" + this.GetType() + ".cs，SubUIBase 呼叫UIInitEnd() 是無效的");
        }

        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
            // Cleared after invoking so the completion runs once. A second call, or a call made
            // before the callback was assigned, such as from Awake, which runs when the component
            // is added, reaches the error branch.
            InitComplete_OutCallBack = null;
        }
        else
        {
            Debug.LogError(gameObject.name + "  ,UI的UIInitEnd()不可以在Awake的<時間點>呼叫，或UIInitEnd()多次呼叫");
        }

    }

    /// <summary>
    /// 以目前的UI為Hierarchy上的起始點，找尋底下有關係的GameObject
    /// </summary>
    protected GameObject GetGO(string iGameObjectName)
    {
        // Wraps the single name in an array and returns the first match, or null when the lookup
        // gives null or an empty array.
        GameObject[] _searchResult = GetGOs(new string[] { iGameObjectName });

        if (_searchResult == null || _searchResult.Length <= 0)
        {
            return null;
        }

        return _searchResult[0];
    }

    protected GameObject[] GetGOs(params string[] iGameObjectNameOrPathArray)
    {
        // Every lookup overload ends in the Transform version below, rooted at this view when no
        // root is given; the generic ones pass the string array Utility.EnumToStrArray<T>
        // produces.
        return GetGOs(transform, iGameObjectNameOrPathArray);
    }

    protected GameObject[] GetGOs<T>(Transform iRootTransform)
    {
        return GetGOs(iRootTransform, Utility.EnumToStrArray<T>());
    }

    protected GameObject[] GetGOs<T>()
    {
        return GetGOs(transform, Utility.EnumToStrArray<T>());
    }

    public GameObject GetGO(Transform iRootTransform, string iGameObjectName)
    {
        GameObject[] _searchResult = GetGOs(iRootTransform, new string[] { iGameObjectName });

        if (_searchResult == null || _searchResult.Length <= 0)
        {
            return null;
        }

        return _searchResult[0];
    }

    public void ClearGetGOFindedCache()
    {
        // Replaces the Hashtable rather than clearing it, so every lookup after this starts from
        // an empty cache.
        mFindedCache = new Hashtable();
    }

    /// <summary>
    /// 以【輸入方法時的Gameobject】為起始點，尋找底下有關係的GameObject
    /// </summary>
    public GameObject[] GetGOs(Transform iRootTransform, params string[] iGameObjectNameOrPathArray)
    {
        // The same cache serves every GetGO and GetGOs call on this view, whatever root Transform
        // is passed.
        return Utility.GetGOs(mFindedCache, iRootTransform, iGameObjectNameOrPathArray);
    }


    /// <summary>
    /// 建立「回到上一頁」按鈕
    /// </summary>
    /// <returns></returns>
    public GameObject CreateReturnButton_AndAutoAddParent()
    {
        //Global複製新的按鈕
        if (m_CloneNewReturnBtn == null)
        {
            // Cloned only on the first call; later calls move the same button, so every call
            // returns the same object.
            m_CloneNewReturnBtn = Singleton<Global_NoneStackUI_All_UIView>.Ins.CloneNewReturnBtn();
        }

        string PARENT_ReturnBtn_ROOT = "ReturnBtn_Root";

        //確認 此UIView 是否有「UGUI元件」可納入「回到上一頁」Parent，
        bool isFindedParentObject = false;
        // Scans only two levels, the children of this view's direct children.
        // View/Panel/ReturnBtn_Root is found; View/Panel/Inner/ReturnBtn_Root is not, and a new
        // root is made.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject _icild = transform.GetChild(i).gameObject;
            for (int j = 0; j < _icild.transform.childCount; j++)
            {
                GameObject _icildOfIchild = _icild.transform.GetChild(j).gameObject;
                if (_icildOfIchild.name == PARENT_ReturnBtn_ROOT)
                {
                    isFindedParentObject = true;
                    break;
                }
            }

            if (isFindedParentObject) break;
        }

        GameObject _returnButtonFinalPrepareGO = null;
        if (isFindedParentObject)
        {
            //搜尋UIView底下有關係GameObject
            _returnButtonFinalPrepareGO = GetGO(PARENT_ReturnBtn_ROOT);//Main Scene用
        }
        else
        {
            // Each call that reaches this branch creates another root GameObject with the "(RD
            // create)" suffix.
            _returnButtonFinalPrepareGO = new GameObject(PARENT_ReturnBtn_ROOT + "(RD create)");
            RectTransform _returnButtonFinalPrepareRect = _returnButtonFinalPrepareGO.AddComponent<RectTransform>();


            //Global複製新的button (警告：當此Prefab為子UI且由Assetbundle產生時，遮罩使用 mask2d ，就不會發生，遮罩內 cloneuity 會被裁切部分視覺)
            //確認 此UIView 是否為iPadModeMode，iPhone X主要架構是以參照Transform.GetChild(0)._gameObject為計算基準
            GameObject UIPrefabRoot = null;

            // Parent choice: in iPad mode, the first child named BackGround_FullScreen; in
            // IsiPhoneXMode, the first child with any other name; otherwise child 0, which needs
            // the view to have at least one child.
            if (TeldatiaDefineStatic.IsiPadMode)
            {
                foreach (Transform childGO in transform)
                {
                    if (childGO.name == "BackGround_FullScreen")
                    {
                        UIPrefabRoot = childGO.gameObject;
                        break;
                    }
                }
            }
            else if (TeldatiaDefineStatic.IsiPhoneXMode)
            {
                //尋找除了BackGround_FullScreen的方法
                foreach (Transform childGO in transform)
                {
                    if (childGO.name != "BackGround_FullScreen")
                    {
                        UIPrefabRoot = childGO.gameObject;
                        break;
                    }
                }
            }
            else
            {
                UIPrefabRoot = transform.GetChild(0).gameObject;
            }



            Utility.AddChild(_returnButtonFinalPrepareGO, UIPrefabRoot);


            // Anchors and pivot meet at the parent's top-left corner, so anchoredPosition (32,
            // -28) puts the root's centre 32 units right of and 28 units below that corner.
            _returnButtonFinalPrepareRect.anchorMin = new Vector2(0, 1);
            _returnButtonFinalPrepareRect.anchorMax = new Vector2(0, 1);
            _returnButtonFinalPrepareRect.pivot = new Vector2(0.5f, 0.5f);
            _returnButtonFinalPrepareRect.anchoredPosition = new Vector3(32, -28f);
        }

        // Runs in both branches; the cached button is moved under whichever root was found or
        // made.
        Utility.AddChild(m_CloneNewReturnBtn, _returnButtonFinalPrepareGO);
        // Returns the cloned button root itself, while the home variant returns its inner Home_Btn
        // child.
        return m_CloneNewReturnBtn;
    }

    /// <summary>
    /// 建立「回到首頁」按鈕
    /// </summary>
    /// <returns></returns>
    public GameObject CreateHomeButton_AndAutoAddParent()
    {
        //Global複製新的按鈕
        if (m_CloneNew_HomeBtn == null)
        {
            m_CloneNew_HomeBtn = Singleton<Global_NoneStackUI_All_UIView>.Ins.CloneNewHomeBtn();
        }

        string PARENT_HomeBtn_ROOT = "HomeBtn_Root";

        //確認 此UIView 是否有「UGUI元件」可納入「回到首頁」Parent，
        bool isFindedParentObject = false;
        // Same two-level scan as for the return button, looking for HomeBtn_Root.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject _icild = transform.GetChild(i).gameObject;
            for (int j = 0; j < _icild.transform.childCount; j++)
            {
                GameObject _icildOfIchild = _icild.transform.GetChild(j).gameObject;
                if (_icildOfIchild.name == PARENT_HomeBtn_ROOT)
                {
                    isFindedParentObject = true;
                    break;
                }
            }

            if (isFindedParentObject) break;
        }

        GameObject _HomeButtonFinalPrepareGO = null;
        if (isFindedParentObject)
        {
            //搜尋UIView底下有關係GameObject
            _HomeButtonFinalPrepareGO = GetGO(PARENT_HomeBtn_ROOT);//Main Scene用
        }
        else
        {
            _HomeButtonFinalPrepareGO = new GameObject(PARENT_HomeBtn_ROOT + "(RD create)");
            RectTransform _HomeButtonFinalPrepareRect = _HomeButtonFinalPrepareGO.AddComponent<RectTransform>();


            //Global複製新的button (警告：當此Prefab為子UI且由Assetbundle產生時，遮罩使用 mask2d ，就不會發生，遮罩內 cloneuity 會被裁切部分視覺)
            //確認 此UIView 是否為iPadModeMode，iPhone X主要架構是以參照Transform.GetChild(0)._gameObject為計算基準
            GameObject UIPrefabRoot = null;

            if (TeldatiaDefineStatic.IsiPadMode)
            {
                foreach (Transform childGO in transform)
                {
                    if (childGO.name == "BackGround_FullScreen")
                    {
                        UIPrefabRoot = childGO.gameObject;
                        break;
                    }
                }
            }
            else if (TeldatiaDefineStatic.IsiPhoneXMode)
            {
                //尋找除了BackGround_FullScreen的方法
                foreach (Transform childGO in transform)
                {
                    if (childGO.name != "BackGround_FullScreen")
                    {
                        UIPrefabRoot = childGO.gameObject;
                        break;
                    }
                }
            }
            else
            {
                UIPrefabRoot = transform.GetChild(0).gameObject;
            }



            Utility.AddChild(_HomeButtonFinalPrepareGO, UIPrefabRoot);


            // Top-right corner: anchoredPosition (-24, -28) sits 24 units left of and 28 units
            // below it.
            _HomeButtonFinalPrepareRect.anchorMin = new Vector2(1, 1);
            _HomeButtonFinalPrepareRect.anchorMax = new Vector2(1, 1);
            _HomeButtonFinalPrepareRect.pivot = new Vector2(0.5f, 0.5f);
            _HomeButtonFinalPrepareRect.anchoredPosition = new Vector3(-24f, -28f);
        }

        Utility.AddChild(m_CloneNew_HomeBtn, _HomeButtonFinalPrepareGO);
        // GetorAddComponent reuses an existing BtnClickEvent, and OnBtnClickCall is assigned
        // rather than added to, so repeated calls replace the handler instead of stacking it. The
        // clone must contain a child named Home_Btn.
        m_CloneNew_HomeBtn.transform.Find("Home_Btn").gameObject.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

            OnDirectlyGoHome();
        };
        //HomeButton事件在「建立時」去綁定
        return m_CloneNew_HomeBtn.transform.Find("Home_Btn").gameObject;
    }

    /// <summary>
    /// 快速跳轉回首頁
    /// </summary>
    protected void OnDirectlyGoHome()
    {
        //透過componect用來記錄，下次開啟首頁的時候「要開啟哪一個UIView」
        Singleton<RecommendModule>.Ins.SetReturnHomeInfo(Singleton<UIViewStackModule>.Ins.GetNextMainUIFromHomeOnStack_And_ToppestMainUI());

        // The return info is read from the current stack before the call that destroys every
        // stacked view except Home_UIView.
        Singleton<UIViewStackModule>.Ins.Call_RetainedUI_OthersDirectlyDestroy(new List<Type> { typeof(Home_UIView) }); //保留首頁，其他Stack全部直接銷毀 (都不會有UIView.OnUIDismiss)
    }

    /// <summary>
    /// 以遊戲文字的列舉與參數設定 GameObject 上的文字 (ExtendFunction.SetText)
    /// </summary>
    public void SetText(GameObject iTargetGObj, object ieGameEnum, object iParams) { iTargetGObj.SetText(ieGameEnum, iParams); }

    /// <summary>
    /// 取得【角色扮演介面+SettingData+訊息中心文字+系統訊息】「遊戲文字」資料
    /// </summary>
    /// <param name="ieGameEnum">由外部自主插入【角色扮演介面+SettingData+訊息中心文字+系統訊息】，自訂定義的列舉，限定【GameText】內部使用</param>
    public string GetGameText(object ieGameEnum)
    {
        return Singleton<SettingsModule>.Ins.GetGameText(ieGameEnum);
    }
    /// <summary>
    /// 取得【角色扮演介面+SettingData+訊息中心文字】「遊戲文字」資料
    /// 並填入字串陣列使用
    /// </summary>
    /// <param name="ieGameEnum">由外部自主插入【角色扮演介面+SettingData+訊息中心文字+系統訊息】，自訂定義的列舉，限定【GameText】內部使用</param>
    public string GetGameText(object ieGameEnum, params object[] iParameterObj)
    {
        // Fills the template with string.Format: "{0}/{1}" with 3 and 10 gives "3/10"; a
        // placeholder index beyond the given arguments throws FormatException.
        return string.Format(GetGameText(ieGameEnum), iParameterObj);
    }

    /// <summary>
    /// 取得【裝備引導+Tutorial對話】EX：全體生存團隊的成員「引導」文字
    /// </summary>
    /// <param name="ieGameEnum">由外部自主插入【裝備引導+Tutorial對話】，自訂定義的列舉，限定【GameText】內部使用</param>
    public string GetGameText(eGameText.GuideSentence ieGuieSentence)
    {
        // The enum-typed overloads are chosen over the object overload at compile time, so
        // GuideSentence and DialogSentence values reach their own SettingsModule overloads.
        return Singleton<SettingsModule>.Ins.GetGameText(ieGuieSentence);
    }

    /// <summary>
    /// 取得【裝備引導+Tutorial對話】EX：全體生存團隊的成員「引導」文字
    /// </summary>
    /// <param name="ieGameEnum">由外部自主插入【裝備引導+Tutorial對話】，自訂定義的列舉，限定【GameText】內部使用</param>
    public string GetGameText(eGameText.DialogSentence ieDialogSentence)
    {
        return Singleton<SettingsModule>.Ins.GetGameText(ieDialogSentence);
    }

    /// <summary>
    /// 取得【Other Settings】的【value】欄位數值
    /// 
    /// 此方法用於 UIView 底下。
    /// 
    /// 若為外部sql回來響應，請用Sql Module，進行更改，較容易管理
    /// </summary>
    /// <returns>【Other Settings】欄位，第一欄位為【value】的「int值」</returns>
    public int GetOtherSettingValue(eOtherSettings iOtherSetting)
    {
        // Looks up the OtherSettingsData row whose otherSettingsID equals the enum's int value, so
        // a member with value 7 reads row 7, and returns its value field.
        return Singleton<SettingsModule>
            .Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, (int)iOtherSetting).value;
    }
    /// <summary>
    /// 取得【Other Settings】的【str】欄位數值
    /// 
    /// 此方法用於 UIView 底下。
    /// 
    /// 若為外部sql回來響應，請用Sql Module，進行更改，較容易管理
    /// </summary>
    /// <returns>【Other Settings】欄位，第一欄位為【str】的「string值」</returns>
    public string GetOtherSettingStr(eOtherSettings iOtherSetting)
    {
        // Same row lookup as GetOtherSettingValue, but returns the str field.
        return Singleton<SettingsModule>
            .Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, (int)iOtherSetting).str;
    }

    /// <summary>
    /// 不透過文字緩慢閃動，並使用"placeholder方案"
    /// </summary>
    /// <param name="iTipTxt"></param>
    public void HintViewMessge(string iTipTxt)
    {
        Singleton<HintViewModule>.Ins.ShowText(iTipTxt);
    }

    /// <summary>
    /// 透過遊戲文字方式，發送Message
    /// </summary>
    /// <param name="ieGameEnum"></param>
    public void HintViewMessge(object ieGameEnum)
    {
        // Resolves the text with the one-argument GetGameText before showing it.
        Singleton<HintViewModule>.Ins.ShowText(GetGameText(ieGameEnum));
    }


    /// <summary>
    /// 播放指定SE
    /// </summary>
    /// <param name="iResourceName_SE">SE編號，儲存於SE_NAME,欄位名為:mResourceName</param>
    public void PlaySE(string iResourceName_SE)
    {
        // Always passes string.Empty as PlaySE's second argument.
        Singleton<SoundModule>.Ins.PlaySE(iResourceName_SE, string.Empty);
    }

    /// <summary>
    /// 設定目標物件上 Text 的字串(同 ExtendFunction.SetText)
    /// </summary>
    public void SetText(GameObject iTargetGObj, string iStr)
    {
        // The SetText overloads forward to the GameObject extension with the same arguments.
        iTargetGObj.SetText(iStr);
    }

    /// <summary>
    /// 以遊戲文字的列舉設定目標物件上 Text 的字串(同 ExtendFunction.SetText)
    /// </summary>
    public void SetText(GameObject iTargetGObj, object ieGameEnum)
    {
        iTargetGObj.SetText(ieGameEnum);
    }

    /// <summary>
    /// 設定UGUI - Image的fill amount
    /// </summary>
    /// <param name="iImage"></param>
    /// <param name="iRate"></param>
    /// <param name="iUseFillAmount"></param>
    public void SetImageFillment(Image iImage, float iRate, bool iUseFillAmount = false)
    {
        // true writes iRate straight into fillAmount; false hands the same rate to
        // RPSUtility.UI.SetImageFillment.
        if (iUseFillAmount)
            iImage.fillAmount = iRate;
        else
            RPSUtility.UI.SetImageFillment(iImage, iRate);
    }
}
