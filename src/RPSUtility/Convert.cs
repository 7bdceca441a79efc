/*
 * Converts between protobuf classes and the game's own objects: skill-level arrays and roles,
 * item, equipment, costume and gem lists, rarity and quality colours, merged or settings-built
 * reward packets, rounding helpers and client-side copies of login packets. Conversions keyed by
 * an item ID look up settings rows through SettingsModule by primary key. Several methods are
 * extension methods, so callers can chain them on protocol lists. The skill and reward helpers
 * work as pairs: ToSkillLvArray and ToSkillClz convert in opposite directions, and
 * AddToGetObjClass builds the entries that ToCostumeList and the role constructors later read.
 */
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

namespace RPSUtility
{
    /// <summary>
    /// 轉換: protocol classes to the game's objects (roles, items, equipment, costumes, gems) and
    /// back, settings rows to reward packets, pieces to what they make.
    /// </summary>
    public static class Convert
    {
        #region 角色
        /// <summary>技能等級 (9 個技能欄位，依 SkillEnum.eSkillType 排列)</summary>
        public static int[] ToSkillLvArray(SkillClass iSkillClz)
        {
            // Every slot starts at 1, so a null SkillClass, and any slot with no server field,
            // keeps level 1.
            int[] _lv = new int[RoleMain.SKILL_SLOT_COUNT];
            for (int i = 0; i < _lv.Length; i++) { _lv[i] = 1; }
            if (iSkillClz == null) { return _lv; }

            // Each server level passes through ToSkillLv; for example, an activeSkillLV of 0
            // becomes 1 and an activeSkillLV of 4 stays 4.
            _lv[(int)SkillEnum.eSkillType.active] = ToSkillLv(iSkillClz.activeSkillLV);
            _lv[(int)SkillEnum.eSkillType.loop] = ToSkillLv(iSkillClz.loopSkillLV);
            _lv[(int)SkillEnum.eSkillType.passive1] = ToSkillLv(iSkillClz.passive1SkillLV);
            _lv[(int)SkillEnum.eSkillType.passive2] = ToSkillLv(iSkillClz.passive2SkillLV);
            _lv[(int)SkillEnum.eSkillType.awake] = ToSkillLv(iSkillClz.awakeningSkillLV);
            // The awakening sub skill follows the awakening skill.
            _lv[(int)SkillEnum.eSkillType.awakeSub] = _lv[(int)SkillEnum.eSkillType.awake];
            return _lv;
        }

        /// <summary>A level the server leaves at 0 is the starting level 1.</summary>
        private static int ToSkillLv(int iServerLv)
        {
            // Any value at or below 0, negatives included, becomes 1.
            return iServerLv > 0 ? iServerLv : 1;
        }

        /// <summary>新角色的技能等級 (全部為 1)</summary>
        public static SkillClass ToDefaultSkillClz()
        {
            // There is no awakening sub-skill field; on reading, that slot is copied from the
            // awakening level.
            return new SkillClass() { activeSkillLV = 1, loopSkillLV = 1, passive1SkillLV = 1, passive2SkillLV = 1, awakeningSkillLV = 1 };
        }

        private static SkillClass ToSkillClz(RoleMain iRole)
        {
            // This is the reverse of ToSkillLvArray; the awakeSub slot is dropped because
            // ToSkillLvArray rebuilds it from awake.
            int[] _lv = iRole.GetSkillLvArray();
            return new SkillClass()
            {
                activeSkillLV = _lv[(int)SkillEnum.eSkillType.active],
                loopSkillLV = _lv[(int)SkillEnum.eSkillType.loop],
                passive1SkillLV = _lv[(int)SkillEnum.eSkillType.passive1],
                passive2SkillLV = _lv[(int)SkillEnum.eSkillType.passive2],
                awakeningSkillLV = _lv[(int)SkillEnum.eSkillType.awake],
            };
        }

