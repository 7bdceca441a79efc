/*
 * Applies the server's gain and spend payloads to the client data modules and returns only what
 * actually changed. It also turns settings rows into item descriptions, role icons, skill usage
 * tags, quality-coloured text and frame ids, and opens a few shared dialogs.
 * SetToDataModule_ReturnDiff does the writing. AddGetObjBeforeCostObj merges each list of payloads
 * with Convert.GetObjClassMany_to_One and writes the gain batch before the cost batch, so the
 * total after spending is the one that stays. GetItemDescription builds on GetAmountOnSetting. The
 * icon, skill and chase checks only read data, and Check_FiveStarDialog and UniversalErrorCode
 * show their dialogs through GlobalUIModule.
 */
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

namespace RPSUtility
{
    /// <summary>
    /// 共用的遊戲邏輯: putting what the server says was gained or spent into the modules, item
    /// descriptions, role icons and skill features.
    /// </summary>
    public static class Logic
    {
        #region 獲得 / 消耗寫入模塊
        /// <summary>
        /// 伺服器給的獲得或消耗物件寫入各模塊。道具給的是目前的總數，裝備、角色、時裝是新的或
        /// 更新後的資料。回傳實際的差異: items with the amount gained (a spent item has a
        /// negative amount), the new equipment, the new roles, the new costumes and the gems.
        /// </summary>
        public static GetObjClass SetToDataModule_ReturnDiff(GetObjClass iGetObj)
        {
            // The returned diff is never null: a null input gives an empty diff, so callers can
            // loop over its lists without checking.
            GetObjClass _diff = new GetObjClass();
            if (iGetObj == null) { return _diff; }

            foreach (ItemClass _itemClz in iGetObj.itemList)
            {
                // SetItemAmmount gets the server's total and returns the change. For example,
                // holding 5 when the server says 8 gives 3, and a server total of 2 gives -3. A
                // change of zero is dropped, so the diff holds only items that moved.
                int _diffAmount = Singleton<ItemModule>.Ins.SetItemAmmount(_itemClz);
                if (_diffAmount != 0)
                {
                    // The diff item carries the signed change in itemAmount, not the server's
                    // total.
                    _diff.itemList.Add(new ItemClass() { itemSid = _itemClz.itemSid, itemID = _itemClz.itemID, itemAmount = _diffAmount });
                }
            }

            foreach (EquipClass _equipClz in iGetObj.equipList)
            {
                // Only equipment for which SetServerEquip returns true is reported, and the diff
                // holds the same object that was passed in.
                if (Singleton<EquipModule>.Ins.SetServerEquip(_equipClz))
                {
                    _diff.equipList.Add(_equipClz);
                }
            }

            foreach (RoleClass _roleClz in iGetObj.roleList)
            {
                // Ownership must be read before SetServerRole. Once that call runs the role is
                // owned, and every role would look old.
                bool _isNew = !Singleton<RoleMainModule>.Ins.IsOwnedRolebySID(_roleClz.roleSid);
                Singleton<RoleMainModule>.Ins.SetServerRole(_roleClz);
                if (_isNew)
                {
                    _diff.roleList.Add(_roleClz);
                }
            }

            foreach (CostumeClass _costumeClz in iGetObj.costumeList)
            {
                // A costume is added and reported only when its serial id is unknown. One already
                // owned is neither written again nor reported.
                if (Singleton<CostumeModule>.Ins.GetCostumeBySerialID(_costumeClz.costumeSid) == null)
                {
                    Singleton<CostumeModule>.Ins.AddCostume(_costumeClz.costumeSid, _costumeClz.costumeID);
                    _diff.costumeList.Add(_costumeClz);
                }
            }

            // Gems are not written to any module here; they pass straight into the diff.
            _diff.gemList.AddRange(iGetObj.gemList);
            return _diff;
        }

        /// <summary>
        /// 先寫入獲得，再寫入消耗 (同一個道具拿到又被花掉時，消耗後的總數為準)，回傳獲得的差異
        /// </summary>
        public static GetObjClass AddGetObjBeforeCostObj(List<GetObjClass> iGetList, List<GetObjClass> iCostList)
        {
            // For example, holding 10, with a gain payload of 15 and a cost payload of 12: the
            // gain diff of +5 is returned, and the cost write leaves the total at 12.
            GetObjClass _gain = SetToDataModule_ReturnDiff(Convert.GetObjClassMany_to_One(iGetList));
            // The cost diff is thrown away, so the caller sees only the gains.
            SetToDataModule_ReturnDiff(Convert.GetObjClassMany_to_One(iCostList));
            return _gain;
        }
        #endregion

