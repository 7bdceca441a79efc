/*
 * Base for item-style icons. InitIconBase must run in a subclass Awake to find the icon parent,
 * placeholder, selection light and frame parent. ChangeIconAndQuality loads an icon prefab and a
 * frame prefab asynchronously through UIPrefabCreatorModule and replaces the old children; the
 * caller's callback fires from the frame step. BtnCallback, usually run from that callback, sets
 * raycast targets and adds either long-press tip components (detail mode) or BtnClickEvent
 * handlers (plain click). The selected property and OnBtnClick toggle the selection light when
 * m_isShowSelect is true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IconBase_new : UIViewBase
{
    #region 實做物件

    /// <summary>
    /// Current icon child; null while icon_Photo has no child, and BtnCallback then returns early.
    /// </summary>
    protected GameObject m_icon;        //ICON物件
    protected GameObject m_iconParent;  //ICON物件母體

    protected GameObject m_preset;      //預設樣式
    protected GameObject m_icon_Select_Light; //選取框架發光物

    protected GameObject m_quality;
    protected GameObject m_qualityParent;

    protected GameObject m_star;

    #endregion 實做物件

    #region 其他物件

    protected System.Action m_clickCommand; //點擊指令
    /// <summary>
    /// When true, every click in OnBtnClick flips selected before the click command runs.
    /// </summary>
    protected bool m_isShowSelect = false;  //顯示選取框

    #endregion 其他物件

    #region 旗標

    protected bool m_selected = false;            //是否被選取（決定選取框是否生效）

    #endregion 旗標

    public bool selected
    {
        get { return m_selected; }
        set
        {
            // Only a real change touches the light, so setting the same value again does nothing.
            if (value != m_selected)
            {
                m_selected = value;
                m_icon_Select_Light.SetActive(m_selected);
            }
        }
    }


    #region IconBase 共有函式群

    /// <summary>實做物件Object初始化，需在各wit操作單元自行使用</summary>
    protected void InitIconBase()
    {
        //抓出ICON物件母體及抓出ICON物件
        m_iconParent = GetGO(transform, "icon_Photo");
        // Takes the first existing child as the current icon, or null if there is none.
        if (m_iconParent.transform.childCount > 0)
            m_icon = m_iconParent.transform.GetChild(0).gameObject;
        else
            m_icon = null;
        
        m_preset = GetGO(transform, "Preset_img");
        m_icon_Select_Light = GetGO(transform, "icon_bgLight");
        m_icon_Select_Light.SetActive(false);
        m_qualityParent = GetGO(transform, "icon_Qualitybox");
        // With no child, m_quality keeps its old value, null on a fresh icon, until a frame is
        // loaded.
        if (m_qualityParent.transform.childCount > 0)
            m_quality = m_qualityParent.transform.GetChild(0).gameObject;

    }

    /// <summary>物品 Item 共用函式，更換物品ICON及物品框</summary>
    /// <param name="iIconAssetID">物品ICON，傳入資源圖檔名Reset ID</param>
    /// <param name="iQualityAssetID">物品框</param> 
    protected void ChangeIconAndQuality(string iIconAssetID, string iQualityAssetID, System.Action<GameObject> iCallback)
    {
        // "-1" means no icon asset: only the frame is updated and the current icon stays.
        if (iIconAssetID == "-1")
        {
            ChangeQualityIcon(iQualityAssetID, iCallback);
            return;
        }

        // Asynchronous: the frame step and iCallback run only after the icon prefab has loaded.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(
            iIconAssetID,
            (GameObject _Go) =>
            {
                ChangeIconAndQuality(_Go, iQualityAssetID, iCallback);
            });
    }

    protected void ChangeIconAndQuality(GameObject iIconGO, string iQualityAssetID, System.Action<GameObject> iCallback)
    {
        // The frame is handled before the icon, so with an empty frame ID the callback runs before
        // the new icon is attached below and sees the old m_icon.
        ChangeQualityIcon(iQualityAssetID, iCallback);

        // A null icon leaves the existing icon in place.
        if (iIconGO == null)
            return;

        GameObject _oldIconObj = null;
        if (m_iconParent != null)
        {
            //先清理掉所有舊的圖
            if (m_iconParent.transform.childCount > 0)
            {
                // Unity's Destroy is deferred to the end of the frame, so childCount does not drop
                // inside this loop and every old child is visited.
                for (int i = 0; i < m_iconParent.transform.childCount; i++)
                {
                    _oldIconObj = m_iconParent.transform.GetChild(i).gameObject;
                    Destroy(_oldIconObj);
                }
            }
            m_icon = iIconGO;
            // The new icon starts clickable; BtnCallback may later switch this off.
            m_icon.GetComponent<Image>().raycastTarget = true;
            Utility.AddChild(m_icon, m_iconParent, false);
            // Hides the default placeholder once a real icon is shown.
            m_preset.SetActive(false);
        }
        else
        {
            // With no parent to hold it, the loaded icon is destroyed instead of left in the
            // scene.
            Destroy(iIconGO);
        }
    }

    private void ChangeQualityIcon(string iQualityAssetID, System.Action<GameObject> iCallback)
    {
        // Empty ID: no frame is loaded, the existing frame stays and the callback gets null.
        if (iQualityAssetID == string.Empty)
        {
            if (iCallback != null) iCallback(null);
            return;
        }

        if (m_qualityParent != null && m_qualityParent.transform.childCount > 0)
        {

            for (int i = 0; i < m_qualityParent.transform.childCount; i++)
            {
                Destroy(m_qualityParent.transform.GetChild(i).gameObject);
            }
        }

        // Passes the current frame and its parent to the creator; the new frame becomes m_quality
        // before the callback sees it.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(
            iQualityAssetID,
            (GameObject _Go) =>
            {
                m_quality = _Go;

                if (iCallback != null) iCallback(_Go);
            }, m_quality, m_qualityParent);
    }

    /// <summary>星數元件 Set StarAll（InitObj需先操作）</summary>
    /// <param name="iStarNum">星等數量</param> 
    protected void SetStars(int iStarNum)
    {
        // Quietly does nothing when the star object or its StarAll is missing.
        if (m_star == null) { return; }
        if (m_star.GetComponent<StarAll>() == null) { return; }
        m_star.GetComponent<StarAll>().SetStars(iStarNum);
    }

    /// <summary>初始位置與大小初始化</summary>
    protected void InitPosScale()
    {
        // Resets local position and scale, because parenting can leave the icon offset or scaled.
        transform.localPosition = Vector3.zero;
        GetComponent<RectTransform>().localScale = Vector3.one;
    }

    /// <summary>Btn Click Event 呼出事件 Func</summary>
    protected void OnBtnClick(bool iBtnStatus,int iEnumOnBtnClick)
    {
        if (m_isShowSelect)
        {
            selected = !selected;
        }
        if (m_clickCommand == null) { return; }
        m_clickCommand();
    }

    /// <summary>按鈕Callback</summary>
    protected void BtnCallback(bool iShowDetail, int iID, int iSID, System.Action<GameObject> iCallBack = null, string iTeachID = "-1")
    {
        // The callback runs before the null checks below, while the generic overload checks first
        // and skips the callback when the icon or frame is missing.
        if (iCallBack != null) { iCallBack(null); }

        if (m_icon == null) { return; }
        if (m_quality == null) { return; }

        // Raycasts are turned off first and turned back on only in one of the two branches below,
        // so with no detail and no command the icon ignores touches.
        m_icon.GetComponent<Image>().raycastTarget = false;
        m_quality.GetComponent<Image>().raycastTarget = false;

        if (iShowDetail)
        {
            m_icon.GetComponent<Image>().raycastTarget = true;
            m_quality.GetComponent<Image>().raycastTarget = true;

            // Gets or adds the tip, so repeat calls update one component with the new ID, serial
            // ID and command.
            if (m_icon.GetComponent<Global_MainUI_LongPress_Tip>() == null)
            {
                m_icon.AddComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, m_clickCommand, m_icon);
            }
            else
            {
                m_icon.GetComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, m_clickCommand, m_icon);
            }


            if (m_quality.GetComponent<Global_MainUI_LongPress_Tip>() == null)
            {
                m_quality.AddComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, m_clickCommand, m_quality);
            }
            else
            {
                m_quality.GetComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, m_clickCommand, m_quality);
            }

            // The frame prefab must carry ClickAndLongPress_ComplexEvent_Old, or this access
            // throws.
            m_quality.GetComponent<ClickAndLongPress_ComplexEvent_Old>().Click_InputID = iTeachID;

        }
        else if (m_clickCommand != null)
        {
            m_icon.GetComponent<Image>().raycastTarget = true;
            m_quality.GetComponent<Image>().raycastTarget = true;

            // An existing click handler is reused, so a refresh keeps one click handler per object.
            m_quality.GetorAddComponent<BtnClickEvent>().
                SetBtnClick_CallWithCustomObj(0, OnBtnClick);

            m_icon.GetorAddComponent<BtnClickEvent>().
                SetBtnClick_CallWithCustomObj(0, OnBtnClick);

            // The teach input ID goes only on the frame's handler; the default is "-1".
            m_quality.GetComponent<BtnClickEvent>().InputID = iTeachID;
        } 
    }

    /// <summary>
    /// Unlike the plain overload, clicks go straight to iBtnCommand with iCustomObj, so
    /// m_clickCommand and the selection toggle in OnBtnClick are not used.
    /// </summary>
    protected void BtnCallback<T>(T iCustomObj, bool iShowDetail, int iID, int iSID, System.Action<bool, T> iBtnCommand = null, System.Action<GameObject> iCallBack = null, string iTeachID = "-1")
    {
        if (m_icon == null) { return; }
        if (m_quality == null) { return; }

        if (iCallBack != null) { iCallBack(null); }

        m_icon.GetComponent<Image>().raycastTarget = false;
        m_quality.GetComponent<Image>().raycastTarget = false;

        if (iShowDetail)
        {
            m_icon.GetComponent<Image>().raycastTarget = true;
            m_quality.GetComponent<Image>().raycastTarget = true;

            if (m_icon.GetComponent<Global_MainUI_LongPress_Tip>() == null)
            {
                m_icon.AddComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, iCustomObj, iBtnCommand, m_icon);
            }
            else
            {
                m_icon.GetComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, iCustomObj, iBtnCommand, m_icon);
            }


            if (m_quality.GetComponent<Global_MainUI_LongPress_Tip>() == null)
            {
                m_quality.AddComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, iCustomObj, iBtnCommand, m_quality);
            }
            else
            {
                m_quality.GetComponent<Global_MainUI_LongPress_Tip>().
                    SetData(iID, iSID, iCustomObj, iBtnCommand, m_quality);
            }

            m_quality.GetComponent<ClickAndLongPress_ComplexEvent_Old>().Click_InputID = iTeachID;

        }
        else if (iBtnCommand != null)
        {
            m_icon.GetComponent<Image>().raycastTarget = true;
            m_quality.GetComponent<Image>().raycastTarget = true;

            m_quality.GetorAddComponent<BtnClickEvent>().
                SetBtnClick_CallWithCustomObj(iCustomObj, iBtnCommand);

            m_icon.GetorAddComponent<BtnClickEvent>().
                SetBtnClick_CallWithCustomObj(iCustomObj, iBtnCommand);

            m_quality.GetComponent<BtnClickEvent>().InputID = iTeachID;
        }

    }
    #endregion IconBase 共有函式群


}
