/*
 * Reward preview window for a draw machine, with role, equip and item tabs that feed one looping
 * vertical scroll list. Awake finds the child objects by their eRewardUI names, sets up the scroll
 * with Reward_item as the cell template, and wires the tab and close clicks and the texts.
 * InitReviewObject must come after Awake. It fetches preview data for the machine, cached per
 * machine, shows only tabs that have entries and selects the first non-empty one. Choosing a tab
 * swaps m_lzt_PreviewRewardObj and refills the scroll. OnElementUpdate fills each visible cell
 * through the nested DrawRewardElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;



public class DrawCardReward_UIView : MainUIBase {
    /// <summary>
    /// Values index m_layout_RewardUI, which Awake fills from these names minus Null and Max, so
    /// Btn_Item (0) is the first name looked up.
    /// </summary>
    public enum eRewardUI { Null = -1, Btn_Item, Btn_Equip, Btn_Hero, mask, Reward_item, Close_Btn, Club_Btns, Max, }
    enum eRewardType { RoleReward, EquipReward, ItemReward, None, }



    GameObject[] m_layout_RewardUI;


    LoopVerticalScrollRect m_scroll_Reward;

    PreviewModule.PreviewObjData m_drawReward;
    List<PreviewModule.PreviewBase> m_lzt_PreviewRewardObj;
    ListDictionary m_lztDic_rewardData;


    /// <summary>
    /// Starts at None, so the first tab click always counts as a page change.
    /// </summary>
    eRewardType m_lastRType = eRewardType.None;


    #region override
    public override void OnCreateUISend(params object[] iObject)
    {
        

    }

    public override void OnEscKeyCalled() {
        OnUIDismiss(() => DesrtoyUIView_MySelf());
    }

    public override void OnDirectlyCloseThisUI() {
        Destroy(gameObject);
    }

    public override void OnUIMessage(params object[] iObject) {

    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject) {

    }
    #endregion

    /// <summary>
    /// Drops the names "none", "max" and "null" in any letter case; for eRewardUI it yields seven
    /// names, Btn_Item through Club_Btns.
    /// </summary>
    string[] EnumToStringArray<T>() {
        var tempLzt_EnmTip = new List<string>();

        foreach (var officialTip in Enum.GetNames(typeof(T))) {
            if (officialTip == null)
                continue;

            var tempEnumValue = officialTip.ToString().ToLower();
            if (tempEnumValue != "none" && tempEnumValue != "max" && tempEnumValue != "null") {
                tempLzt_EnmTip.Add(officialTip.ToString());
            }
        }

        return tempLzt_EnmTip.ToArray();
    }

    public void Awake() {
        m_layout_RewardUI = GetGOs(gameObject.transform, EnumToStringArray<eRewardUI>());
        // The guard keeps the scroll from being set up twice. The template is hidden, and
        // OnElementUpdate activates each cell it fills.
        if (m_scroll_Reward == null) {
            m_layout_RewardUI[(int)eRewardUI.Reward_item].SetActive(false);

            // The template carries DrawRewardElement so cells built from it have the component
            // that OnElementUpdate reads.
            var tempSubUI = m_layout_RewardUI[(int)eRewardUI.Reward_item].GetorAddComponent<DrawRewardElement>();

            m_scroll_Reward = m_layout_RewardUI[(int)eRewardUI.mask].GetorAddComponent<LoopVerticalScrollRect>();
            if (m_scroll_Reward != null) {
                m_scroll_Reward.InitLoopScrollRect(m_layout_RewardUI[(int)eRewardUI.Reward_item], OnElementUpdate);
            }
        }


        // Each tab passes its own eRewardType to the shared page-change handler.
        SetClickComponent(m_layout_RewardUI[(int)eRewardUI.Btn_Hero],
                          OnClick_ChangeRewardPage, eRewardType.RoleReward);
        SetClickComponent(m_layout_RewardUI[(int)eRewardUI.Btn_Equip],
                          OnClick_ChangeRewardPage, eRewardType.EquipReward);
        SetClickComponent(m_layout_RewardUI[(int)eRewardUI.Btn_Item],
                          OnClick_ChangeRewardPage, eRewardType.ItemReward);

        GetGO(transform, "Text_Title").SetText(eGameText.UIPhrase.DrawCardUI.reward_preview);
        GetGO(m_layout_RewardUI[(int)eRewardUI.Btn_Hero].transform, "Checkmark_Text").SetText(eGameText.UIPhrase.DrawCardUI.role_reward);
        GetGO(m_layout_RewardUI[(int)eRewardUI.Btn_Equip].transform, "Checkmark_Text").SetText(eGameText.UIPhrase.DrawCardUI.equip_reward);
        GetGO(m_layout_RewardUI[(int)eRewardUI.Btn_Item].transform, "Checkmark_Text").SetText(eGameText.UIPhrase.DrawCardUI.item_reward);


        // In iPhone X mode the scroll content is drawn at 90% in x and y.
        if (TeldatiaDefineStatic.IsiPhoneXMode && m_scroll_Reward != null) {
            m_scroll_Reward.content.transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 0f);
        }
        
        // The close button takes the same dismiss-then-destroy path as the escape key.
        m_layout_RewardUI[(int)eRewardUI.Close_Btn].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    private void Start() {
        UIInitEnd();
    }

    #region 接口
    /// <summary>
    /// tempIsShowOn carries "a tab is already selected" through the three calls. Example: with no
    /// roles, 3 equips and 5 items, the role tab is hidden, the equip tab is turned on and shown,
    /// and the item tab is visible but off.
    /// </summary>
    public void InitReviewObject(DrawMachine iDrawMachineData) {
        m_drawReward = GetPreviewObjDataBy(iDrawMachineData);

        bool tempIsShowOn = false;
        tempIsShowOn = OnSettingRewardTypeBtn(m_layout_RewardUI[(int)eRewardUI.Btn_Hero], m_drawReward.Lzt_PreviewRole, eRewardType.RoleReward, tempIsShowOn);
        tempIsShowOn = OnSettingRewardTypeBtn(m_layout_RewardUI[(int)eRewardUI.Btn_Equip], m_drawReward.Lzt_PreviewEq, eRewardType.EquipReward, tempIsShowOn);
        tempIsShowOn = OnSettingRewardTypeBtn(m_layout_RewardUI[(int)eRewardUI.Btn_Item], m_drawReward.Lzt_PreviewItem, eRewardType.ItemReward, tempIsShowOn);
    }
    #endregion

    /// <summary>
    /// Returns true once this tab or any earlier one has entries, so only the first non-empty tab
    /// gets selected.
    /// </summary>
    bool OnSettingRewardTypeBtn(GameObject iSwitchRewardTypePageBtn, IList iList, eRewardType iRewardType, bool iIsShowOn) {
        bool tempBool = iList.Count > 0;

        iSwitchRewardTypePageBtn.SetActive(tempBool);

        if (iIsShowOn == false && tempBool) {
            iSwitchRewardTypePageBtn.GetComponent<Toggle>().isOn = true;
            OnSettingRewardType(iRewardType);
        }
        else {
            // Tabs that are hidden, or that follow the selected one, are forced off.
            iSwitchRewardTypePageBtn.GetComponent<Toggle>().isOn = false;
        }

        if (iIsShowOn) { return iIsShowOn; }
        return tempBool;
    }

    BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId) {
        var tempBtnEvent = iClickGo.GetorAddComponent<BtnClickEvent>();

        if (tempBtnEvent.InputID != iInputId) {
            tempBtnEvent.InputID = iInputId;
        }

        return tempBtnEvent;
    }
    void SetClickComponent<T>(GameObject iClickGo, Action<T> iClickAction, T iSwitchData, string iInputId = "-1") {
        // The click's bool argument is ignored; only the bound reward type reaches the handler.
        GetClickBtn_AndSetInputId(iClickGo, iInputId).SetBtnClick_CallWithCustomObj(iSwitchData, (bool iBool, T iData) => {
            iClickAction.Invoke(iData);
        }, iInputId);
    }


    /// <summary>
    /// iIdx indexes the current tab's list; totalCount was set to that list's count, which keeps it
    /// in range.
    /// </summary>
    void OnElementUpdate(Transform iElmtTrans, int iIdx) {
        if (iElmtTrans.gameObject.activeSelf == false) {
            iElmtTrans.gameObject.SetActive(true);
        }

        iElmtTrans.GetComponent<DrawRewardElement>().SetDrawReward(m_lzt_PreviewRewardObj[iIdx]);
    }

    void OnClick_ChangeRewardPage(eRewardType iRType) {
        PlaySE("01_ClickInto");
        // Clicking the tab already shown only plays the click sound.
        if (m_lastRType != iRType) {
            OnSettingRewardType(iRType);
        }
    }

    void OnSettingRewardType(eRewardType iRType) {
        m_lastRType = iRType;
        m_lzt_PreviewRewardObj = GetPreviewLzt(iRType);

        m_scroll_Reward.totalCount = m_lzt_PreviewRewardObj.Count;
        // Rebuilds the visible cells starting from element 0 of the new list.
        m_scroll_Reward.RefillCells(0);
    }

    
    //偵測是否已做過外觀預覽的處理
    PreviewModule.PreviewObjData GetPreviewObjDataBy(DrawMachine iDrawMachine) {
        // Results are cached per DrawMachine key, so a repeat call for the same machine skips
        // PreviewModule and returns the first fetched data.
        if (m_lztDic_rewardData == null) {
            m_lztDic_rewardData = new ListDictionary();
        }

        if (!m_lztDic_rewardData.Contains(iDrawMachine)) {
            var tempObjData = PreviewModule.Ins.GetDrawCardReward(iDrawMachine.MachineID);
            m_lztDic_rewardData.Add(iDrawMachine, tempObjData);
            return tempObjData;
        }

        return m_lztDic_rewardData[iDrawMachine] as PreviewModule.PreviewObjData;
    }
    List<PreviewModule.PreviewBase> GetPreviewLzt(eRewardType ieRewardType) {
        if (ieRewardType == eRewardType.ItemReward) return m_drawReward.Lzt_PreviewItem;
        else if (ieRewardType == eRewardType.EquipReward) return m_drawReward.Lzt_PreviewEq;
        else if (ieRewardType == eRewardType.RoleReward) return m_drawReward.Lzt_PreviewRole;

        // Any other type, such as None, gives a fresh empty list.
        return new List<PreviewModule.PreviewBase>();
    }



    /// <summary>
    /// Cell component of the reward list that pairs an icon holder with a name text.
    /// </summary>
    public class DrawRewardElement : SubUIBase {
        private CacheIcon_SubUI m_cacheIcon_SubUI;
        private GameObject m_txt_Name;


        private void Awake() {
            m_txt_Name = GetGO("Text_name");
            // Each cell adds its own CacheIcon_SubUI to its Item_root child.
            m_cacheIcon_SubUI = GetGO("Item_root").AddComponent<CacheIcon_SubUI>();
        }


        #region 接口
        public void SetDrawReward(PreviewModule.PreviewBase iDrawReward) {
            // The name is set only once the icon is ready; role icons also get long-press entry
            // into the library.
            m_cacheIcon_SubUI.SetIcon(iDrawReward, (IconBase iIconBase) => {
                if (iIconBase is RoleMainIcon) {
                    ((RoleMainIcon)iIconBase).LongPressEnterLibary();
                }

                m_txt_Name.SetText(iDrawReward.ToString());
            });
        }
        #endregion
    }
}