        #region 道具說明
        /// <summary>
        /// 道具設定的數值: the compose amount of an equipment piece, otherwise the item's effect
        /// value (ItemEffectValueData), 0 when it has none.
        /// </summary>
        public static int GetAmountOnSetting(Item iItem)
        {
            // An equipment piece first looks for its EquipFragmentData row. If it has none, it
            // falls through to the effect value lookup.
            if (iItem.IsEquipPieces())
            {
                EquipFragmentData _fragment = Singleton<SettingsModule>.Ins.GetSettingsData<EquipFragmentData>().Find(iRow => iRow.itemID == iItem.itemID);
                if (_fragment != null) { return _fragment.materialAmount; }
            }
            // Find takes the first row whose itemID matches. No row and a row whose value is 0
            // both give 0.
            ItemEffectValueData _effect = Singleton<SettingsModule>.Ins.GetSettingsData<ItemEffectValueData>().Find(iRow => iRow.itemID == iItem.itemID);
            return _effect != null ? _effect.value : 0;
        }

        /// <summary>
        /// This overload is for callers that don't need the number; the value is still computed.
        /// </summary>
        public static string GetItemDescription(Item iItem)
        {
            int _amountOnSetting;
            return GetItemDescription(iItem, out _amountOnSetting);
        }

        /// <summary>道具說明，其中的 {0} 填入道具設定的數值</summary>
        public static string GetItemDescription(Item iItem, out int iOut_AmountOnSetting)
        {
            iOut_AmountOnSetting = GetAmountOnSetting(iItem);
            string _description = iItem.ItemDataSetting.itemDescription;
            // The format runs only when the text contains "{0}". For example, "Restores {0} HP"
            // with a value of 50 gives "Restores 50 HP".
            return _description.Contains("{0}") ? string.Format(_description, iOut_AmountOnSetting) : _description;
        }
        #endregion

        #region 角色 / 技能
        /// <summary>
        /// 角色頭像: the last of the info's three icons whose starting quality the role has
        /// reached.
        /// </summary>
        public static string RoleMainData_ToIconAssetId(RoleMainData iRoleMainData)
        {
            // icon1 is the fallback and is used without the asset check.
            RoleInfoData _info = iRoleMainData.info;
            string _assetID = _info.icon1_AssetId;
            // Icon 2 is checked before icon 3, so a qualifying icon 3 overrides icon 2. For
            // example, with icon2 starting at quality 3 and icon3 at 5, quality 4 gives icon2 and
            // quality 6 gives icon3. If icon 3 qualifies but its id is not set, icon 2 stays.
            if (iRoleMainData.quality >= _info.icon2_begineUsedQuality && IsAssetSet(_info.icon2_AssetId))
            {
                _assetID = _info.icon2_AssetId;
            }
            if (iRoleMainData.quality >= _info.icon3_begineUsedQuality && IsAssetSet(_info.icon3_AssetId))
            {
                _assetID = _info.icon3_AssetId;
            }
            return _assetID;
        }

        private static bool IsAssetSet(string iAssetID)
        {
            // Null, empty and "-1" all count as no asset.
            return !string.IsNullOrEmpty(iAssetID) && iAssetID != "-1";
        }

        /// <summary>
        /// 主動技的特性: breaking the target interrupts it, knocking it down, away or up starts a
        /// combo, a combo hit ends one.
        /// </summary>
        public static List<eActiveSkillType> GetSkillUsageType(Skill iActiveSkill)
        {
            List<eActiveSkillType> _types = new List<eActiveSkillType>();
            // A null skill or missing effect data gives an empty list, never null.
            if (iActiveSkill == null || iActiveSkill.GetSkillEffectData() == null) { return _types; }

            foreach (SkillEffect _effect in iActiveSkill.GetSkillEffectData())
            {
                // Null effects and effects without a type are skipped.
                if (_effect == null || _effect.effectType == null) { continue; }
                eSkillEffectTypeData _type = _effect.effectType.GetSkillEffectByEnum();
                eActiveSkillType _usage;
                if (_type == eSkillEffectTypeData.Break) { _usage = eActiveSkillType.Interup; }
                else if (_type == eSkillEffectTypeData.KnockDown || _type == eSkillEffectTypeData.KnockAway || _type == eSkillEffectTypeData.KnockFly) { _usage = eActiveSkillType.StartCombo; }
                else if (_type == eSkillEffectTypeData.ComboDmg) { _usage = eActiveSkillType.EndCombo; }
                else { continue; }

                // Each usage appears once, in the order first met. For example, the effects
                // KnockDown, KnockFly and ComboDmg give [StartCombo, EndCombo].
                if (!_types.Contains(_usage)) { _types.Add(_usage); }
            }
            return _types;
        }

        /// <summary>依品質上色的名稱</summary>
        public static string ToQualityColorText(eQualityTypeData ieQuality, string iText)
        {
            eGameText.UIPhrase.TextColor _color;
            // The quality is passed through Convert.GeteQualityDataBy before the switch. Any
            // result other than Green, Blue, Purple or Gold is shown in TipWhite.
            switch (RPSUtility.Convert.GeteQualityDataBy(ieQuality))
            {
                case eQualityTypeData.Green: _color = eGameText.UIPhrase.TextColor.TipeGreen; break;
                case eQualityTypeData.Blue: _color = eGameText.UIPhrase.TextColor.TipBlue; break;
                case eQualityTypeData.Purple: _color = eGameText.UIPhrase.TextColor.TipPurple; break;
                case eQualityTypeData.Gold: _color = eGameText.UIPhrase.TextColor.Yellow; break;
                default: _color = eGameText.UIPhrase.TextColor.TipWhite; break;
            }
            // The colour phrase from settings is the format string, and iText fills its {0}.
            return string.Format(Singleton<SettingsModule>.Ins.GetGameText(_color), iText);
        }
        #endregion

