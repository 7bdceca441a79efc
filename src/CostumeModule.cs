/*
 * Keeps the player's costume collection as one Costume entry per settings row, built in Awake as
 * locked entries. SetCostumesState and AddCostume apply server data, giving entries serial IDs and
 * owned (have) or worn (used) states, and UseCostume moves the worn state between a role's
 * costumes. Queries filter the same m_allCostumesList by costume ID, serial ID, owning role or
 * state. wardrobeBuffValue sums owned costumes' properties, and GoToCostumeView chains two network
 * requests before opening the skin shop.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using com.teldatia.game.protobuf;


public class CostumeModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    void Awake()
    {
        // Entries are created once here and later changed in place; no shown method replaces or
        // removes them.
        m_allCostumesList = new List<Costume>();

        // The raw settings rows are kept too, because CheckRoleCustomeType and
        // GetRoleListWithCostume read sale types and owning roles from them.
        m_ResCostumesList = Singleton<SettingsModule>.Ins.GetSettingsData<CostumesData>().ToList<CostumesData>();

        Costume temp_cos=null;
        for (int i = 0; i < m_ResCostumesList.Count;i++)
        {
            // The serial ID stays -1 until SetCostumesState or AddCostume assigns a server serial
            // ID.
            temp_cos = new Costume(m_ResCostumesList[i].costumesID,-1,eCostumeState.locked);
            m_allCostumesList.Add(temp_cos);
        }
    }
    
    /// <summary>
    /// Each server entry matched by costume ID gives that costume its serial ID and a have or used
    /// state. Costumes with no server entry become onsale if either unlock price is not -1.
    /// Otherwise their state is left as it was, which is locked if nothing has changed it since
    /// Awake.
    /// </summary>
    public void SetCostumesState(List<CostumeClass> iStateClassList)
    {
        for (int cs_index = 0; cs_index < iStateClassList.Count; cs_index++)
        {
            for (int i_index = 0; i_index < m_allCostumesList.Count; i_index++)
            {
                if (m_allCostumesList[i_index].costumeID == iStateClassList[cs_index].costumeID)
                {
                    m_allCostumesList[i_index].costumeSID = iStateClassList[cs_index].costumeSid;
                    // For example, a roleSid of -1 gives have, while a roleSid of 12 gives used.
                    if (iStateClassList[cs_index].roleSid < 0)
                    {
                        m_allCostumesList[i_index].costumeState = eCostumeState.have;
                    }
                    else
                    {
                        m_allCostumesList[i_index].costumeState = eCostumeState.used;
                    }
                }
            }
        }

        //設置比完之後，剩下未知的時裝是不是在販售中的時裝
        var onsaleCosList = from x in m_allCostumesList
                            where iStateClassList.FirstOrDefault(y => y.costumeID == x.costumeID) == null
                            select x;
        // The query runs here, scanning iStateClassList once per costume.
        foreach (var c in onsaleCosList)
        {
            if (c.CostumesDataSetting.unlockPrice0 != -1 || c.CostumesDataSetting.unlockPrice1 != -1)
            {
                c.costumeState = eCostumeState.onsale;
            }
        }
    }

    /// <summary>
    /// 取得角色的所有時裝列表
    /// </summary>
    /// <param name="irole"></param>
    /// <returns></returns>
    public List<Costume> GetCostumesByRole(RoleMain irole)
    {
        // Matches on the owner roleID in each costume's settings row; the result is an empty list
        // for a role with no costumes.
        return (from x in m_allCostumesList
                where x.CostumesDataSetting.belongRoleInfo == irole.RoleDataSetting.info.roleID
                select x).ToList();
    }

    /// <summary>
    /// 取得角色目前正在穿著的時裝
    /// </summary>
    public Costume GetACostumeByRole(RoleMain irole)
    {
        List<Costume> allCostumeByRole, usedCostumeByRole;
        allCostumeByRole = GetCostumesByRole(irole);
        // If several of the role's costumes are used, only the first in m_allCostumesList order is
        // returned.
        usedCostumeByRole = (from x in allCostumeByRole
                             where x.costumeState == eCostumeState.used
                             select x).ToList();

        if (usedCostumeByRole.Count > 0)
        {
            return usedCostumeByRole[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 回傳單件時裝
    /// </summary>
    public Costume GetCostume(int iCostumeID)
    {
        // Duplicate IDs can only come from duplicate settings rows, since Awake makes one entry
        // per row. In that case the error is logged and the first match is still returned.
        List<Costume> costumelist = (from x in m_allCostumesList
                                     where x.costumeID == iCostumeID
                                     select x).ToList();

        if (costumelist.Count == 0)
        {
            return null;
        }
        else if (costumelist.Count == 1)
        {
            return costumelist[0];
        }
        else
        {
            UnityEngine.Debug.LogError("背包中存在著2件ID一樣的時裝：" + iCostumeID);
            return costumelist[0];
        }
    }

    public Costume GetCostumeBySerialID(int iCostumeSid)
    {
        // Every locked or on-sale entry still holds -1, so a lookup of -1 can match many entries
        // and take the duplicate branch.
        List<Costume> costumelist = (from x in m_allCostumesList
                                     where x.costumeSID == iCostumeSid
                                     select x).ToList();

        if (costumelist.Count == 0)
        {
            return null;
        }
        else if (costumelist.Count == 1)
        {
            return costumelist[0];
        }
        else
        {
            UnityEngine.Debug.LogError("背包中存在著2件SID一樣的時裝：" + iCostumeSid);
            return costumelist[0];
        }
    }

    /// <summary>
    /// 取得玩家時裝的數量
    /// </summary>
    public int GetPlayerCostumeAmount(int iCostumeID)
    {
        // Counts owned entries only, worn or not; a costume not owned gives 0.
        List<Costume> costumelist = (from x in m_allCostumesList
                                     where x.costumeID == iCostumeID && (x.costumeState == eCostumeState.have || x.costumeState == eCostumeState.used)
                                     select x).ToList();
        return costumelist.Count;
    }

    /// <summary>
    /// Marks the costume with this ID as have and stores its serial ID. If the ID has no entry, or
    /// has several, it only logs.
    /// </summary>
    public void AddCostume(int iCostumeSid, int iCostumeID)
    {
        List<Costume> costumelist = (from x in m_allCostumesList
                                     where x.costumeID == iCostumeID
                                     select x).ToList();

        if (costumelist.Count == 0)
        {
            UnityEngine.Debug.LogError("Settings表中無此件時裝資料");
        }
        else if (costumelist.Count == 1)
        {
            costumelist[0].costumeSID = iCostumeSid;
            costumelist[0].costumeState = eCostumeState.have;
        }
        else
        {
            UnityEngine.Debug.LogError("背包中存在著2件ID一樣的時裝：" + iCostumeID);
        }
    }

    /// <summary>
    /// Equip demotes every used costume of the role to have before marking the chosen one, so one
    /// worn costume remains. The chosen costume is found again by serial ID, so the stored entry is
    /// the one that changes.
    /// </summary>
    public void UseCostume(RoleMain iRole, Costume iCostume, UseActionType actionType)
    {
        if (actionType == UseActionType.Equip)
        {
            List<Costume> roleCostume = GetCostumesByRole(iRole);
            List<Costume> oldCostume = (from _cos in roleCostume
                                        where _cos.costumeState == eCostumeState.used
                                        select _cos).ToList();
            foreach (var cos in oldCostume)
            {
                cos.costumeState = eCostumeState.have;
            }

            GetCostumeBySerialID(iCostume.costumeSID).costumeState = eCostumeState.used;
        }
        else if (actionType == UseActionType.Remove)
        {
            // 不穿時裝了
            GetCostumeBySerialID(iCostume.costumeSID).costumeState = eCostumeState.have;
        }
    }

    /// <summary>
    /// 穿上的時裝之防禦上升加成
    /// </summary>
    /// <returns></returns>
    public List<PropertyTypeWithValue> wardrobeBuffValue(RoleMain iRole, List<int> customeIdList = null)
    {
        // When customeIdList is null, all of the role's costumes count. Otherwise only the listed
        // costumes that also belong to the role count.
        List<PropertyTypeWithValue> summationList = new List<PropertyTypeWithValue>(); ;

        List<Costume> myCostumeList = null;

        if (customeIdList == null)
        {
            myCostumeList = GetCostumesByRole(iRole);
        }
        else
        {
            myCostumeList = (from x in m_allCostumesList
                             where customeIdList.Contains(x.costumeID) && x.CostumesDataSetting.belongRoleInfo == iRole.RoleDataSetting.info.roleID
                             select x).ToList();
        }

        // _tarList is a shared field: each call clears it, refills it and returns that same list.
        // A result kept from an earlier call therefore changes on the next call.
        _tarList.Clear();

        if (myCostumeList == null)
        {
            return _tarList;
        }

        for (int i = 0; i < myCostumeList.Count; i++)
        {
            // Locked and on-sale costumes add nothing, so a role with no owned costume gets an
            // empty list.
            if (myCostumeList[i].costumeState == eCostumeState.have || myCostumeList[i].costumeState == eCostumeState.used)
            {
                var costumCurrentProperty = myCostumeList[i].GetCostumeProperty();
                foreach (PropertyTypeWithValue explore in costumCurrentProperty)
                {
                    IsDuplicatePropertyValue(_tarList, explore); //加入或更新
                }
            }
        }

        foreach (var property in _tarList)
        {
            // Display names are looked up once per distinct property id, after summing.
            property.name = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<PropertyTypeData>(ExcelEnum.PropertyTypeData.propertyTypeId, property.id).name;
        }

        return _tarList;
    }

    public List<Costume> GetAllHaveCostumes(RoleMain role)
    {
        return (from x in GetCostumesByRole(role)
                where x.costumeState == eCostumeState.have || x.costumeState == eCostumeState.used
                select x).ToList();
    }

    /// <summary>
    /// 取得玩家裝備的時裝。回傳null的話表示玩家沒穿衣服。
    /// </summary>
    public Costume GetUsedCostume(RoleMain role)
    {
        var allHaveCostumes = GetAllHaveCostumes(role);

        return (from x in allHaveCostumes
                where x.costumeState == eCostumeState.used
                select x).FirstOrDefault();
    }

    /// <summary>
    ///  該道具如果有相同的話自動進行累加
    /// </summary>
    /// <param name="iContentList">管理道具集的類別</param>
    /// <param name="iValue">哪個道具</param>
    public void IsDuplicatePropertyValue(List<PropertyTypeWithValue> iContentList, PropertyTypeWithValue iValue)
    {
        // For example, with {id 3, value 10} already in the list, passing {id 3, value 5} makes it
        // 15 and adds nothing. An id not yet present appends iValue itself.
        List<PropertyTypeWithValue> sameValue = (from x in iContentList
                                                 where x.id == iValue.id
                                                 select x).ToList();

        if (sameValue.Count == 0)
        {
            iContentList.Add(iValue);
        }
        else
        {
            sameValue[0].value += iValue.value;
        }
    }

    /// <summary>
    /// 要顯示的時裝列表
    /// </summary>
    /// <param name="iCosShowList"></param>
    public void SetCostumeShowList(List<int> iCosShowList)
    {
        // The list is rebuilt in iCosShowList order. An ID with no costume puts a null in it.
        m_ShowList.Clear();

        foreach (int id in iCosShowList)
        {
            m_ShowList.Add(GetCostume(id));
        }
    }

    /// <summary>
    /// 得到要顯示的時裝列表
    /// </summary>
    /// <returns></returns>
    public List<Costume> GetCostumeShowList()
    {
        // Returns the stored list itself, so the caller sees later SetCostumeShowList changes.
        return m_ShowList;
    }

    public RoleMain SelectRole { get; set; }

    /// <summary>
    /// 以品質判斷是否解鎖
    /// </summary>
    /// <param name="iCos"></param>
    /// <returns></returns>
    public sbyte GetUnlockCostumeQuality(Costume iCos)
    {
        // Finds the costume owner's role info, then keeps only the preview roles of that info
        // whose givingSkin is this costume. Exactly one match returns its quality; zero or several
        // matches log and return 0.
        RoleInfoData tarInfo = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleID,iCos.CostumesDataSetting.belongRoleInfo);
        List<RoleMain> roleList = Singleton<PreviewModule>.Ins.GetRoleListByInfo(tarInfo);
        List<RoleMain> tarList = new List<RoleMain>();

        for (int i = 0; i < roleList.Count;i++)
        {
            if (roleList[i].RoleDataSetting.givingSkin != null && roleList[i].RoleDataSetting.givingSkin.costumesID == iCos.costumeID)
            {
                tarList.Add(roleList[i]);
            }
        }

        if (tarList.Count == 0)
        {
            UnityEngine.Debug.LogWarning("查詢不到時裝解鎖的品質");
            return 0;
        }
        else if (tarList.Count == 1)
        {
            return tarList[0].RoleDataSetting.quality;
        }
        else
        {
            UnityEngine.Debug.LogError("查詢到的解鎖品階大於1個");
            return 0;
        }
    }

    public int CheckRoleCustomeType(RoleMain role)
    {
        // Sale tips win over new tips. Rows of types 2 and 3 return ShowSaleTip (1), rows of only
        // type 2 return ShowNewTip (2), and anything else returns 0.
        var release = from x in m_ResCostumesList
                      where x.belongRoleInfo == role.RoleInfoID
                      select x;
        if (release.FirstOrDefault(x=>x.productSalesType == ShowSaleTip) != null || release.FirstOrDefault(x => x.productSalesType == ShowSaleTipWhenNewToo) != null)
        {
            return ShowSaleTip;
        }
        if (release.FirstOrDefault(x => x.productSalesType == ShowNewTip) != null)
        {
            return ShowNewTip;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Once filled on the first call, this cache is never rebuilt, so later changes to the preview
    /// role list are not seen.
    /// </summary>
    List<RoleMain> roleListWithCostume;

    public List<RoleMain> GetRoleListWithCostume()
    {
        if (roleListWithCostume == null)
        {
            var roleList = Singleton<PreviewModule>.Ins.GetAllRoleList();
            roleListWithCostume = (from x in roleList
                                    where m_ResCostumesList.FirstOrDefault(y => y.belongRoleInfo == x.RoleInfoID) != null
                                    select x).ToList();
        }
        return roleListWithCostume;
    }

    /// <summary>
    /// Applies the same filter to the caller's list, without caching.
    /// </summary>
    public List<RoleMain> GetRoleListWithCostume(List<RoleMain> _roleList)
    {
        return (from x in _roleList
                where m_ResCostumesList.FirstOrDefault(y => y.belongRoleInfo == x.RoleInfoID) != null
                select x).ToList();
    }

    public enum UseActionType
    {
        Equip = 0,
        Remove = 1,
    }

    /// <summary>
    /// These are productSalesType values tested by CheckRoleCustomeType; value 3 also counts as a
    /// sale.
    /// </summary>
    public const int ShowSaleTip = 1;
    public const int ShowNewTip = 2;
    public const int ShowSaleTipWhenNewToo = 3;

    List<CostumesData> m_ResCostumesList;
    List<Costume> m_allCostumesList;

    public void GoToCostumeView(RoleMain role = null)
    {
        // The loading view opens first and closes only in the UI creation callback. That callback
        // runs after all costumes, then the show list, have been fetched.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<CostumeNetworkModule>.Ins.GetAllCostume(() =>
        {
            Singleton<CostumeNetworkModule>.Ins.GetCostumeShow(() =>
            {
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<SkinShop_UIView>("SkinShop_Main", (cu) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                }, role);
            });
        });
    }

    List<PropertyTypeWithValue> _tarList = new List<PropertyTypeWithValue>();
    List<Costume> m_ShowList = new List<Costume>();
}
