/*
 * Builds or refreshes one reward icon on this GameObject, choosing an item, equip or role icon by
 * the kind of reward. Callers enter through a SetIcon overload, passing either reward data or a
 * preview reward. The OtherRewardData overload first stores the reward as an ObjClz. Each icon
 * kind is handled by a Cache*Icon_SubUI component fetched through GetorAddComponent. Its
 * completion callback leads to ExecuteOverAction, which records the icon's GameObject and fires
 * the caller's callback once. OnSettingIconActive then shows or hides that recorded object.
 */
using UnityEngine;
using System;

public class CacheIcon_SubUI : SubUIBase {
    class ObjClz {
        public int ObjId, Sid, Amount, Lv, Exp;
    }
    
    GameObject m_iconGO;
    ObjClz m_objClz;


    Action<IconBase> m_createOverAction;


    bool m_isIconActive;

    
    T CacheIconComponent<T>() where T : MonoBehaviour { return gameObject.GetorAddComponent<T>(); }
    void CreateOrUpdateItemIcon(Item iItem, Action<ItemIcon> iCallBackAction = null) {
        // The caller's callback runs before ExecuteOverAction, so an item's amount is already set
        // when the over-action sees the icon.
        CacheIconComponent<CacheItemIcon_SubUI>().SetItemWithFrameEnd(iItem, (ItemIcon iItemIcon) => { 
            if (iCallBackAction != null) { 
                iCallBackAction.Invoke(iItemIcon);
            }
            ExecuteOverAction(iItemIcon);
        } );
    }

    void CreateOrUpdateEquipIcon(Equip iEquip) {
        CacheIconComponent<CacheEquipIcon_SubUI>().SetEquip(iEquip, (EquipIcon iEqIcon) => {
            // The equip icon shows the equipment's own level (equipLV).
            iEqIcon.SetLv(iEquip.equipLV);
            ExecuteOverAction(iEqIcon);
        } );
    }

    void CreateOrUpdateRoleIcon(RoleMain iRoleMain) {
        CacheIconComponent<CacheRoleIcon_SubUI>().SetRole(iRoleMain, (RoleMainIcon iRoleIcon) => {
            iRoleIcon.SetIconType_Role(false);
            ExecuteOverAction(iRoleIcon);
        } );
    }

    void ExecuteOverAction(IconBase iIconBase) {
        // Kept so OnSettingIconActive can toggle the icon later; until the first callback arrives
        // it stays null and only the flag is stored.
        m_iconGO = iIconBase.gameObject;

        if (m_createOverAction != null) {
            m_createOverAction.Invoke(iIconBase);
            // Cleared after firing so a later icon callback fires no stale action; each SetIcon
            // call installs a new one, which may be null.
            m_createOverAction = null;
        }
    }



    /// <summary>
    /// Any field not passed stays -1.
    /// </summary>
    ObjClz CreateObjClz(int iObjId, int iSid = -1, int iAmount = -1, int iLv = -1, int iExp = -1) {
        return new ObjClz() {
            ObjId = iObjId, Sid = iSid, Amount = iAmount, Lv = iLv, Exp = iExp
        };
    }

    void SetObjClz(ObjClz iObjClz) { m_objClz = iObjClz; }
    void SetObjClz(OtherRewardData iOtherRewardData) {
        // Amount comes from maxAmount, Lv is fixed at 1 and Exp at 0; Sid is left at -1.
        SetObjClz(CreateObjClz(iOtherRewardData.chgToObjID, iAmount: iOtherRewardData.maxAmount, iLv: 1, iExp: 0));
    }
    void SetIconData(OtherRewardData iOtherRewardData) {
        SetObjClz(iOtherRewardData);
    }

    void SetCreateOverAction(Action<IconBase> iCreateOverAction) { m_createOverAction = iCreateOverAction; }
    

    public void SetIcon(OtherRewardData iOtherRewardData, Action<IconBase> iAction = null) {
        SetIconData(iOtherRewardData);
        SetCreateOverAction(iAction);

        int tempID = m_objClz.ObjId;

        // An id that is none of item, equip or role creates no icon, so the over-action never runs
        // and m_iconGO is unchanged.
        if (tempID.IsItem()) {
            // The item is built with 0, and the stored Amount is then applied to the icon through
            // SetNum.
            CreateOrUpdateItemIcon(new Item(tempID, 0),
                (ItemIcon iItemIcon) => { iItemIcon.SetNum(m_objClz.Amount); });
        }
        else if (tempID.IsEquip()) {
            CreateOrUpdateEquipIcon(new Equip(tempID, 1));
        }
        else if (tempID.IsRoleMain()) {
            CreateOrUpdateRoleIcon(new RoleMain(tempID));
        }
    }


    //预览奖励
    public void SetIcon(PreviewModule.PreviewBase iPreviewReward, Action<IconBase> iAction = null) {
        // This overload leaves m_objClz untouched; the preview object supplies the reward
        // directly.
        SetCreateOverAction(iAction);

        if (iPreviewReward is PreviewModule.PreviewItem) { CreateOrUpdateItemIcon(((PreviewModule.PreviewItem)iPreviewReward).ToReward()); }
        else if (iPreviewReward is PreviewModule.PreviewEq) { CreateOrUpdateEquipIcon(((PreviewModule.PreviewEq)iPreviewReward).ToReward()); }
        else if (iPreviewReward is PreviewModule.PreviewRole) { CreateOrUpdateRoleIcon(((PreviewModule.PreviewRole)iPreviewReward).ToReward()); }
    }
    

    #region 接口
    public void OnSettingIconActive(bool iIsActive) {
        // Unity's bool test on the GameObject is false for both null and destroyed objects.
        if (m_iconGO) { m_iconGO.SetActive(iIsActive); }

        // The flag is stored even when no icon exists yet, so IsIconActive reports the requested
        // state.
        m_isIconActive = iIsActive;
    }

    public bool IsIconActive() { return m_isIconActive; }
    #endregion
}
