/*
 * Records which passive destinies are complete because the player owns every role they name, and
 * reports which equipment-type destinies are active for a role's gear. Awake loads the destiny
 * settings and clears the completed list. SceanReturnNew then scans every owned role's destinies,
 * moves newly satisfied ones into that list and returns only those just added.
 * InitAllDestiny_Status runs that scan and discards the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Role_NewDestinyModule : DataModuleBase
{
    /// <summary>起源的命運設定</summary>
    List<RoleDestinyData> m_list = new List<RoleDestinyData>();
    /// <summary>
    /// Destinies already found complete; SceanReturnNew uses it so each one is reported only once
    /// until the list is rebuilt.
    /// </summary>
    List<RoleDestiny> _aRoleDesComplete = new List<RoleDestiny>();

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    private void Awake()
    {
        CreateAllDestiny_BySettings();
    }

    /// <summary>
    /// (依照設定)建構所有命運資訊
    /// </summary>
    private void CreateAllDestiny_BySettings()
    {
        // Clears the completed list, so the next scan reports every satisfied destiny again.
        _aRoleDesComplete = new List<RoleDestiny>();
        m_list = Singleton<SettingsModule>.Ins.GetSettingsData<RoleDestinyData>();
    }

    /// <summary>
    /// 初始化命運狀態
    /// </summary>
    public void InitAllDestiny_Status()
    {
        SceanReturnNew();
    }

    /// <summary>
    /// 檢查角色擁有的物件與命運物件沒有不同步的異常狀態
    /// </summary>
    /// <returns></returns>
    public List<RoleDestiny> SceanReturnNew()
    {
        // Holds only the destinies newly added in this call; a second call with no newly owned
        // roles returns an empty list.
        List<RoleDestiny> aReturnList = new List<RoleDestiny>();
        // 初始化人物資訊
        List<RoleMain> aryRoleMain = Singleton<RoleMainModule>.Ins.GetAllRole();

        foreach (RoleMain ie in aryRoleMain)
        {
            List<RoleDestiny> aryRDs = ie.GetAllRoleDestiny();
            foreach (RoleDestiny ieRoleDestiny in aryRDs)
            {
                //如果設定到下限，則被動開啟的
                if (ieRoleDestiny.DestinySetting.destinyType == 0)
                {

                    //如果條件符合，ACTIVE
                    if (ieRoleDestiny.DestinySetting.roleID1 == null || (ieRoleDestiny.DestinySetting.roleID1 != null && Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(ieRoleDestiny.DestinySetting.roleID1.roleID)))
                    {
                        // Each of roleID1 to roleID5 must either be unset or name a role the
                        // player owns, and all five must pass. Example: with roleID1 and roleID2
                        // set and the rest null, both of those roles must be owned.
                        if (ieRoleDestiny.DestinySetting.roleID2 == null || (ieRoleDestiny.DestinySetting.roleID2 != null && Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(ieRoleDestiny.DestinySetting.roleID2.roleID)))
                        {
                            if (ieRoleDestiny.DestinySetting.roleID3 == null || (ieRoleDestiny.DestinySetting.roleID3 != null && Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(ieRoleDestiny.DestinySetting.roleID3.roleID)))
                            {
                                if (ieRoleDestiny.DestinySetting.roleID4 == null || (ieRoleDestiny.DestinySetting.roleID4 != null && Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(ieRoleDestiny.DestinySetting.roleID4.roleID)))
                                {
                                    if (ieRoleDestiny.DestinySetting.roleID5 == null || (ieRoleDestiny.DestinySetting.roleID5 != null && Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(ieRoleDestiny.DestinySetting.roleID5.roleID)))
                                    {
                                        // A destiny already recorded is neither added nor returned
                                        // again.
                                        if (!_aRoleDesComplete.Contains(ieRoleDestiny))
                                        {
                                            _aRoleDesComplete.Add(ieRoleDestiny);
                                            aReturnList.Add(ieRoleDestiny);
                                        }

                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        return aReturnList;
    }

    /// <summary>
    /// 依照參數裝備的項目檢查角色的因果(命運) 並且不重複的取出緊急啟動的結果
    /// </summary>
    /// <returns></returns>
    public List<RoleDestiny> GetActiveRoleDestinyBy(RoleMain iTargeRole, List<Equip> iLzt_Equip)
    {
        List<RoleDestiny> aglzt_Ret = new List<RoleDestiny>(5);
        foreach (Equip ie_Equip in iLzt_Equip)
        {
            if (iTargeRole.IsFateGroupEquip(ie_Equip))
            { // 如果這個裝備被認作是命運的群組
                // The inner loop does not depend on which equipment matched, so the result is
                // either empty or all of the role's active equipment-type destinies. Further
                // matching equipment repeats the same additions, which the Contains check filters
                // out, and an empty equipment list gives an empty result.
                foreach (RoleDestiny ie_RoleDestiny in iTargeRole.GetAllRoleDestiny())
                {
                    if (ie_RoleDestiny.IsFateType_Equip())
                    { // 如果啟動是以裝備為命
                        if (ie_RoleDestiny.IsActive() && !aglzt_Ret.Contains(ie_RoleDestiny))
                        { // 如果因果(命運)的狀態是啟動的，並且不在回傳的集合內
                            aglzt_Ret.Add(ie_RoleDestiny);
                        }
                    }
                }
            }
        }
        return aglzt_Ret;
    }
}
