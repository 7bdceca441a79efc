/*
 * Shows the costume shop list for the role passed to OnCreateUISend, which is kept as SelectRole
 * on the shared CostumeModule, so it outlasts this view. Start and every OnUpdateUI rebuild the
 * whole list from the module. The selected role's owned costumes come first, then each on-sale
 * costume not yet listed, matched by costumeID. A row can only be clicked when the costume belongs
 * to the selected role and is owned. The click equips or removes the costume and then rebuilds the
 * list, so the owned and worn marks refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 時裝商店(SkinShop_Main)：上架中的時裝(CostumeModule.GetCostumeShowList)與所選角色擁有的時裝，
/// 標示已擁有、穿著中；點選所選角色擁有的時裝可穿上或脫下
/// OnCreateUISend 的第一個參數為所選的角色(可為 null)
/// </summary>
public class SkinShop_UIView : ClosableMainUIBase
{
    private CostumeModule m_costumeModule;
    private GameObject m_listMain;
    private GameObject m_listSample;

    public override void OnCreateUISend(params object[] iObject)
    {
        m_costumeModule = Singleton<CostumeModule>.Ins;
        // A missing or non-RoleMain first argument leaves SelectRole null; the list then shows
        // only on-sale costumes and no row can be clicked.
        m_costumeModule.SelectRole = (iObject.Length > 0) ? iObject[0] as RoleMain : null;
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetList();
    }

    void Awake()
    {
        m_listMain = GetGO(GetGO("SkinShop_Mask").transform, "content");
        m_listSample = GetGO(GetGO("SkinShop_Mask").transform, "ListCopy");
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency, eCurrencyType.Coin_Costume, eCurrencyType.Diamond);
        SetList();
        this.UIInitEnd();
    }

    private List<Costume> GetShowCostumes()
    {
        List<Costume> _costumes = new List<Costume>();
        RoleMain _role = m_costumeModule.SelectRole;
        if (_role != null)
        {
            _costumes.AddRange(m_costumeModule.GetAllHaveCostumes(_role));
        }
        foreach (Costume _costume in m_costumeModule.GetCostumeShowList())
        {
            if (_costume != null && !_costumes.Exists(_iCostume => _iCostume.costumeID == _costume.costumeID))
            {
                _costumes.Add(_costume);
            }
        }
        return _costumes;
    }

    private void SetList()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // walks every old row.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        RoleMain _role = m_costumeModule.SelectRole;
        Costume _usedCostume = _role != null ? m_costumeModule.GetUsedCostume(_role) : null;

        foreach (Costume _costume in GetShowCostumes())
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            GetGO(_listObj.transform, "Name_Text").SetText(_costume.CostumesDataSetting.name);
            GetGO(_listObj.transform, "Price_Text").SetText(_costume.GetSaleCost().ToString());

            // Owned covers both the have and used states; used is one kind of owned here.
            bool _isHave = _costume.costumeState == eCostumeState.have || _costume.costumeState == eCostumeState.used;
            // Worn is judged from the role's current costume rather than costumeState, so with no
            // selected role no row shows the worn mark.
            bool _isUsed = _usedCostume != null && _usedCostume.costumeID == _costume.costumeID;
            GetGO(_listObj.transform, "Have").SetActive(_isHave);
            GetGO(_listObj.transform, "Used").SetActive(_isUsed);

            GameObject _iconRoot = GetGO(_listObj.transform, "IconRoot");
            // The icon is attached to this row's IconRoot whenever the module delivers it.
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (Costume iCostume, CostumeIcon iCostumeIcon) =>
            {
                Utility.AddChild(iCostumeIcon.gameObject, _iconRoot);
            });

            // 只能替所選角色穿上他擁有的時裝
            bool _isRoleCostume = _role != null && _isHave && _costume.GetRoleMain() != null && _costume.GetRoleMain().RoleInfoID == _role.RoleInfoID;
            if (_isRoleCostume)
            {
                Costume _clickCostume = _costume;
                _listObj.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                    // _isUsed was fixed when the row was built: clicking a worn costume removes
                    // it, and clicking any other one equips it. SetList then redraws every row
                    // with the new state.
                    m_costumeModule.UseCostume(_role, _clickCostume, _isUsed ? CostumeModule.UseActionType.Remove : CostumeModule.UseActionType.Equip);
                    SetList();
                };
            }
        }
    }
}