        public static RoleClass ToRoleClass(RoleMain iRole)
        {
            // Exp is carried over, but ToLvConstruct ignores it; only ToRoleMain_ExpConstruct
            // builds a role from the whole RoleClass.
            return new RoleClass()
            {
                roleSid = iRole.serialID,
                roleID = iRole.RoleMainID,
                roleStar = iRole.StarLv,
                roleExp = iRole.Exp,
                roleLV = iRole.Level,
                skillsLV = ToSkillClz(iRole),
            };
        }

        public static List<RoleClass> ToRoleClass(List<RoleMain> iRoles)
        {
            return iRoles.Select(iRole => ToRoleClass(iRole)).ToList();
        }

        /// <summary>以等級建立的角色 (排行、獎勵等只給等級的角色資料)</summary>
        public static RoleMain ToLvConstruct(this RoleClass iRoleClz)
        {
            // The role is built from star, level and skill levels with the default elite value, so
            // the sent experience plays no part.
            return new RoleMain(iRoleClz.roleSid, iRoleClz.roleID, iRoleClz.roleStar, iRoleClz.roleLV, ToSkillLvArray(iRoleClz.skillsLV), RoleMain.GetDefault_Elite());
        }

        public static List<RoleMain> ToRoleMain_LvConstruct(this List<RoleClass> iRoleClzs)
        {
            return iRoleClzs.Select(iRoleClz => iRoleClz.ToLvConstruct()).ToList();
        }

        /// <summary>以經驗建立的角色</summary>
        public static List<RoleMain> ToRoleMain_ExpConstruct(List<RoleClass> iRoleClzs)
        {
            return iRoleClzs.Select(iRoleClz => new RoleMain(iRoleClz)).ToList();
        }

        /// <summary>角色碎片對應的角色資訊</summary>
        public static RoleInfoData ToRoleInfo(Item iRolePiece)
        {
            // The role info is the row whose roleShred equals the piece's itemID.
            return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleShred, iRolePiece.itemID);
        }

        /// <summary>角色碎片對應的初始角色 (預覽)</summary>
        public static RoleMain ToRoleMain(Item iRolePiece)
        {
            return RoleMain.GetInitialRole(ToRoleInfo(iRolePiece));
        }

        /// <summary>角色屬性(元素)的圖示</summary>
        public static string ToElementTypeAsset(RoleMain iRole)
        {
            return iRole.RoleDataSetting.element.elementAssetId;
        }

        /// <summary>只有職業(不含屬性)的徽章圖示: the job icon without its element part</summary>
        public static string ToSingleJobBadgeAsset(RoleMain iRole)
        {
            // Removes the {ele} placeholder from the job icon name; for example, a name of
            // job_{ele} becomes job_.
            return iRole.InfoSetting.jobType.jobicon.Replace("{ele}", string.Empty);
        }

        /// <summary>能力評分 (0 到 100) 的等級圖示: S 90 以上, A 75, B 60, C 40, 其餘 D</summary>
        public static string ToAbilityQualityColor(int iRadarValue)
        {
            // Each threshold is inclusive: 90 gives S, 89 gives A, 74 gives B, 59 gives C and 39
            // gives D. Values outside 0 to 100 still resolve to S or D.
            string _grade = iRadarValue >= 90 ? "S" : iRadarValue >= 75 ? "A" : iRadarValue >= 60 ? "B" : iRadarValue >= 40 ? "C" : "D";
            return "AbilityQuality_" + _grade;
        }

        /// <summary>角色的碎片 (背包內的數量)</summary>
        public static Item ToItem(RoleMain iRole)
        {
            return Singleton<ItemModule>.Ins.GetItem(iRole.InfoSetting.roleShred);
        }
        #endregion

        #region 道具 / 裝備 / 時裝 / 寶石
        /// <summary>裝備碎片可以合成的裝備</summary>
        public static EquipData ToEquipData(Item iEquipPiece)
        {
            // When no fragment row matches the item ID, the result is null.
            EquipFragmentData _fragment = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<EquipFragmentData>(ExcelEnum.EquipFragmentData.itemID, iEquipPiece.itemID);
            return _fragment != null ? _fragment.outputTargetEquip : null;
        }

