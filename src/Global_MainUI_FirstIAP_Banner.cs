/*
 * Shows a popup listing first-purchase rewards, with a button that opens the store. Start looks up
 * the reward rows for a configured reward ID and clones a template row under a content root for
 * each one. SetIcon fills each row, choosing item, equip or costume handling by the kind of ID and
 * parenting the icon through a callback. A toggle saves a 0/1 flag in player prefs and then closes
 * the popup. The store button and the toggle are hidden when a given tutorial can trigger or a
 * store view already exists, and UIInitEnd runs last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using P31RestKit;

public class Global_MainUI_FirstIAP_Banner : MainUIBase
{
    /// <summary>
    /// Assigned in Start. SetBtnState uses it, so SetBtnState must run after Start.
    /// </summary>
    GameObject m_checkSwitchBtn;
    #region Override function

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    /// <summary>
    /// Destroys its own GameObject directly, while OnEscKeyCalled closes through
    /// DesrtoyUIView_MySelf.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        GameObject.Destroy(this.gameObject);
    }
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
    }

    // Use this for initialization
    void Start()
    {
        // Fetches the OtherRewardData rows keyed by otherRewardID, using the configured
        // first-purchase reward value. Each row becomes one cloned entry.
        List<OtherRewardData> rewardData = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<OtherRewardData>>(ExcelEnum.OtherRewardData.otherRewardID,
        GetOtherSettingValue(eOtherSettings.FirstIAP_rewardID));

        GameObject iconRoot = GetGO("contentCopy");
        GameObject listObj = GetGO("List");

        GetGO("Close_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            OnEscKeyCalled();
        };
        GetGO("Close_Btn").GetComponent<BtnClickEvent>().InputID = "1";

        ExtendFunction.SetText(GetGO("Tip_Text"),
            GetGameText(eGameText.UIPhrase.Iap.firstIAP_tip));

        for (int i = 0; i < rewardData.Count; i++)
        {
            GameObject iconObj = null;

            // Clones are activated explicitly, so the template's own active state does not affect
            // them.
            iconObj = GameObject.Instantiate(listObj);
            Utility.AddChild(iconObj, iconRoot);
            iconObj.SetActive(true);

            SetIcon(rewardData[i].chgToObjID, rewardData[i].minAmount, iconObj);
        }

        GameObject btnGO = GetGO("Iap_Btn");
        btnGO.SetActive(true);
        btnGO.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
            // The loading overlay is shown before the store is created and is hidden in the
            // creation callback.
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", (iap) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            });
        };

        ExtendFunction.SetText(GetGO(btnGO.transform, "Text"),
            GetGameText(eGameText.UIPhrase.SpecialWord.value));

        ExtendFunction.SetText(GetGO("Display_Text"),
            GetGameText(eGameText.UIPhrase.Global.today_not_show));
        GameObject _checkBtn = GetGO("Check");
        // The check mark shows only when the stored value is exactly 1. Any other value, such as
        // 0, hides it.
        _checkBtn.SetActive(Singleton<PlayerPrefsModule>.Ins.GetInt(eSetItem.isLoginIapBannerFristOpen.ToString()) == 1);

        m_checkSwitchBtn = GetGO("Display");
        m_checkSwitchBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => {
            // Flips the check and saves the new state: hidden becomes shown and stores 1, shown
            // becomes hidden and stores 0. The popup then closes, so one click both saves the
            // choice and dismisses the popup.
            _checkBtn.SetActive(!_checkBtn.activeSelf);
            int check = (_checkBtn.activeSelf == true) ? 1 : 0;
            Singleton<PlayerPrefsModule>.Ins.SetInt(eSetItem.isLoginIapBannerFristOpen.ToString(), check);
            OnEscKeyCalled();
        };
        m_checkSwitchBtn.GetComponent<BtnClickEvent>().InputID = "1";
        // If the tutorial can trigger, or a store view is already open, both the purchase button
        // and the toggle are hidden.
        if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000014) ||
            FindObjectOfType<IAPStore_UIView>() != null)
        {
            btnGO.SetActive(false);
            m_checkSwitchBtn.SetActive(false);
        }
        UIInitEnd();
    }

    public void SetBtnState()
    {
        // Hides the toggle from outside this class. It needs Start to have assigned the field.
        m_checkSwitchBtn.SetActive(false);
    }
    #endregion
    #region SetData function    

    private void SetIcon(int iIconID, int iAmount, GameObject iListObje)
    {
        int iconID = iIconID;
        int amount = iAmount;
        GameObject iIconUI = GetGO(iListObje.transform, "IconRoot");
        GameObject itemNameText = GetGO(iListObje.transform, "Item_Name_Text");
        GameObject numText = GetGO(iListObje.transform, "NumText");
        string iName = string.Empty;

        // Only the item, equip and costume branches set a name and icon. Gem and role-main IDs
        // return early and leave both texts untouched. Unknown IDs fall through with an empty name
        // but still get the amount text.
        if (iconID.IsItem())
        {
            //設定物品圖釋與物品名稱
            Item tmpItem = new Item(iconID, amount);
            if (tmpItem.ItemDataSetting == null)
            {
                Debug.LogWarning("Item=>沒有對應此ID的資料 : " + iconID);
                return;
            }
            iName = tmpItem.Name;

            Singleton<GlobalIconModule>.Ins.GetItemIcon(tmpItem, (Item iItem, ItemIcon iItemIcon) =>
            {
                // If the icon root is null by the time the callback runs, the new icon is
                // destroyed instead of being parented.
                if (iIconUI == null && iItemIcon.gameObject != null)
                {
                    GameObject.DestroyObject(iItemIcon.gameObject);
                    return;
                }

                Utility.AddChild(iItemIcon.gameObject, iIconUI);
            });
        }
        else if (iconID.IsEquip())
        {
            //設定裝備圖釋與裝備名稱
            Equip tmpEquip = new Equip(iconID, 1);
            // The equip is built with amount 1 whatever iAmount is, but the amount text below
            // still shows iAmount.
            if (tmpEquip.EquipDataSetting == null)
            {
                Debug.LogWarning("裝備=>沒有對應此ID的資料 : " + iconID);
                return;
            }
            iName = tmpEquip.Name;
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(tmpEquip, (Equip iEquip, EquipIcon iEquipIcon) =>
            {
                if (iIconUI == null && iEquipIcon.gameObject != null)
                {
                    GameObject.DestroyObject(iEquipIcon.gameObject);
                    return;
                }

                Utility.AddChild(iEquipIcon.gameObject, iIconUI);
            });
        }
        else if (iconID.IsGem())
        {
            //寶珠
            Debug.LogWarning("目前無寶珠資料");
            return;
        }
        else if (iconID.IsRoleMain())
        {
            //角色
            Debug.LogWarning("不會直接給一整隻角色,只會給碎片!");
            return;
        }
        else if (iconID.IsCostumes())
        {
            // Costumes come from CostumeModule rather than being constructed here, so name and
            // icon depend on its data.
            Costume tmpCostume = Singleton<CostumeModule>.Ins.GetCostume(iconID);
            if (tmpCostume.CostumesDataSetting == null)
            {
                Debug.LogWarning("時裝=>沒有對應此ID的資料 : " + iconID);
                return;
            }
            iName = tmpCostume.CostumesDataSetting.name;
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(tmpCostume, (Costume iCostume, CostumeIcon iCostumeIcon) =>
            {
                if (iIconUI == null && iCostumeIcon.gameObject != null)
                {
                    GameObject.DestroyObject(iCostumeIcon.gameObject);
                    return;
                }

                Utility.AddChild(iCostumeIcon.gameObject, iIconUI);
            });
        }
        else
        {
            Debug.LogWarning("It cant handle for setting id : " + iconID);
        }

        ExtendFunction.SetText(itemNameText, iName);
        // iAmount is the single format argument to the localized pattern. An amount of 5 puts 5
        // into that pattern's placeholder.
        ExtendFunction.SetText(numText, string.Format(GetGameText(eGameText.UIPhrase.Global.multiplyOne), iAmount));
    }

    #endregion
}
