/*
 * Drives one HUD panel for a stage path point. SetPointEvent must run first. It resolves the
 * eSectionGo children into mSectionGos by name and sets the UIFollowTarget's target and its game
 * and 2D cameras. It then applies the section's stars, chest state and special drop icon. The
 * show, close and NEW methods after that only toggle entries of mSectionGos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 關卡路線HUM介面
/// </summary>
public class StageAreaPathUIHUD : MainUIBase
{
    /// <summary>
    /// The code indexes mSectionGos by these values. EnumToStringArray lists the names without None
    /// and Max, so index i of mSectionGos must be the child named by value i. Each name must match
    /// a child object's name.
    /// </summary>
    private enum eSectionGo
    {
        None = -1,

        Box = 0,            //按鈕
        New = 1,            //NEW提示
        StarRoot = 2,       //星星階段
        Item = 3,           //圖片
        Chest_lock = 4,     //寶箱鎖起來
        Chest_open_all = 5, //寶箱打開 已經撿過的
        Chest_empty = 6,    //寶箱打開 還沒撿過
        Star_1_Light = 7,
        Star_2_Light = 8,
        Star_3_Light = 9,
        Level_Item = 10,    //關卡道具圖

        Max
    }

    private GameObject[] mSectionGos;
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 取得enum陣列字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private string[] EnumToStringArray<T>()
    {
        // Drops any name whose lowercase form is none or max, so only the real child names reach
        // GetGOs.
        List<string> _StringItemList = new List<string>();

        string[] _enums = Enum.GetNames(typeof(T));

        foreach (string _item in _enums)
        {
            if (_item == null)
            {
                continue;
            }

            string _itemLowStr = _item.ToString().ToLower();

            if (_itemLowStr != "none" && _itemLowStr != "max")
            {
                _StringItemList.Add(_item.ToString());
            }
        }
        return _StringItemList.ToArray();
    }

    #region 設定關卡點事件

    private UIFollowTarget mHud;

    private StageSectionData mSectionData;

    public void SetPointEvent(GameObject iTarget, Camera iGameCamera, StageSectionData iSection)
    {
        // Every other public method indexes mSectionGos, so they all depend on this line having
        // run.
        mSectionGos = GetGOs(transform, EnumToStringArray<eSectionGo>());
        mHud = GetComponent<UIFollowTarget>();
        this.mSectionData = iSection;

        // Without a UIFollowTarget nothing is assigned to follow, but the section visuals below
        // are still set.
        if (mHud != null)
        {
            mHud.target = iTarget.transform;
            mHud.uiCamera = Singleton<CameraModule>.Ins.Camera2D;
            mHud.gameCamera = iGameCamera;

            mHud.enabled = true;
        }
        // The starCount entries light the stars, mapBonusState is cast to the chest enum, and
        // chgToObjID chooses the drop icon.
        SetStarStatus(this.mSectionData.starCount);
        SetChestBoxStatus((StageModule.eMapRewardType)mSectionData.mapBonusState);
        SetSpecialDropItem((int)this.mSectionData.chgToObjID);

    }

    /// <summary>
    /// Hides indexes 0 to 3, which are Box, New, StarRoot and Item. The chests, the single stars
    /// and Level_Item are left as they are.
    /// </summary>
    public void SetCloseAllObj()
    {
        mSectionGos[0].SetActive(false);
        mSectionGos[1].SetActive(false);
        mSectionGos[2].SetActive(false);
        mSectionGos[3].SetActive(false);
    }

    /// <summary>
    /// 顯示全部
    /// </summary>
    public void SetShowAllObj(bool iIsSimple = true)
    {
        // Everything is hidden first so that only the chosen set shows. The simple view shows
        // StarRoot only, and the full view shows Box, StarRoot and Item. New stays hidden in both
        // cases.
        SetCloseAllObj();
        if (iIsSimple)
        {
            mSectionGos[2].SetActive(true);
        }
        else
        {
            mSectionGos[0].SetActive(true);
            mSectionGos[2].SetActive(true);
            mSectionGos[3].SetActive(true);
        }
    }

    #endregion


    /// <summary>
    /// 設定是不是新的
    /// </summary>
    /// <param name="iStatus"></param>
    public void SetNewStatus(bool iStatus)
    {
        mSectionGos[(int)eSectionGo.New].SetActive(iStatus);
    }

    /// <summary>
    /// Entry i lights the star at index 7 + i when it is positive, so [1, 1, 0] lights Star_1 and
    /// Star_2 and hides Star_3. The 7 + i mapping assumes at most three entries.
    /// </summary>
    private void SetStarStatus(List<int> iStarStatus)
    {
        for (int i = 0; i < iStarStatus.Count; i++)
        {
            mSectionGos[7 + i].SetActive(iStarStatus[i] > 0);
        }
    }

    /// <summary>
    /// 設定寶箱狀態
    /// </summary>
    /// <param name="iRewardType"></param>
    private void SetChestBoxStatus(StageModule.eMapRewardType iRewardType)
    {
        // All three chests are hidden first, so at most one shows. Any other reward type leaves
        // them all hidden and only logs.
        mSectionGos[(int)eSectionGo.Chest_empty].SetActive(false);
        mSectionGos[(int)eSectionGo.Chest_lock].SetActive(false);
        mSectionGos[(int)eSectionGo.Chest_open_all].SetActive(false);

        if (iRewardType == StageModule.eMapRewardType.Lock)
        {
            mSectionGos[(int)eSectionGo.Chest_lock].SetActive(true);
        }
        else if (iRewardType == StageModule.eMapRewardType.BeginReceive)
        {
            mSectionGos[(int)eSectionGo.Chest_open_all].SetActive(true);
        }
        else if (iRewardType == StageModule.eMapRewardType.EndReceive)
        {
            mSectionGos[(int)eSectionGo.Chest_empty].SetActive(true);
        }
        else
        {
            Debug.Log("沒有寶箱喔~!!");
        }
    }

    private void SetSpecialDropItem(int iID)
    {

        // Removes earlier icons from Level_Item before a new one is added. Destroy takes effect at
        // the end of the frame, so childCount does not shrink while the loop runs.
        if (mSectionGos[(int)eSectionGo.Level_Item].transform.childCount > 0)
        {
            for (int i = 0; i < mSectionGos[(int)eSectionGo.Level_Item].transform.childCount; i++)
            {
                Destroy(mSectionGos[(int)eSectionGo.Level_Item].transform.GetChild(i).gameObject);
            }
        }

        // The category of the ID picks which icon loader runs, and each loader adds its icon under
        // Level_Item when its callback fires. An ID that matches no category only logs a warning.
        if (ExtendFunction.IsItem(iID))
        {
            Item _item = new Item((Int32)iID);

            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (iItem, iItemIcon) =>
            {
                Utility.AddChild(iItemIcon.gameObject, mSectionGos[(int)eSectionGo.Level_Item], false);
            }
            );
        }
        else if (ExtendFunction.IsEquip(iID))
        {
            Equip _equip = new Equip((Int32)iID, 1);

            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_equip, (iEquip, iEquipIcon) =>
           {
               Utility.AddChild(iEquipIcon.gameObject, mSectionGos[(int)eSectionGo.Level_Item], false);
           }
           );
        }
        else if (ExtendFunction.IsGem(iID))
        {
        }
        else if (ExtendFunction.IsRoleMain(iID))
        {
            RoleMain _role = new RoleMain((Int32)iID);

            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (iRoleMain, iRoleMainIcon) =>
            {
                iRoleMainIcon.SetIconType_Role(false);
                Utility.AddChild(iRoleMainIcon.gameObject, mSectionGos[(int)eSectionGo.Level_Item], false);
            }
            ,false,true);
        }
        else if (ExtendFunction.IsCostumes(iID))
        {
            Costume _costume = new Costume(iID, 0, eCostumeState.have);

            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (iCostum, iCostumIcon) =>
            {
                Utility.AddChild(iCostumIcon.gameObject, mSectionGos[(int)eSectionGo.Level_Item], false);
            }
            );
        }
        else
        {
            Debug.LogWarning("It cant handle for setting id : " + iID);
        }
    }
}