        public static List<Item> ToItemList(this List<ItemClass> iItemClzs)
        {
            return iItemClzs.Select(iItemClz => new Item(iItemClz)).ToList();
        }

        public static List<Equip> ToEquipList(this List<EquipClass> iEquipClzs)
        {
            return iEquipClzs.Select(iEquipClz => new Equip(iEquipClz)).ToList();
        }

        public static List<Costume> ToCostumeList(List<CostumeClass> iCostumeClzs)
        {
            // A costume whose roleSid is below 0 is owned but not worn (have); any other roleSid
            // means a role wears it (used). AddToGetObjClass uses -1 for new costumes.
            return iCostumeClzs.Select(iCostumeClz => new Costume(iCostumeClz.costumeID, iCostumeClz.costumeSid, iCostumeClz.roleSid < 0 ? eCostumeState.have : eCostumeState.used)).ToList();
        }

        public static List<Gemstone> ToGemstoneList(List<GemClass> iGemClzs)
        {
            // Depends on Gemstone defining a conversion from GemClass.
            return iGemClzs.Select(iGemClz => (Gemstone)iGemClz).ToList();
        }

        public static ItemClass ToPacketClz(Item iItem)
        {
            return new ItemClass() { itemSid = iItem.serialID, itemID = iItem.itemID, itemAmount = iItem.amount };
        }

        public static EquipClass ToPacketClz(Equip iEquip)
        {
            return new EquipClass() { equipSid = iEquip.numberSerialID, equipID = iEquip.equipID, equipLV = iEquip.equipLV, roleSid = iEquip.roleSid };
        }
        #endregion