        #region 追擊
        /// <summary>
        /// 追擊效果: the combo damage and the element combos that follow up a starter effect (the
        /// overload, obliterate, explode, broken freeze, light and dark combos of every grade). They
        /// may hit a target that is falling dead and get the awake combo bonus.
        /// </summary>
        public static bool IsChaseComboEffect(SkillEffect iEffect)
        {
            if (iEffect == null || iEffect.effectType == null)
            {
                return false;
            }
            eSkillEffectTypeData _type = iEffect.effectType.GetSkillEffectByEnum();
            // ComboDmg matches directly. The others match by enum name prefix, so any member whose
            // name starts with one of these prefixes counts, and renaming a member changes the
            // result.
            if (_type == eSkillEffectTypeData.ComboDmg)
            {
                return true;
            }
            string _name = _type.ToString();
            return _name.StartsWith("Overload") || _name.StartsWith("Obliterate") || _name.StartsWith("Explode")
                || _name.StartsWith("BrokenFreeze") || _name.StartsWith("LightCombo") || _name.StartsWith("DarkCombo");
        }
        #endregion

        #region 共用
        /// <summary>後台(Web 管理員)上傳的圖檔名稱轉成下載網址</summary>
        public static string BackEndFileName_convertTo_URL(string iFileName_with_Extension)
        {
            // No separator is added; the file name is appended as given.
            return RPS_ProjectSettings.BackEndPic_URL + iFileName_with_Extension;
        }

        /// <summary>品質外框的資源ID，例：GeneralFrame_Blue</summary>
        public static string GetGeneralFrameAssetID(eQualityTypeData ieQuality)
        {
            // The quality is normalised first. For example, Blue gives "GeneralFrame_Blue".
            return "GeneralFrame_" + RPSUtility.Convert.GeteQualityDataBy(ieQuality).ToString();
        }

        /// <summary>帳號是否有一個以上的伺服器可以選擇</summary>
        public static bool IsMultipleServer()
        {
            AccountClientInfoLoginRes_ClientForm _res = Singleton<AccountModule>.Ins.LastRes_AccountClientInfoLoginRes;
            // Returns false when there is no login response yet, no server list, or exactly one
            // server.
            return _res != null && _res.allServerList != null && _res.allServerList.Count > 1;
        }

        /// <summary>
        /// 詢問玩家給五星好評：伺服器開啟此功能、玩家等級達到設定(AskGiveFiveStar_AccountLv)且尚未給過時，
        /// 確定後開啟商店頁面並記錄不再詢問。
        /// </summary>
        public static void Check_FiveStarDialog()
        {
            // A non-zero flag skips the dialog. The flag is set only in the OK callback, so a
            // player who declines can be asked again on a later call.
            if (!FunctionStatusForReview.isAskGiveFiveStar || UnityEngine.PlayerPrefs.GetInt(RPS_Const.GiveFiveStar_PlayerPrefsKey, 0) != 0)
            {
                return;
            }

            // The required account level comes from the OtherSettingsData row for
            // AskGiveFiveStar_AccountLv.
            int _needLv = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.AskGiveFiveStar_AccountLv).value;
            if (Singleton<PlayerModule>.Ins.lv < _needLv)
            {
                return;
            }

            SettingsModule _settings = Singleton<SettingsModule>.Ins;
            Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(_settings.GetGameText(eGameText.DialogSentence.title_system), _settings.GetGameText(eGameText.DialogSentence.message_give_five_star), () =>
            {
                // The flag is saved before the store URL opens.
                UnityEngine.PlayerPrefs.SetInt(RPS_Const.GiveFiveStar_PlayerPrefsKey, 1);
                UnityEngine.Application.OpenURL(RPS_ProjectSettings.GetDownloadURL());
            });
        }

        /// <summary>伺服器共用錯誤碼的提示(背包已滿等)</summary>
        public static void UniversalErrorCode(eErrorCodeType ieErrorCode)
        {
            SettingsModule _settings = Singleton<SettingsModule>.Ins;
            string _message;
            switch (ieErrorCode)
            {
                case eErrorCodeType.ITEM_BAG_FULL: _message = _settings.GetGameText(eGameText.DialogSentence.message_item_bag_full); break;
                case eErrorCodeType.EQUIP_BAG_FULL: _message = _settings.GetGameText(eGameText.DialogSentence.message_equip_bag_full); break;
                case eErrorCodeType.GEM_BAG_FULL: _message = _settings.GetGameText(eGameText.DialogSentence.message_gem_bag_full); break;
                // An unknown code shows the generic data error text with the number appended, for
                // example that text followed by 1234.
                default: _message = _settings.GetGameText(eGameText.DialogSentence.message_data_error) + (int)ieErrorCode; break;
            }
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_settings.GetGameText(eGameText.DialogSentence.title_system), _message);
        }
        #endregion
    }
}
