/*
 * Renders one inventory item as an icon. InitItemIcon stores the item, starts two asynchronous
 * prefab loads (the icon picture and a quality frame chosen from the item's quality), and sets the
 * skill badge, the chip or mix marker and the long-press tip. Each load remembers its requested
 * asset ID and accepts a result only if it still matches, destroying stale ones. The two ready
 * flags are cleared on each init, and the caller's callback fires once both loads have landed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemIcon : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_QuilityBoxRoot;

    private Item m_Item;

    private bool m_iconReady = false;
    private bool m_QuilityReady = false;

    private Action<Item, ItemIcon> m_outCallBack;
    
    /// <summary>
    /// Awake hides one child per member through SetAllControls_Close. A new member needs its own
    /// case there, or it only logs an error and stays visible.
    /// </summary>
    private enum eEquipControls
    {
        icon_img_root,
        icon_Qualitybox_root,
        chip, mix,
        CheckStatus,
        ItemNum,
        select_Status,
        zero_Bg,
        Dark,
    }

    /// <summary>
    /// Every InitItemIcon resets both flags to false, so set them after Init and before calling
    /// SetNum.
    /// </summary>
    public bool IsUseGrayBg_WhenNumIsZero = false;
    public bool IsSpecialTextColor_WhenNumIsZero = false;

    /// <summary>
    /// These hold the latest requested asset IDs. Load callbacks compare against them to drop
    /// results from an earlier request.
    /// </summary>
    private string m_last_IconAssetID = string.Empty;
    private string m_last_QualityAssetID = string.Empty;

    void Awake()
    {
        m_iconPictureRoot = GetGO(transform,"icon_img_root");
        m_QuilityBoxRoot = GetGO(transform, "icon_Qualitybox_root");

        SetAllControls_Close();
    }

    private void SetAllControls_Close()
    {
        foreach (eEquipControls item in Enum.GetValues(typeof(eEquipControls)))
        {
            switch (item)
            {
                case eEquipControls.icon_img_root: GetGO("icon_img_root").gameObject.SetActive(false); break;
                case eEquipControls.icon_Qualitybox_root: GetGO("icon_Qualitybox_root").gameObject.SetActive(false); break;
                case eEquipControls.chip: GetGO("chip").gameObject.SetActive(false); break;
                case eEquipControls.mix: GetGO("mix").gameObject.SetActive(false); break;
                case eEquipControls.CheckStatus: GetGO("CheckStatus").gameObject.SetActive(false); break;
                case eEquipControls.ItemNum: GetGO("ItemNum").gameObject.SetActive(false); break;
                case eEquipControls.select_Status: GetGO("select_Status").gameObject.SetActive(false); break;
                case eEquipControls.zero_Bg: GetGO("zero_Bg").gameObject.SetActive(false); break;
                case eEquipControls.Dark: SetDarkState(false); break;
               
                default: Debug.LogError(item + "尚未定義關閉的實做方法"); break;
            }
        }
    }

    private void SetAllSubLoadStatusFalse()
    {
        m_iconReady = false;
        m_QuilityReady = false;
    }

    /// <summary>
    /// Both loaders call this, so whichever finishes second triggers the outer callback. The first
    /// call sees only one flag set and does nothing.
    /// </summary>
    private void CheckAllSubLoadReady_AndOutCallBack()
    {
        if (m_iconReady && m_QuilityReady)
        {
            if (m_outCallBack != null)
            {
                m_outCallBack(m_Item, this);
            }
        }
    }

    /// <param name="iItem">物品資料</param>
    /// <param name="iOutCallBack">進入GameObject就Active</param>
    public void InitItemIcon(Item iItem, Action<Item,ItemIcon> iOutCallBack = null)
    {
        
		if (iItem == null)
		{
			Debug.LogError("英雄角色元件，Init傳入資料是Null");
		}
        // Reset on each init so a reused icon does not keep the gray background or red text
        // behaviour of its previous item.
        IsUseGrayBg_WhenNumIsZero = false;
        IsSpecialTextColor_WhenNumIsZero = false;

        m_outCallBack = iOutCallBack;


        // m_Item must be set before SetPasiveIcon runs, because that method reads m_Item rather
        // than its argument.
        m_Item = iItem;

        // Cleared before the loads start so the outer callback waits for this pair of results, not
        // for flags left over from the previous item.
        SetAllSubLoadStatusFalse();

        CheckAndSet_IconDebugText(iItem.itemID.ToString(), iItem.ItemDataSetting.iconAssetID);
        ChangeIconPicture(iItem.ItemDataSetting.iconAssetID, CheckAllSubLoadReady_AndOutCallBack);

        //被動技能圖表
        SetPasiveIcon(iItem.ItemDataSetting.itemID);
        
        //品種框
        string tAssetId = RPSUtility.Logic.GetGeneralFrameAssetID((eQualityTypeData)iItem.ItemDataSetting.GetQuality());
        // Item quality is cast to eQualityTypeData and mapped to a frame asset ID. The icon and
        // frame loads run independently and may finish in either order.
        ChangeQualityBox(tAssetId, CheckAllSubLoadReady_AndOutCallBack);

        SetItemType((eItemUseType)iItem.ItemDataSetting.useType);

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iItem.itemID, iItem.serialID, null, null);
    }

    /// <summary>
    /// 被動技能圖表
    /// </summary>
    private void SetPasiveIcon(int iItemId)
    {

        // The skill badge is shown only for equip pieces whose converted EquipData has a non-null
        // equipSkill. Every other item hides it.
        if (m_Item.IsEquipPieces())
        {
            EquipData tEquipData = RPSUtility.Convert.ToEquipData(m_Item);

            if (tEquipData.equipSkill != null)
            {
                GetGO("icon_Qualitybox_Skill").SetActive(true);
            }
            else
            {
                GetGO("icon_Qualitybox_Skill").SetActive(false);
            }
        }
        else
        {
            GetGO("icon_Qualitybox_Skill").SetActive(false);
        }
    }

    private void SetItemType(eItemUseType itemUseType)
    {
        // composebooks shows the mix marker, pieces and rolePieces show the chip marker, and any
        // other use type hides both.
        switch (itemUseType)
        {
            case eItemUseType.composebooks:
                    GetGO("chip").gameObject.SetActive(false);
                    GetGO("mix").gameObject.SetActive(true);
                break;
            case eItemUseType.pieces:
            case eItemUseType.rolePieces:
                    GetGO("chip").gameObject.SetActive(true);
                    GetGO("mix").gameObject.SetActive(false);

                break;
                
            default: 
                    //異常狀況
                    GetGO("chip").gameObject.SetActive(false);
                    GetGO("mix").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 查表，換icon圖
    /// </summary>
    private void ChangeIconPicture(string iIconAssetID, Action iCallback)
    {
		// An ID of "-1" is only logged; the load still goes ahead with it.
		if (iIconAssetID == "-1")
		{
			Debug.LogError("要讀取的資源圖不存在");
		}
        // The ID is recorded before the request. If the icon is re-initialized with B while A is
        // still loading, A's callback then sees "a" != "b" and destroys its object. The match
        // ignores case, and a result is also dropped once the picture root is gone.
        m_last_IconAssetID = iIconAssetID;
        
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iIconAssetID, iIconAssetID, (iNewIconPicture, iCustomStr) =>
        {
            if (m_iconPictureRoot != null && iCustomStr.ToLower() == m_last_IconAssetID.ToLower())
            {
                Utility.AddChild_OnlyMe(iNewIconPicture, m_iconPictureRoot);

                // The root is shown and m_iconReady is set only when a callback was passed.
                // Without one, the picture is attached but its root stays hidden from Awake.
                if (iCallback != null)
                {
                    GetGO("icon_img_root").gameObject.SetActive(true);
                    m_iconReady = true;
                    iCallback();
                }
            }
            else
            {
                GameObject.Destroy(iNewIconPicture);
            }
        }, false);
    }

    /// <summary>
    /// 查表，換品質外框圖
    /// </summary>
    private void ChangeQualityBox(string iQualityAssetID, System.Action iCallback)
    {
        if (iQualityAssetID == "-1")
        {
            Debug.LogError("要讀取的資源圖不存在");
        }
        m_last_QualityAssetID = iQualityAssetID;

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iQualityAssetID, iQualityAssetID, (iQualityBoxGo, iCustomStr) =>
        {
            if (m_QuilityBoxRoot != null && iCustomStr.ToLower() == m_last_QualityAssetID.ToLower())
            {
                // Stashes and clears the frame's highlight material before attaching it, so the
                // frame shows plain until SetHighlightFrame is called.
                SetHighligtMaterial(iQualityBoxGo);
                Utility.AddChild_OnlyMe(iQualityBoxGo, m_QuilityBoxRoot);

                if (iCallback != null)
                {
                    GetGO("icon_Qualitybox_root").gameObject.SetActive(true);
                    m_QuilityReady = true;
                    iCallback();
                }


            }
            else
            {
                GameObject.Destroy(iQualityBoxGo);
            }
        }, false);
    }

    /// <summary>
    /// Each SetNum variant starts here, so only the text objects it turns on remain visible.
    /// </summary>
    private void CloseAllNum()
    {
        GetGO("chip_Text_Enough").gameObject.SetActive(false);
        GetGO("chip_Text_NotEnough").gameObject.SetActive(false);
        GetGO("chip_Text_MonthorNum").gameObject.SetActive(false);
        GetGO("chip_Text_NormalNum").gameObject.SetActive(false);
    }

    /// <summary>
    /// 顯示已擁有數量，＜顯示模式１＞－有底圖
    /// </summary>
    public void SetNum(int iOwnedNum)
    {
        CloseAllNum();
        GetGO("ItemNum").gameObject.SetActive(true);

        // Example: 0 owned with IsSpecialTextColor_WhenNumIsZero set shows the not-enough text
        // "x0". Negative counts take the same branch, and any other case shows the normal text.
        if (iOwnedNum <= 0 && IsSpecialTextColor_WhenNumIsZero)
        {
            GetGO("chip_Text_NotEnough").gameObject.SetActive(true);
            GetGO("chip_Text_NotEnough").GetComponent<Text>().text = "x" + iOwnedNum.ToString();
        }
        else
        {
            GetGO("chip_Text_NormalNum").gameObject.SetActive(true);
            GetGO("chip_Text_NormalNum").GetComponent<Text>().text = "x" + iOwnedNum.ToString();
        }

        //視數量為０時，是否使用灰色底圖
        if (iOwnedNum <= 0 && IsUseGrayBg_WhenNumIsZero)
        {
            GetGO("zero_Bg").SetActive(true);
        }
        else
        {
            GetGO("zero_Bg").SetActive(false);//其他狀況可以把底圖關掉
        }
    }

    /// <summary>
    /// 顯示要升級的總需求
    /// </summary>
    public void SetNum_need(int iOwnedNum, int iNeedNum)
    {
        CloseAllNum();
        GetGO("ItemNum").gameObject.SetActive(true);


        // Negative inputs are only logged; the values are still displayed.
        if (iOwnedNum < 0)
        {
            Debug.LogError("物品擁有量錯誤：" + iOwnedNum);
        }

        if (iNeedNum < 0)
        {
            Debug.LogError("物品需求量錯誤：" + iNeedNum);
        }

        // Example: owned 3 and need 5 shows the not-enough text "3" followed by "/5". Owned 5 and
        // need 5 counts as enough, since the test is >=.
        GameObject tEnoughGO = null;

        //擁有的物品比需求數量多時，設為藍色
        if (iOwnedNum >= iNeedNum)
        {
            tEnoughGO = GetGO("chip_Text_Enough");
        }
        else//少時，設為紅色
        {
            tEnoughGO = GetGO("chip_Text_NotEnough");
        }

        tEnoughGO.SetActive(true);
        tEnoughGO.GetComponent<Text>().text = iOwnedNum.ToString();

        GetGO("chip_Text_MonthorNum").SetActive(true);
        GetGO("chip_Text_MonthorNum").GetComponent<Text>().text = "/" + iNeedNum;
    }

    /// <summary>
    /// 顯示要升級的使用量
    /// </summary>
    public void SetNum_use(int iUseNum, int iOwnedNum)
    {
        CloseAllNum();
        GetGO("ItemNum").gameObject.SetActive(true);


        if (iOwnedNum < 0)
        {
            Debug.LogError("物品擁有量錯誤：" + iOwnedNum);
        }

        if (iUseNum < 0)
        {
            Debug.LogError("物品使用量錯誤：" + iUseNum);
        }

        // Using more than is owned is only logged. The enough text is shown regardless; for
        // example, use 2 and owned 7 displays "2" and "/7".
        if (iUseNum > iOwnedNum)
        {
            Debug.LogError("物品使用量 > 擁有量：" + iUseNum + "/" + iOwnedNum);
        }

        GetGO("chip_Text_Enough").SetActive(true);
        GetGO("chip_Text_Enough").GetComponent<Text>().text = iUseNum.ToString();

        GetGO("chip_Text_MonthorNum").SetActive(true);
        GetGO("chip_Text_MonthorNum").GetComponent<Text>().text = "/" + iOwnedNum;
    }

    #region 其他功能介面

    public void SetCheckStatus(bool iShow)
    {
        GetGO("CheckStatus").SetActive(iShow);
    }

    /// <summary>
    /// activeInHierarchy is false whenever a parent is inactive, even if CheckStatus itself was
    /// switched on.
    /// </summary>
    public bool IsCheckStatus()
    {
       return GetGO("CheckStatus").activeInHierarchy;
    }

    public void SetSelectStatus(bool iShow)
    {
        GetGO("select_Status").SetActive(iShow);
    }

    /// <summary>
    /// LineStatus is not in eEquipControls, so Awake leaves its initial state untouched.
    /// </summary>
    public void Set_FateStatus(bool iShow)
    {
        GetGO("LineStatus").SetActive(iShow);
    }

    public bool IsSelectStatus()
    {
       return GetGO("select_Status").activeInHierarchy;
    }

    public int GetItemID()
    {
        return m_Item.itemID;
    }

    #endregion

    /// <summary>加上高亮特效</summary>
    public void SetHighlightPartical()
    {
        string tPartielcName = string.Empty;

        // Gold is checked first, so it gets the gold particle even if it also compares at or above
        // Purple. Qualities below Purple get no particle.
        if (m_Item.eQuality == eQualityTypeData.Gold)
        {
            tPartielcName = "Particle_Gold";
        }
        else if (m_Item.eQuality >= eQualityTypeData.Purple)
        {
            tPartielcName = "Particle_Purple";
        }

        if (!string.IsNullOrEmpty(tPartielcName))
        {
            // Each call clones the named template under the quality box root, so repeated calls
            // add further copies.
            GameObject tParticle = GameObject.Instantiate(GetGO(tPartielcName)) as GameObject;
            tParticle.SetActive(true);
            Utility.AddChild(tParticle, m_QuilityBoxRoot,false);
        }
    }

    public void SetDarkState(bool iIsDark)
    {
        GetGO("Dark").SetActive(iIsDark);
    }
}