        #region 品質
        /// <summary>角色碎片的角色資質 (碎片對應角色的初始角色)</summary>
        public static RoleQualificationData ToQualification(ItemData iRolePiece)
        {
            // The chain runs from piece to role info (by roleShred), to that role's initial
            // RoleMainData, to its qualification.
            RoleInfoData _info = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleShred, iRolePiece.itemID);
            RoleMainData _initial = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID, _info.initialRoleMainID);
            return _initial.roleQualification;
        }

        /// <summary>資質稀有度的顏色: N 白、R 綠、SR 藍、SSR 紫、UR 與 LR 金</summary>
        public static eQualityTypeData GeteQualityTypeBy(RoleQualificationData iQualification)
        {
            // N, and any rarity not listed, falls to White.
            switch (iQualification.eRear)
            {
                case eRear.R: return eQualityTypeData.Green;
                case eRear.SR: return eQualityTypeData.Blue;
                case eRear.SSR: return eQualityTypeData.Purple;
                case eRear.UR:
                case eRear.LR: return eQualityTypeData.Gold;
                default: return eQualityTypeData.White;
            }
        }

        /// <summary>品質的顏色: 各階(例 Purple_Two)歸到它的顏色(Purple)</summary>
        public static eQualityTypeData GeteQualityDataBy(eQualityTypeData iQuality)
        {
            // Depends on enum order: each colour's tiers sit between that colour and the next one
            // up. For example, Purple_Two is at least Purple and below Gold, so it returns Purple.
            if (iQuality >= eQualityTypeData.Gold) return eQualityTypeData.Gold;
            if (iQuality >= eQualityTypeData.Purple) return eQualityTypeData.Purple;
            if (iQuality >= eQualityTypeData.Blue) return eQualityTypeData.Blue;
            if (iQuality >= eQualityTypeData.Green) return eQualityTypeData.Green;
            return eQualityTypeData.White;
        }

        /// <summary>
        /// 抽卡結果的卡背: one per role (its rarity), equipment and item got; the draw's bonus item
        /// is not a card.
        /// </summary>
        public static List<BackGround> ToCardBackGround(GetObjClass iGetObj, ItemData iBonusItem)
        {
            // Cards come in order: roles first, then equipment, then items.
            List<BackGround> _cards = new List<BackGround>();
            foreach (RoleClass _roleClz in iGetObj.roleList)
            {
                // Only the role ID is read; the card's rarity comes from a fresh RoleMain built
                // with that ID.
                RoleMain _role = new RoleMain(_roleClz.roleID);
                _cards.Add(new BackGround() { IsRole = true, eRear = _role.eRear, ObjID = _roleClz.roleID });
            }
            foreach (EquipClass _equipClz in iGetObj.equipList)
            {
                Equip _equip = new Equip(_equipClz.equipID);
                // Each EquipClass is a single piece, so every equipment card has Amount 1.
                _cards.Add(new BackGround() { IsEquip = true, eQualityType = _equip.eQuality, ObjID = _equipClz.equipID, Amount = 1 });
            }
            foreach (ItemClass _itemClz in iGetObj.itemList)
            {
                // Every item stack with the bonus item's ID is skipped, not only the first.
                if (iBonusItem != null && iBonusItem.itemID == _itemClz.itemID) { continue; }
                Item _item = new Item(_itemClz.itemID, _itemClz.itemAmount);
                _cards.Add(new BackGround() { ItemClz = _itemClz, eQualityType = _item.eQuality, ObjID = _itemClz.itemID, Amount = _itemClz.itemAmount });
            }
            return _cards;
        }
        #endregion

        #region GetObjClass
        /// <summary>多個獲得物件合併成一個</summary>
        public static GetObjClass GetObjClassMany_to_One(this List<GetObjClass> iGetObjClzs)
        {
            // An empty input list gives an empty GetObjClass; all entries are appended into this
            // one object.
            GetObjClass _one = new GetObjClass();
            foreach (GetObjClass _getObj in iGetObjClzs)
            {
                GetObjClass_Merge(_one, _getObj);
            }
            return _one;
        }

        /// <summary>把 iAdd 的內容加到 iTarget</summary>
        public static void GetObjClass_Merge(GetObjClass iTarget, GetObjClass iAdd)
        {
            // Lists are appended as they are; two stacks of the same item stay as two separate
            // entries.
            iTarget.roleList.AddRange(iAdd.roleList);
            iTarget.itemList.AddRange(iAdd.itemList);
            iTarget.equipList.AddRange(iAdd.equipList);
            iTarget.costumeList.AddRange(iAdd.costumeList);
            iTarget.gemList.AddRange(iAdd.gemList);
        }

        /// <summary>關卡獎勵設定 (最大數量) 轉成獲得物件</summary>
        public static GetObjClass ToGetObjClass(this List<StageRewardData> iRewards)
        {
            GetObjClass _getObj = new GetObjClass();
            foreach (StageRewardData _reward in iRewards)
            {
                // Null rows are skipped, and each reward uses its maximum amount.
                if (_reward != null) { AddToGetObjClass(_getObj, _reward.chgToObjID, _reward.maxAmount); }
            }
            return _getObj;
        }

        /// <summary>獎勵設定 (最大數量) 轉成獲得物件</summary>
        public static GetObjClass ToGetObjClass(this List<OtherRewardData> iRewards)
        {
            GetObjClass _getObj = new GetObjClass();
            foreach (OtherRewardData _reward in iRewards)
            {
                if (_reward != null) { AddToGetObjClass(_getObj, _reward.chgToObjID, _reward.maxAmount); }
            }
            return _getObj;
        }

        private static void AddToGetObjClass(GetObjClass iGetObj, int iObjID, int iAmount)
        {
            // The ID's type decides the shape of the entry; an ID matching none of these types
            // adds nothing.
            if (iObjID.IsItem())
            {
                // An item becomes one entry carrying the amount, while equipment and gems become
                // one entry per unit; for example, an amount of 3 gives three EquipClass entries.
                iGetObj.itemList.Add(new ItemClass() { itemID = iObjID, itemAmount = iAmount });
            }
            else if (iObjID.IsEquip())
            {
                for (int i = 0; i < iAmount; i++) { iGetObj.equipList.Add(new EquipClass() { equipID = iObjID }); }
            }
            else if (iObjID.IsRoleMain())
            {
                // A role or costume reward adds a single entry and ignores the amount. A role
                // starts at star -1, level 1 and default skill levels.
                iGetObj.roleList.Add(new RoleClass() { roleID = iObjID, roleStar = -1, roleLV = 1, skillsLV = ToDefaultSkillClz() });
            }
            else if (iObjID.IsCostumes())
            {
                // A roleSid of -1 makes ToCostumeList mark the costume as owned but not worn.
                iGetObj.costumeList.Add(new CostumeClass() { costumeID = iObjID, roleSid = -1 });
            }
            else if (iObjID.IsGem())
            {
                for (int i = 0; i < iAmount; i++) { iGetObj.gemList.Add(new GemClass() { gemID = iObjID, gemLV = 1 }); }
            }
        }
        #endregion

        #region 數值 / 帳號封包
        /// <summary>無條件捨去成整數，例：45.6 → 45</summary>
        public static int RoundDownToInt(float iValue)
        {
            // Floors toward negative infinity, so 45.6 becomes 45 and -1.5 becomes -2.
            return UnityEngine.Mathf.FloorToInt(iValue);
        }

        /// <summary>無條件進位成整數，例：45.2 → 46</summary>
        public static int RoundUpToInt(double iValue)
        {
            // Rounds up toward positive infinity before the cast, so 45.0 stays 45 and -1.5
            // becomes -1.
            return (int)System.Math.Ceiling(iValue);
        }

        /// <summary>萬分比轉百分比，例：1250 → 12.5</summary>
        public static float TENMILLToPercent(int iTenThousandths)
        {
            // Float division keeps the fraction: 1250 becomes 12.5 and 5 becomes 0.05.
            return iTenThousandths / 100f;
        }

        /// <summary>登入帳號封包轉成 Client 保存的格式</summary>
        public static AccountClientInfoLoginPacket_ClientForm AccountClientInfoLoginPacket_To_ClientForm(AccountClientInfoLoginPacket iPacket)
        {
            // Copies the fields one by one into the client-side form that is saved.
            return new AccountClientInfoLoginPacket_ClientForm()
            {
                deviceID = iPacket.deviceID,
                socialAccountType = iPacket.socialAccountType,
                passWord = iPacket.passWord,
                customAccount = iPacket.customAccount,
                socialAccount = iPacket.socialAccount,
                deviceModel = iPacket.deviceModel,
                osVersion = iPacket.osVersion,
                clientVersion = iPacket.clientVersion,
                channelPlatformType = iPacket.channelPlatformType,
                advertisementID = iPacket.advertisementID,
                createAccountType = iPacket.createAccountType,
            };
        }

        /// <summary>登入帳號回應轉成 Client 保存的格式(伺服器列表)</summary>
        public static AccountClientInfoLoginRes_ClientForm AccountClientInfoLoginRes_To_ClientForm(AccountClientInfoLoginRes iRes)
        {
            return new AccountClientInfoLoginRes_ClientForm()
            {
                errorCode = iRes.errorCode,
                accountID = iRes.accountID,
                allServerList = iRes.allServerList.Select(ToServerListClass_ClientForm).ToList(),
                suggestedServer = ToServerListClass_ClientForm(iRes.suggestedServer),
                lastLoginedServerList = iRes.lastLoginedServerList.Select(ToServerListClass_ClientForm).ToList(),
                backendDevelopMode = iRes.backendDevelopMode,
            };
        }

        private static ServerListClass_ClientForm ToServerListClass_ClientForm(ServerListClass iServer)
        {
            // A null server maps to null instead of an empty form.
            if (iServer == null) { return null; }
            return new ServerListClass_ClientForm()
            {
                serverID = iServer.serverID,
                serverName = iServer.serverName,
                serverState = iServer.serverState,
                serverNote = iServer.serverNote,
            };
        }
        #endregion
    }
}
