/*
 * Settles a finished battle: it reports the outcome to the server, applies the returned rewards,
 * works out what was gained and opens the matching result screen. Each battle mode has its own
 * entry method: ordinary stages, tutorial, tool, PVP, WuDou PVP, world boss, Yimo and experiment.
 * Every entry records the floored battle time in m_time and empties the four reward lists, and
 * most then send a request whose callback fills the reward, exp, coin and star fields before the
 * view is created through UIPrefabCreatorModule. Where a request is made, a loading overlay is
 * switched on before it and usually switched off inside a callback. GetCompleteCondition turns the
 * current section's three star conditions into flags from ActorController counters, and the
 * getters below hand the stored results to the views.
 */
using UnityEngine;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using System.Linq;
using System;

/// <summary>
/// Used through Singleton&lt;BattleResultModule&gt;.Ins (CheckIsNeedSendLog reads FightToken that
/// way), so the fields below keep their values from one battle to the next until an entry method
/// resets them.
/// </summary>
public class BattleResultModule : DataModuleBase
{
    /// <summary>
    /// UI names passed to CreateUI_OnStack by the entry methods. Each is paired with a view type,
    /// e.g. PVE_RESULT_UI with BattleResult_UIView and PVE_RESULT_FAIL_UI with
    /// BattleResult_Fail_UIView.
    /// </summary>
    public const string PVE_RESULT_UI = "BattleResult_Main";
    public const string PVE_RESULT_FAIL_UI = "BattleFail_Main";
    public const string PVP_RESULT_UI = "Battle_PVP_Result_Main";
    public const string GLOBAL_FIGHT_RESULT_UI = "Battle_Global_Result_Main";
    /// <summary>
    /// Opened by InitBattleCountView for the per-role statistics screen.
    /// </summary>
    public const string BATTLE_RESULT_INFO = "BattleResultInfo";
    public const string BATTLE_RESULT_SHARE = "Battle_Global_Result_Share";
    /// <summary>
    /// The experiment result screens: BATTLE_RESULT_EXP opens on a win and BATTLE_RESULT_EXPFAIL on
    /// a loss, both from SetExperimentBattleResulData.
    /// </summary>
    public const string BATTLE_RESULT_EXP = "BattleExp_Result_Main";
    public const string BATTLE_RESULT_EXPFAIL = "BattleExp_Fail";
    public const string YIMO_RESULT_UI = "Battle_Yimo_Result_Main";
    /// <summary>
    /// Codes read from FightingResultRes.errorCode in SetBattleResulData. Any value not listed here
    /// falls through to the default branch and goes to RPSUtility.Logic.UniversalErrorCode.
    /// </summary>
    public enum eFightingResultErrorCode
    {
        DataError = -1,
        Success = 0,
    }

    #region variable
    /// <summary>
    /// Rewards from the last settled battle. Each entry clears them, and on success they are
    /// replaced by the lists the Item, Equip and Gemstone module setters return. GetItems and the
    /// other getters return copies of these lists.
    /// </summary>
    private List<Item> m_itemList = new List<Item>();
    private List<Equip> m_equipList = new List<Equip>();
    private List<Gemstone> m_gemstoneList = new List<Gemstone>();
    /// <summary>
    /// Holds only roles that GetRoleBySerialID cannot find after SetServerRoles runs. Roles that
    /// already existed are not listed here.
    /// </summary>
    private List<RoleMain> m_roleMainList = new List<RoleMain>();

    /// <summary>
    /// Identifies the current fight. It is set from outside through FightToken and sent in the
    /// fighting-result packet, the world boss and Yimo requests, the experiment packet and both UDP
    /// logs.
    /// </summary>
    private int m_fightToken;
    /// <summary>
    /// Player exp and coin gains, each computed as the PlayerModule amount after rewards minus the
    /// amount before.
    /// </summary>
    private int m_playerExp;
    private int m_playerCoin;
    /// <summary>
    /// Whole seconds of battle time, floored from BattleCenter.GetBattleTime. GetTimeString reads
    /// it, and the BattleTimeLessThen star check refreshes it.
    /// </summary>
    private int m_time;
    private int m_stageId;
    /// <summary>
    /// Star count that GetWB_Star gives for the latest world boss score.
    /// </summary>
    private int m_wb_star;

    /// <summary>
    /// Opaque grey tones with every channel at 150/255 here and 68/255 below. They are exposed as
    /// public fields and are not used by this class itself.
    /// </summary>
    public Color CompleteConditionColor = new Color(150f / 255f, 150f / 255f, 150f / 255f, 1);

    public Color NotCompleteConditionColor = new Color(68f / 255f, 68f / 255f, 68f / 255f, 1);

    /// <summary>
    /// World boss score thresholds. They are loaded from SettingsModule on the first GetWB_Star
    /// call and kept for later calls.
    /// </summary>
    private List<WorldBossRankPointData> mWorldBossRankPointData;

    /// <summary>
    /// Starts at -1 and stays there until a world boss settlement runs. SetGlobalBattleResulData
    /// sets it to 0 and then, on success, to the server's rank exp minus the local rank exp.
    /// </summary>
    int m_gainRankExp = -1;

    //這是給回報OP的時間 可以直接用這個數字轉成MMSS然後算去拿字串了 省的思考
    private int m_BattleTime;

    /// <summary>
    /// Filled by InitBattleCountView with the dictionaries ActorController returns for each team.
    /// No copy is made here.
    /// </summary>
    Dictionary<RoleMain, BattleCountData> m_PlayerBattleCountDatas = new Dictionary<RoleMain, BattleCountData>();
    Dictionary<RoleMain, BattleCountData> m_EnemyBattleCountDatas = new Dictionary<RoleMain, BattleCountData>();
    #endregion

    #region datamodule

    /// <summary>
    /// Empty override: the module does nothing on messages, and its fields keep their last values
    /// until an entry method resets them.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    /// <summary>
    /// Empty override: no restart preparation is done, and iPrepareForDestroyEndCallBack is not
    /// invoked here.
    /// </summary>
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    #endregion

    #region Auto make

    public int FightToken
    {
        get { return m_fightToken; }
        set { m_fightToken = value; }
    }

    /// <summary>
    /// Five slots that start at -1. The setter replaces the whole array instead of copying into it.
    /// </summary>
    private int[] m_SerialID = { -1, -1, -1, -1, -1 };
    public int[] SerialID
    {
        get { return m_SerialID; }
        set { m_SerialID = value; }
    }

    public int PlayerExp
    {
        get { return m_playerExp; }
    }

    /// <summary>
    /// One slot per PVE team position. The settlement loops fill slot i from member i of
    /// GetPVE_InUseTeam().GetAllMember(), and an empty position gets star 1. GetAllMember must
    /// return no more entries than ROLE_COUNT_IN_PVE_TEAM, or those loops index past the end.
    /// </summary>
    private int[] m_RoleListStarLv = new int[RPS_Const.ROLE_COUNT_IN_PVE_TEAM];
    public int[] RoleListStarLv
    {
        get { return m_RoleListStarLv; }
    }

    /// <summary>
    /// Filled by the same loops with each member's Exp, and 0 for empty positions. On a win this is
    /// read before SetServerRoles applies the rewards.
    /// </summary>
    private int[] m_RoleListExp = new int[RPS_Const.ROLE_COUNT_IN_PVE_TEAM];
    public int[] RoleListExp
    {
        get { return m_RoleListExp; }
    }

    public int PlayerCoin
    {
        get { return m_playerCoin; }
    }

    /// <summary>
    /// Formats m_time again on every read, so it reflects any later change to m_time, including the
    /// one made in GetCompleteCondition.
    /// </summary>
    public string Time
    {
        get { return GetTimeString(); }
    }

    /// <summary>
    /// Three entries, one per star condition. It is reset to zeros in each PVE settlement and, on a
    /// win, replaced by the server's starCount list (the same list object).
    /// </summary>
    private List<int> m_stars = new List<int> { 0, 0, 0 };

    public List<int> Stars
    {
        get { return m_stars; }
    }

    /// <summary>
    /// Maps a role serial ID to the exp it gained in the last PVE win. Roles that were not owned
    /// before the rewards have no entry.
    /// </summary>
    private Dictionary<int, int> m_roleExp = new Dictionary<int, int>();

    public Dictionary<int, int> RoleExp
    {
        get { return m_roleExp; }
    }

    public int StageId
    {
        get { return m_stageId; }
    }

    public int GainRankExp
    {
        get { return m_gainRankExp; }
    }

    public int WB_Star
    { get { return m_wb_star; } }

    #endregion

    #region summary

    /// <summary>
    /// Records the time and empties the reward lists without contacting the server or opening any
    /// view. Stars, exp and coin keep their earlier values.
    /// </summary>
    public void SetBattleResultDataForTool()
    {
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();
    }

    /// <summary>
    /// Tutorial settlement built entirely on the client: no packet is sent, the reward list is
    /// rebuilt with one fixed item, stars are zeroed, and the PVE result view opens in tutorial
    /// mode.
    /// </summary>
    public void SetBattleResulDataForTorturial()
    {
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        m_stars = new List<int> { 0, 0, 0 };

        //固定給的雞腿
        m_itemList = new List<Item>();
        m_itemList.Add(new Item(200000059, 20));//20支雞腿

        //主角星數都設定為1(避免固定為0 除以0)
        for (int i = 0; i < m_RoleListStarLv.Length; ++i)
            m_RoleListStarLv[i] = 1;

        // Opens the view directly, so unlike the normal PVE path no loading overlay, broadcast or
        // map bonus sync takes place. The view gets lvUp false and section -1.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_UIView>(PVE_RESULT_UI, (ui) =>
        {
            ui.SetIsTorturial(true);
            ui.OpenPVEResult(false, -1);
        });
    }

    /// <summary>
    /// Adds up BattleValueFormula.FormulaRolePower for each non-null player actor into a local
    /// total. It returns early when ActorController gives no array.
    /// </summary>
    void CheckActorDataSync()
    {
        Actor[] actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);

        if (null == actors)
            return;

        int Power = 0;
        for (int i = 0; i < actors.Length; ++i)
        {
            if (null != actors[i])
            {
                int calPower = BattleValueFormula.Ins.FormulaRolePower(actors[i]);
                Power += calPower;
            }
        }
    }

    /// <summary>
    /// Sends two UDP logs, per-role details and the battle log, according to two flags. With both
    /// flags on it sends for every battle type, with only the PVE flag it sends just for PVE, with
    /// only the non-PVE flag it sends just for non-PVE types, and with neither flag it sends
    /// nothing.
    /// </summary>
    public void CheckIsNeedSendLog()
    {
        bool __bNotSendRoleInfo = !FunctionStatusForReview.isUDP_log_PVE_enable && !FunctionStatusForReview.isUDP_log_notPVE_enable;


        if (__bNotSendRoleInfo)
            return;

        // Example: the PVE flag is on, the non-PVE flag is off and the battle type is Experiment.
        // The first branch is skipped and the second one returns, so neither log goes out.
        if (FunctionStatusForReview.isUDP_log_PVE_enable &&
            FunctionStatusForReview.isUDP_log_notPVE_enable)
        {
            Debug.Log("都傳送出去~!!");
        }
        else if (FunctionStatusForReview.isUDP_log_PVE_enable && Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.PVE)
        {
            return;
        }
        else if (FunctionStatusForReview.isUDP_log_notPVE_enable && Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.PVE)
        {
            return;
        }


        N_CheckRoleInfo check_info = new N_CheckRoleInfo();
        check_info.ServerInfo = new N_BaseServerInfo();

        // The section ID is read once here and again before the battle log. The role log sends it
        // only for PVE and Experiment battles and sends -1 for every other type.
        int __massageStage = Singleton<BattleMapSystem>.Ins.GetSectionID();
        check_info.ServerInfo.BattleTime = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        check_info.ServerInfo.BattleType = "" + Singleton<BattleCenter>.Ins.thisBattleType;
        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.PVE || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Experiment)
            check_info.ServerInfo.SectionID = __massageStage;
        else
            check_info.ServerInfo.SectionID = -1;
        check_info.ServerInfo.BattleToken = Singleton<BattleResultModule>.Ins.FightToken;

        // Each non-null RoleMain key in the player counters produces one N_BaseRoleInfo. Its
        // damage, heal and tank totals come from that role's counter entry.
        Dictionary<RoleMain, BattleCountData> PlayerBattleCountDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Player);
        check_info.RoleInfos = new List<N_BaseRoleInfo>();
        foreach (RoleMain __roleMain in PlayerBattleCountDatas.Keys)
        {
            if (__roleMain != null)
            {
                N_BaseRoleInfo __newBaseRoleInfo = new N_BaseRoleInfo();
                __newBaseRoleInfo.Token = Singleton<BattleResultModule>.Ins.FightToken;
                __newBaseRoleInfo.RoleInfoID = __roleMain.RoleDataSetting.info.roleID;
                __newBaseRoleInfo.Level = __roleMain.Level;
                __newBaseRoleInfo.Quality = __roleMain.GetCurrentQuality();
                __newBaseRoleInfo.Star = __roleMain.StarLv;

                __newBaseRoleInfo.SkillInfo = new N_SkillInfo();
                // A skill type the role lacks is reported as level 0 through GetRoleMainSkillLv.
                __newBaseRoleInfo.SkillInfo.ActiveSkillLv = this.GetRoleMainSkillLv(__roleMain, SkillEnum.eSkillType.active);
                __newBaseRoleInfo.SkillInfo.LoopSkillLv = this.GetRoleMainSkillLv(__roleMain, SkillEnum.eSkillType.loop);
                __newBaseRoleInfo.SkillInfo.AwakeSkillLv = this.GetRoleMainSkillLv(__roleMain, SkillEnum.eSkillType.awake);
                __newBaseRoleInfo.SkillInfo.Passive1_Lv = this.GetRoleMainSkillLv(__roleMain, SkillEnum.eSkillType.passive1);
                __newBaseRoleInfo.SkillInfo.Passive2_Lv = this.GetRoleMainSkillLv(__roleMain, SkillEnum.eSkillType.passive2);

                __newBaseRoleInfo.Lzt_Equips = new List<N_BaseEquipInfo>();
                // Only occupied equipment slots are listed, so Lzt_Equips can be shorter than
                // WearedEquips.
                for (int i = 0; i < __roleMain.WearedEquips.Length; i++)
                {
                    if (__roleMain.WearedEquips[i] != null)
                    {
                        N_BaseEquipInfo equip = new N_BaseEquipInfo();
                        equip.EquipID = __roleMain.WearedEquips[i].equipID;
                        equip.Level = __roleMain.WearedEquips[i].equipLV;
                        equip.Star = __roleMain.WearedEquips[i].Star;
                        __newBaseRoleInfo.Lzt_Equips.Add(equip);
                    }
                }
                __newBaseRoleInfo.ValueInfo = new N_TotalValueInfo();
                __newBaseRoleInfo.ValueInfo.TotalDmg = PlayerBattleCountDatas[__roleMain].TotalDmg;
                __newBaseRoleInfo.ValueInfo.TotalHeal = PlayerBattleCountDatas[__roleMain].TotalHeal;
                __newBaseRoleInfo.ValueInfo.TotalTank = PlayerBattleCountDatas[__roleMain].TotalTank;
                check_info.RoleInfos.Add(__newBaseRoleInfo);
            }
        }

        Singleton<NetWorkUdpModule>.Ins.Send_RoleInfoCheckLog(check_info);

        N_BattleLog __newBattleLoaf = new N_BattleLog();

        __newBattleLoaf.ServerInfo = new N_BaseServerInfo();

        // Unlike the role log, the battle log puts the section ID in for every battle type. It
        // also carries BattleCenter's BattleLog as it is.
        __massageStage = Singleton<BattleMapSystem>.Ins.GetSectionID();
        __newBattleLoaf.ServerInfo.BattleTime = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        __newBattleLoaf.ServerInfo.BattleType = "" + Singleton<BattleCenter>.Ins.thisBattleType;
        __newBattleLoaf.ServerInfo.SectionID = __massageStage;

        __newBattleLoaf.ServerInfo.BattleToken = Singleton<BattleResultModule>.Ins.FightToken;
        __newBattleLoaf.BattleLog = Singleton<BattleCenter>.Ins.BattleLog;

        Singleton<NetWorkUdpModule>.Ins.Send_BattleLog(__newBattleLoaf);

    }

    /// <summary>
    /// Returns 0 for a null role or for a role that has no skill of that type, and otherwise
    /// returns that skill's Level. GetSkill is called a second time to read the level.
    /// </summary>
    int GetRoleMainSkillLv(RoleMain iRole, SkillEnum.eSkillType iType)
    {
        if (iRole == null)
            return 0;
        if (iRole.GetSkill(iType) == null)
            return 0;

        return iRole.GetSkill(iType).Level;
    }

    /// <summary>
    /// Sends one CheckRoleDataClass per non-null player actor with its serial ID and six totals
    /// from GetBattleNumber. The battle type goes out as the enum's GetHashCode value, and no
    /// response handler is given.
    /// </summary>
    public void SendCheckRoleDataToServer()
    {
        CheckRoleAttributePacket packet = new CheckRoleAttributePacket();
        packet.battleType = Singleton<BattleCenter>.Ins.thisBattleType.GetHashCode();
        Actor[] actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        for (int i = 0; i < actors.Length; i++)
        {
            if (actors[i] != null)
            {
                CheckRoleDataClass role = new CheckRoleDataClass();
                // GetBattleNumber is called once for each field. The damage, physical and magic
                // attack, physical and magic defence and HP totals go into the packet's dmg, str,
                // int, vit, spr and hp fields in that order.
                role.sid = actors[i].memberData.RoleMain.serialID;
                role.dmgvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalBaseDmg;
                role.strvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalPhysicalAtk;
                role.intvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalMagicAtk;
                role.vitvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalPhyDef;
                role.sprvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalMagDef;
                role.hpvalue = actors[i].memberData.RoleMain.GetBattleNumber().TotalHP;
                packet.rolevalue.Add(role);
            }
        }

        Singleton<NetWorkModule>.Ins.SendPacket(packet, null);
    }



    /// <summary>
    /// 一般平凡無奇任何戰鬥都是打這邊
    /// </summary>
    /// <param name="iIsTorturial"></param>
    public void SetBattleResulData(bool iIsTorturial = false)
    {
        // Normal PVE settlement: reset, pass the teaching gate, send the result, then in the reply
        // apply rewards, compute the gains and open the result view.
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        // While teaching is active, the fighting-button input must already be registered. If it is
        // not, settlement stops here with an error log: the reward lists are already cleared and
        // no packet is sent.
        if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
        {
            if (!TeachingModule.InputID_Occur_GetTeachingInputResult_static(TeachingModule.FighttingBtnID))
            {
                UnityEngine.Debug.LogError("一般戰鬥 卡死在教學模式的 fighttingResult 請檢查~!!");
                return;
            }


            // The teaching point is triggered before the result packet goes out, and only in
            // teaching mode.
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000002, null, false);
        }


        // The overlay is switched off as the first step of the reply callback, whatever the error
        // code.
        Singleton<LoadingViewModule>.Ins.Loading(true);

        // Result code sent to the server: 1 for a win, -2 for FailType 1, -3 for FailType 2 and 0
        // for any other loss. For example, a loss with FailType 2 sends -3.
        int __type = 0;
        if (Singleton<BattleCenter>.Ins.WinTheBattle)
            __type = 1;
        else if (Singleton<BattleCenter>.Ins.FailType == 1)
            __type = -2;
        else if (Singleton<BattleCenter>.Ins.FailType == 2)
            __type = -3;
        else
            __type = 0;

        // Stars go out as 1/0 flags from GetCompleteCondition(true), and the time goes through
        // BattleFormula.FloatToInt. The combo, interrupt and awake totals are included because
        // iNeedSendRecord is true.
        SendFightingResultPacket(FightToken, __type, GetCompleteCondition(true), BattleFormula.FloatToInt(Singleton<BattleCenter>.Ins.GetBattleTime()), true, (res) =>
        {
            bool lvUp = false;// 角色是否升級
            // Stays -1 unless the battle was won. It is passed to OpenPVE_ResultUI in every
            // Success case.
            int needFreshItemSection = -1;
            Singleton<LoadingViewModule>.Ins.Loading(false);

            switch ((eFightingResultErrorCode)res.FightingResultRes.errorCode)
            {
                //錯誤處理
                case eFightingResultErrorCode.DataError:
                    {
                        // A data error only shows a one-button dialog. No result view opens and no
                        // reward is applied.
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_data_error));
                    }
                    break;
                //正常結束結算
                case eFightingResultErrorCode.Success:
                    {

                        // The gains and stars are zeroed before either branch, so a loss never
                        // shows numbers left over from an earlier battle.
                        m_playerExp = 0;
                        m_playerCoin = 0;
                        m_roleExp = new Dictionary<int, int>();
                        m_stars = new List<int> { 0, 0, 0 };
                        if (Singleton<BattleCenter>.Ins.WinTheBattle)
                        {
                            // On a win, the server's starCount replaces the flags this client
                            // sent.
                            m_stars = res.FightingResultPacket.starCount;
                            PlayerModule _Model = Singleton<PlayerModule>.Ins;
                            // The current section ID is used by the first-clear tracking, by the
                            // daily lookup and by the result view.
                            needFreshItemSection = Singleton<StageModule>.Ins.nowSection.sectionID;
                            Singleton<RecommendModule>.Ins.OnPassSection(Singleton<StageModule>.Ins.nowSection, 1);


                            //PVE首通事件(作戰54)
                            if (res.FightingResultRes.newSections.Count > 0)
                            {
                                // A non-empty newSections list marks a first clear. A tracking
                                // event with the section ID is sent, RecommendModule is told, and
                                // the stage's last section moves to the first entry of that list.
                                Dictionary<string, object> __dic = new Dictionary<string, object>();
                                __dic.Add("fb_level", needFreshItemSection.ToString());
                                Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_ACHIEVED_LEVEL, __dic);


                                Singleton<RecommendModule>.Ins.OnFirstPassSection(Singleton<StageModule>.Ins.nowSection);
                                Singleton<StageModule>.Ins.SetLastSectionBySectionID(res.FightingResultRes.newSections[0]);//要用通關給的那一個
                            }


                            // Merges the reward list into one GetObjClass. Its itemList,
                            // equipList, roleList and gemList feed the setters below.
                            GetObjClass objReawrds = RPSUtility.Convert.GetObjClassMany_to_One(res.FightingResultRes.rewardList);
                            RoleMain[] roleMains = null;
                            roleMains = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember();

                            // Member i of the in-use PVE team fills slot i. An empty position gets
                            // star 1 and exp 0, the same star default the tutorial path uses.
                            for (int i = 0; i < roleMains.Length; i++)
                            {
                                if (roleMains[i] != null)
                                {
                                    m_RoleListStarLv[i] = roleMains[i].StarLv;
                                    m_RoleListExp[i] = roleMains[i].Exp;
                                }
                                else
                                {
                                    m_RoleListStarLv[i] = 1;
                                    m_RoleListExp[i] = 0;
                                }
                            }

                            // Each rewarded role already owned has its experience captured before SetServerRoles
                            // applies the rewards, so the gain can be worked out afterwards. For
                            // example, if a role had 1200 before and 1500 after, m_roleExp records
                            // 300. If a serial ID appears twice in the reward list, only its first
                            // snapshot is kept.
                            Dictionary<int, int> __beforeResXP = new Dictionary<int, int>();
                            for (int i = 0; i < objReawrds.roleList.Count; i++)
                            {
                                if (!__beforeResXP.ContainsKey(objReawrds.roleList[i].roleSid))
                                {
                                    RoleMain __beforeRole = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(objReawrds.roleList[i].roleSid);
                                    if (__beforeRole != null)
                                        __beforeResXP.Add(objReawrds.roleList[i].roleSid, __beforeRole.Exp);
                                }
                            }

                            // Player exp, coins and level are recorded before the setters apply
                            // the rewards, and the differences become m_playerExp, m_playerCoin
                            // and lvUp. For example, coins 5000 before and 5750 after give
                            // m_playerCoin 750.
                            int lastExp = _Model.exp.amount;
                            int lastCoin = _Model.coins.amount;
                            int lastLv = _Model.lv;


                            // The module setters apply the rewards and return what was granted for
                            // display. Their lists replace the ones cleared at the start.
                            m_itemList = Singleton<ItemModule>.Ins.SetItemsForBattle(objReawrds.itemList);
                            m_equipList = Singleton<EquipModule>.Ins.SetEquipsForBattle(objReawrds.equipList);
                            List<RoleMain> roleList = Singleton<RoleMainModule>.Ins.SetServerRoles(objReawrds.roleList);

                            // A returned role counts as new only if GetRoleBySerialID cannot find
                            // its serial ID. The lookup runs after SetServerRoles has stored the
                            // rewards.
                            foreach (var roleMain in roleList)
                            {
                                if (roleMain != null)
                                {
                                    RoleMain oriRole = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(roleMain.serialID);
                                    if (oriRole == null)
                                        m_roleMainList.Add(roleMain);
                                }
                            }
                            m_gemstoneList = Singleton<GemstoneModule>.Ins.SetGemsForBattle(objReawrds.gemList);

                            //經驗跟原本資料的差挨
                            for (int i = 0; i < objReawrds.roleList.Count; i++)
                            {
                                int afterResXP = 0;
                                if (__beforeResXP.ContainsKey(objReawrds.roleList[i].roleSid))
                                {
                                    // Count is at least 1 inside this loop, so this always reads
                                    // the role's current Exp, which now includes the reward.
                                    afterResXP = objReawrds.roleList.Count > 0 ? Singleton<RoleMainModule>.Ins.GetRoleBySerialID(objReawrds.roleList[i].roleSid).Exp : 0;
                                    // A serial ID that appears twice in the reward list gets only
                                    // its first difference recorded.
                                    if (!m_roleExp.ContainsKey(objReawrds.roleList[i].roleSid))
                                        m_roleExp.Add(objReawrds.roleList[i].roleSid, (afterResXP - __beforeResXP[objReawrds.roleList[i].roleSid]));
                                }
                            }

                            m_playerExp = _Model.exp.amount - lastExp;
                            m_playerCoin = _Model.coins.amount - lastCoin;
                            // True only when the player level went up. It is passed on to the
                            // result view.
                            lvUp = _Model.lv > lastLv;


                            // A daily stage adds one to DailyCount, adds one finish to the area of
                            // the finished special section when there is one, and marks daily data
                            // for refresh. Activity stages take no extra step.
                            if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily)
                            {
                                SpecialSectionData finishSection = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(needFreshItemSection);
                                Singleton<StageModule>.Ins.DailyCount += 1;
                                if (finishSection != null)
                                    Singleton<StageModule>.Ins.AddDailyFinishTimes(finishSection.areaID.areaID, 1);
                                Singleton<StageModule>.Ins.IsNeedUpdateDaily = true;
                            }
                            else if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
                            {

                            }
                        }
                        else
                        {
                            // Loss branch: it repeats the reset, records the team's star levels
                            // and exp as on a win, and reports the failure to RecommendModule. No
                            // reward is applied.
                            m_playerExp = 0;
                            m_playerCoin = 0;
                            m_roleExp = new Dictionary<int, int>();
                            m_stars = new List<int> { 0, 0, 0 };

                            RoleMain[] roleMains = null;

                            roleMains = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember();


                            for (int i = 0; i < roleMains.Length; i++)
                            {
                                if (roleMains[i] != null)
                                {
                                    m_RoleListStarLv[i] = roleMains[i].StarLv;
                                    m_RoleListExp[i] = roleMains[i].Exp;
                                }
                                else
                                {
                                    m_RoleListStarLv[i] = 1;
                                    m_RoleListExp[i] = 0;
                                }
                            }

                            Singleton<RecommendModule>.Ins.OnFailureSection(Singleton<StageModule>.Ins.nowSection);
                        }

                        // Costs in the reply are applied to the data modules for wins and losses
                        // alike.
                        foreach (GetObjClass getObjCost in res.FightingResultRes.costList)
                        {
                            RPSUtility.Logic.SetToDataModule_ReturnDiff(getObjCost);
                        }

                        // The result view opens only for Success. Data errors and other codes end
                        // with a dialog instead.
                        OpenPVE_ResultUI(lvUp, needFreshItemSection);
                    }
                    break;
                default:
                    {

                        // Every other code is cast to eErrorCodeType and handled by the shared
                        // error routine. No result view opens.
                        RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)res.FightingResultRes.errorCode);
                    }
                    break;
            }
        });
    }

    /// <summary>
    /// On a win it opens the PVE result view, and on a loss it turns off auto fight, shows the
    /// broadcast and opens the fail view. iUICallBack is accepted but not used in the method body.
    /// </summary>
    private void OpenPVE_ResultUI(bool _isLvUp, int _needFreshItemSection, Action iUICallBack = null)
    {
        if (Singleton<BattleCenter>.Ins.WinTheBattle)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_UIView>(PVE_RESULT_UI, (ui) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                // Normal sections are tried first. A special section with the same ID is then
                // wrapped in a StageSectionData with the second argument true.
                var finishSection = Singleton<StageModule>.Ins.GetSectionBySectionID(_needFreshItemSection) ;
                if(finishSection == null)
                {
                    SpecialSectionData __SpecialSection = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(_needFreshItemSection);
                    if (__SpecialSection != null)
                        finishSection = new StageSectionData(__SpecialSection, true);
                }

                // When no section matches the ID, the broadcast is shown and the view opens
                // without map bonus data.
                if (finishSection == null)
                {
                    Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
                    ui.OpenPVEResult(_isLvUp, _needFreshItemSection);
                }
                else if (finishSection.mapBonusState == -1 || finishSection.mapBonusState == 0)
                {
                    // A bonus state of -1 or 0 triggers SyncReceiveMapBonus. The view opens only
                    // after the reply, with SetBonuData called first, and no broadcast is shown on
                    // this path.
                    Singleton<LoadingViewModule>.Ins.Loading(true);
                    Singleton<StageModule>.Ins.SyncReceiveMapBonus(finishSection.sectionID, false, (iRes) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                        ui.SetBonuData(iRes);
                        ui.OpenPVEResult(_isLvUp, _needFreshItemSection);
                    });
                }
                else
                {
                    Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
                    ui.OpenPVEResult(_isLvUp, _needFreshItemSection);
                }
            });
        }
        else
        {
            // Auto fight is switched off before the fail view opens, so a failed battle does not
            // chain into another automatic fight.
            Singleton<StageModule>.Ins.SetAutoFightStatus(false);
            Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_Fail_UIView>(PVE_RESULT_FAIL_UI, (ui) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
    }

    /// <summary>
    /// The three record objects are always created but are filled only when iNeedSendRecord is
    /// true. In that case each player role's counters are added up; for example, two roles with
    /// TotalComboCount 3 and 5 give totalComboCount 8. The callback, if one is given, receives the
    /// raw RootPacket.
    /// </summary>
    public void SendFightingResultPacket(int iToken, int iWinLose, List<int> iStarCount, int iUseTime, bool iNeedSendRecord, Action<RootPacket> iCallBack)
    {
        FightingResultPacket req = new FightingResultPacket();
        req.fightToken = iToken;
        req.winLose = iWinLose;
        // starCount is cleared before the copy, so it holds exactly the values in iStarCount.
        req.starCount.Clear();
        req.starCount.AddRange(iStarCount);
        req.timeCostSec = iUseTime;
        req.ComboRecord = new BattleAchiComboClass();
        req.InterupRecord = new BattleAchiInterupClass();
        req.AwakeRecord = new BattleAchiAwakeClass();
        if (iNeedSendRecord)
        {
            Dictionary<RoleMain, BattleCountData> __PlayerDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Player);
            Dictionary<int, int> comboRoleData = new Dictionary<int, int>();
            Dictionary<int, int> interupRoleData = new Dictionary<int, int>();
            foreach (RoleMain __role in __PlayerDatas.Keys)
            {
                req.ComboRecord.killBossCount += __PlayerDatas[__role].ComboKillBossCount;
                req.ComboRecord.totalComboCount += __PlayerDatas[__role].TotalComboCount;
                req.InterupRecord.totalInterupCount += __PlayerDatas[__role].TotalInterupCount;
                // The awake totals go into the awake record's field named totalInterupCount.
                req.AwakeRecord.totalInterupCount += __PlayerDatas[__role].TotalAwakeCount;
            }
        }

        Singleton<NetWorkModule>.Ins.SendPacket(req, (res) =>
        {
            if (iCallBack != null)
                iCallBack.Invoke(res);
        });
    }

    public void SetBattleResulData_PVP(bool iWinOrLost)
    {
        // Two async steps, the score request and the view creation, each decrement this captured
        // counter. Whichever finishes second switches the overlay off, in either order.
        int _loadingCount = 2;
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<PvPNetWorkModule>.Ins.RequestChallengeScore(iWinOrLost, () =>
        {
            _loadingCount--;
            if (_loadingCount == 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        });

        // The time and reward reset run after the score request is issued and before the view is
        // requested.
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<PVP_BattleResult_UIView>(PVP_RESULT_UI, (ui) =>
        {
            _loadingCount--;
            if (_loadingCount == 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
            Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
            // The win or loss flag picks which stored score from PvPNetWorkModule goes to the
            // view.
            if (iWinOrLost)
                ui.OpenPVPResult(Singleton<PvPNetWorkModule>.Ins.GetScore_Win());
            else
                ui.OpenPVPResult(Singleton<PvPNetWorkModule>.Ins.GetScore_Lose());
        });
    }

    public void SetBattleResulData_WuDouPVP(bool iWinOrLost)
    {
        // The result view is created first, and only then is the result sent. The overlay is
        // switched off and the view filled inside the send callback.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<PVP_BattleResult_UIView>(PVP_RESULT_UI, (iResultUI) =>
        {
            //传送结果
            Singleton<WuDouPvPNetWorkModule>.Ins.Send_WuDouResult(iWinOrLost, (iIsError) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
                // An NPC challenge shows the NPC reward list. A challenge against another player
                // shows the current rank and the rank difference.
                if (Singleton<WuDouPvPNetWorkModule>.Ins.IsChallengeNPC())
                {
                    iResultUI.OpenWuDouPvPResult(Singleton<WuDouPvPNetWorkModule>.Ins.Lzt_NPCReward);
                }
                else
                {
                    iResultUI.OpenWuDouPvPResult(Singleton<WuDouPvPNetWorkModule>.Ins.MyCurrentRank, Singleton<WuDouPvPNetWorkModule>.Ins.GetRankDiff());
                }

            });
        });

        // The reset runs right after the view request is issued, and the view callback can come
        // later.
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();
    }

    public void SetGlobalBattleResulData(int iTopScore, int iNowScore)
    {
        // Set to 0 before the request, so a failed reply leaves a gain of 0 instead of the initial
        // -1.
        m_gainRankExp = 0;
        // The star count is worked out from iNowScore on the client before any server reply.
        m_wb_star = GetWB_Star(iNowScore);

        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        Singleton<LoadingViewModule>.Ins.Loading(true);

        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());

        // The callback is only built here. It is handed to SyncChallegneResult after the input
        // gate below.
        Action<ChallegneResultRes> __callback = (_Res) =>
        {
            if (_Res.errorCode == 0)
            {
                GetObjClass items = RPSUtility.Convert.GetObjClassMany_to_One(_Res.rewardList);
                // The gain is the server's rank exp minus the local value, read before the local
                // value is overwritten. For example, 1450 from the server and 1300 locally give
                // 150.
                m_gainRankExp = _Res.rankExp - Singleton<PlayerModule>.Ins.RankExp;
                Singleton<PlayerModule>.Ins.RankExp = _Res.rankExp;
                RoleMain[] roleMains = null;
                // The team's star levels and exp are recorded before SetServerRoles applies role
                // rewards, as in the PVE path.
                roleMains = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember();

                for (int i = 0; i < roleMains.Length; i++)
                {
                    if (roleMains[i] != null)
                    {
                        m_RoleListStarLv[i] = roleMains[i].StarLv;
                        m_RoleListExp[i] = roleMains[i].Exp;
                    }
                    else
                    {
                        m_RoleListStarLv[i] = 1;
                        m_RoleListExp[i] = 0;
                    }
                }

                m_itemList = Singleton<ItemModule>.Ins.SetItemsForBattle(items.itemList);
                m_equipList = Singleton<EquipModule>.Ins.SetEquipsForBattle(items.equipList);
                List<RoleMain> roleList = Singleton<RoleMainModule>.Ins.SetServerRoles(items.roleList);

                // As in the PVE path, only roles that cannot be found after SetServerRoles are
                // listed as new.
                foreach (var roleMain in roleList)
                {
                    if (roleMain != null)
                    {
                        RoleMain oriRole = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(roleMain.serialID);
                        if (oriRole == null)
                            m_roleMainList.Add(roleMain);
                    }
                }
                m_gemstoneList = Singleton<GemstoneModule>.Ins.SetGemsForBattle(items.gemList);
                // The view receives both scores plus the server's rank, totalValue and itemID, and
                // switches the overlay off once it is ready.
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_BattleResult_UIVIew_CBT2>(GLOBAL_FIGHT_RESULT_UI, (ui) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                    ui.OpenGlobalResult(iTopScore, iNowScore, _Res.rank, _Res.totalValue, _Res.itemID);
                });
            }
            else
            {
                // A non-zero error code ends the battle through ClearAsset with back type None,
                // and no result view is shown.
                Singleton<BattleCenter>.Ins.ClearAsset(BattleResult_UIView.eBattleResultBackType.None);
                Debug.LogError("共鬥 結算失敗");
            }
        };



        // This gate runs for every world boss settlement, not only in teaching mode. If it fails,
        // an error is logged and no request is sent.
        if (!TeachingModule.InputID_Occur_GetTeachingInputResult_static(TeachingModule.FighttingBtnID))
        {
            UnityEngine.Debug.LogError("共鬥卡死在 教學模式的 fighttingResult 請檢查~!!");
            return;
        }


        Singleton<WorldBossModule>.Ins.SyncChallegneResult(FightToken, iNowScore, __callback);
    }

    /// <summary>
    ///　一魔結算
    /// </summary>
    public void SetYimoBattleResult()
    {
        // Yimo settlement: it sends the token, a boss HP percentage and the current score. The
        // result view opens whatever the error code, and rewards are applied only when the code is
        // 0.
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        //取得分數
        int _nowScore = Singleton<BattleCenter>.Ins.Yimo_NowScore;
        //取得token
        int _fightToken = this.m_fightToken;
        // The first actor of the opposing team is taken as the boss.
        Actor __Actor = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them)[0];
        //統計魔王血量
        int __percent = 0;
        // A dead boss reports DefYimoHpRate as it is. Otherwise the remaining HP fraction is
        // subtracted from YimoHpRate and scaled by 10000. For example, YimoHpRate 1 with 300 of
        // 1000 HP left gives 1 - 0.3 = 0.7, so FloatToInt receives 7000.
        if (__Actor.actorData.Hp <= 0)
        {
            __percent = Singleton<YimoBattleModule>.Ins.NowBossPartData.DefYimoHpRate;
        }
        else
        {
            float temp_Per = __Actor.actorData.Hp / (float)__Actor.actorData.MaxHP;
            temp_Per = (float)(Singleton<YimoBattleModule>.Ins.NowBossPartData.YimoHpRate) - temp_Per;
            __percent = BattleFormula.FloatToInt(temp_Per * (float)10000);
        }
        //送出
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<YimoBattleModule>.Ins.Send_YimoBattleResult(_fightToken, __percent, _nowScore, (iRes) =>
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_Yimo>(YIMO_RESULT_UI, (ui) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                //處理fighting
                if (iRes.errorCode == 0)
                {
                    // Only items and equipment are applied from the Yimo rewards. Roles and gems
                    // in the merged list are not passed to any setter.
                    GetObjClass items = RPSUtility.Convert.GetObjClassMany_to_One(iRes.rewardList);
                    m_itemList = Singleton<ItemModule>.Ins.SetItemsForBattle(items.itemList);
                    m_equipList = Singleton<EquipModule>.Ins.SetEquipsForBattle(items.equipList);
                }
                //傳送訊息到結算UI
                ui.OpenResultUI(0, _nowScore, iRes.rank, iRes.totalValue);
            });
        });
    }

    /// <summary> 取得興奮度達成星星數 </summary>
    public int GetWB_Star(int iNowScore)
    {
        // Returns the highest star among the thresholds whose condition_1 the score strictly
        // exceeds, or 0 if none is exceeded. For example, with thresholds 100→1, 300→2 and 600→3,
        // a score of 300 exceeds only 100 and gives 1.
        int _star = 0;
        if (mWorldBossRankPointData == null)
        {
            mWorldBossRankPointData = Singleton<SettingsModule>.Ins.GetSettingsData<WorldBossRankPointData>();
        }
        foreach (WorldBossRankPointData _value in mWorldBossRankPointData)
        {
            if (iNowScore > _value.condition_1 && _value.star > _star)
            {
                _star = _value.star;
            }
        }
        return _star;
    }
    /// <summary>
    /// 實驗場結算
    /// </summary>
    /// <param name="iWinOrLose">勝利、失敗</param>
    public void SetExperimentBattleResulData(bool iWinOrLose)
    {
        m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_itemList.Clear();
        m_equipList.Clear();
        m_gemstoneList.Clear();
        m_roleMainList.Clear();

        //獲得血量資料
        Actor[] __Targetactors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Enemy, eTargetTeam.Our);
        // Each side's HP fractions, keyed by serial ID, and its current mana are captured before
        // the request, so the server receives the state at the end of the battle.
        ExperimentTeamData __TargetTeamData = GetExpTeamData(__Targetactors);
        __TargetTeamData.TeamEnergy = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Enemy);

        Actor[] actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        ExperimentTeamData __MyTeamData = GetExpTeamData(actors);
        __MyTeamData.TeamEnergy = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player);

        // 送出 戰鬥結果
        Singleton<LoadingViewModule>.Ins.Loading(true);

        // The win or loss goes out as 1 or 0. The callback receives a success flag and the reward
        // objects.
        Singleton<ExperimentModule>.Ins.SendExperimentFightingResultPacket(FightToken, iWinOrLose ? 1 : 0, __TargetTeamData, __MyTeamData, (iRes, iGetObjClass) =>
        {
            if (iRes)
            {
                if (iWinOrLose)
                {
                    GetObjClass __itemGetObjClass = null;
                    // Only the first reward object is used. When it is null, no reward is applied
                    // and m_playerCoin keeps its earlier value.
                    if (iGetObjClass[0] != null)
                    {
                        __itemGetObjClass = iGetObjClass[0];
                    }

                    if (__itemGetObjClass != null)
                    {
                        // The coin gain is the amount after SetItemsForBattle minus the amount
                        // before. For example, 2000 before and 2300 after give 300.
                        int __before = Singleton<PlayerModule>.Ins.coins.amount;

                        m_itemList = Singleton<ItemModule>.Ins.SetItemsForBattle(__itemGetObjClass.itemList);
                        m_playerCoin = Singleton<PlayerModule>.Ins.coins.amount - __before; ;
                    }

                    #region 成功
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_ExperimentUIView>(BATTLE_RESULT_EXP, (ui) =>
                    {
                        Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    });
                    #endregion
                }
                else
                {
                    // On a loss, the enemy HP is read again and copied into the stored enemy team
                    // data for matching serial IDs only. IDs missing from the stored data are
                    // skipped, and the result is saved back with SetEnemyTeamHpRate.
                    ExperimentTeamData __NowEnemyData = GetExpTeamData(__Targetactors);
                    ExperimentTeamData __CreateEnemyData = Singleton<ExperimentModule>.Ins.GetEnemyTeamHpRate();
                    foreach (int Key in __NowEnemyData.TeamBloodList.Keys)
                    {
                        if (__CreateEnemyData.TeamBloodList.ContainsKey(Key) == true)
                            __CreateEnemyData.TeamBloodList[Key] = __NowEnemyData.TeamBloodList[Key];
                    }
                    Singleton<ExperimentModule>.Ins.SetEnemyTeamHpRate(__CreateEnemyData);

                    #region 失敗
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResult_ExperimentFail>(BATTLE_RESULT_EXPFAIL, (ui) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    });
                    #endregion
                }
            }
            else
            {
                // A failed request ends the battle through ClearAsset with back type None, and no
                // result view opens.
                Singleton<BattleCenter>.Ins.ClearAsset(BattleResult_UIView.eBattleResultBackType.None);
            }

        });
    }

    private ExperimentTeamData GetExpTeamData(Actor[] _actors)
    {
        // Maps each actor's RoleMain serial ID to an HP fraction from 0 to 1. A dead actor or a
        // MaxHP of 0 or less gives 0; otherwise the value is Hp/MaxHP, clamped. For example, Hp
        // 450 of 600 gives 0.75. Actors without memberData or RoleMain are skipped, and a repeated
        // serial ID keeps its first value and logs an error.
        ExperimentTeamData _data = new ExperimentTeamData();
        for (int i = 0; i < _actors.Length; i++)
        {
            if (_actors[i] == null)
                continue;
            if (_actors[i].memberData == null)
                continue;
            if (_actors[i].memberData.RoleMain == null)
                continue;

            float _hpPerc = 1;
            if (_actors[i].IsDead == true)
                _hpPerc = 0f;
            else if (_actors[i].actorData.MaxHP <= 0)
                _hpPerc = 0f;
            else
                _hpPerc = (float)(_actors[i].actorData.Hp) / (float)(_actors[i].actorData.MaxHP);

            _hpPerc = Mathf.Clamp01(_hpPerc);

            if (_data.TeamBloodList.ContainsKey(_actors[i].memberData.RoleMain.serialID) == false)
                _data.TeamBloodList.Add(_actors[i].memberData.RoleMain.serialID, _hpPerc);
            else
                Debug.LogError("RoleMain Sid 重覆" + _actors[i].memberData.RoleMain.serialID);

        }
        return _data;
    }

    private string GetTimeString()
    {
        // The localized BattleTimeFormat text receives minutes as {0} and seconds as {1}.
        string str = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.BattleTimeFormat);

        // Splits the total seconds. For example, m_time 135 gives sec 15 and min 2, and 3605 gives
        // min 60 and sec 5, since minutes are not folded into hours.
        int sec = m_time % 60;
        int min = m_time / 60;
        str = string.Format(str, min, sec);
        return str;
    }

    public List<Item> GetItems()
    {
        // Each getter returns a new list, so callers can add or remove entries without changing
        // the stored reward lists.
        return new List<Item>(m_itemList);
    }

    public List<Equip> GetEquips()
    {
        return new List<Equip>(m_equipList);
    }

    public List<RoleMain> GetRoles()
    {
        return new List<RoleMain>(m_roleMainList);
    }

    public List<Gemstone> GetGemstones()
    {
        return new List<Gemstone>(m_gemstoneList);
    }



    public string[] GetStarConditionText()
    {
        // One slot per star condition of the current section. A missing section or condition
        // leaves null in its slot.
        string[] _conditions = new string[3];
        if (Singleton<BattleMapSystem>.Ins.thisBattleSection == null)
            return _conditions;
        if (Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition1 != null)
            _conditions[0] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition1.GetRealDesc();
        if (Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition2 != null)
            _conditions[1] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition2.GetRealDesc();
        if (Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition3 != null)
            _conditions[2] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition3.GetRealDesc();

        return _conditions;
    }

    public int[] GetStarConditionID()
    {
        // Unlike GetStarConditionText, this reads all three conditions without null checks, so it
        // expects the section and its three conditions to exist.
        int[] _conditionID = new int[3] { 0, 0, 0 };
        _conditionID[0] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition1.starConditionID;
        _conditionID[1] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition2.starConditionID;
        _conditionID[2] = Singleton<BattleMapSystem>.Ins.thisBattleSection.starCondition3.starConditionID;
        return _conditionID;
    }

    public List<int> GetCompleteCondition(bool IsSimple = false)
    {
        // Evaluates the section's three star conditions in order and returns three entries: with
        // IsSimple, 1 for met and 0 for unmet; otherwise the condition's starConditionID when met
        // and -1 when unmet.
        var section = Singleton<BattleMapSystem>.Ins.thisBattleSection;
        StageStarConditionData[] conditions = new StageStarConditionData[] { section.starCondition1, section.starCondition2, section.starCondition3 };
        List<int> _conditions = new List<int>();
        bool flag = false;

        for (int i = 0; i < 3; ++i)
        {
            switch ((eStarConditionType)conditions[i].conditionType)
            {
                case eStarConditionType.PlayerSurvive:
                    // Met when at least value[0] player actors survived. For example, value[0] 3
                    // with 4 survivors passes.
                    flag = Singleton<ActorController>.Ins.PlayerSurviveCount >= conditions[i].value[0];
                    break;
                case eStarConditionType.PlayerDeadCount:
                    flag = Singleton<ActorController>.Ins.PlayerDeadCount <= conditions[i].value[0];
                    break;
                case eStarConditionType.BattleTimeLessThen:
                    // This case also refreshes m_time, so Time later shows the moment the stars
                    // were checked. For example, a limit of 90 and a battle time of 87.6 floor to
                    // 87, which passes.
                    m_time = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
                    flag = m_time <= conditions[i].value[0];
                    break;
                case eStarConditionType.TeamNeedJob:
                case eStarConditionType.TeamNeedAtk:
                case eStarConditionType.TeamNeedEle:
                case eStarConditionType.TeamNeedAmount:
                case eStarConditionType.TeamNotNeedJob:
                case eStarConditionType.TeamNotNeedAtk:
                case eStarConditionType.TeamNotNeedEle:
                    // All values of the condition are copied into a list and matched against each
                    // player actor's job, attack type or element.
                    var _damagers = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                    List<int> _conditionDatas = new List<int>();
                    for (int ii = 0; ii < conditions[i].value.Length; ii++)
                    {
                        _conditionDatas.Add(conditions[i].value[ii]);
                    }
                    // Exclusion types start as met and fail on the first member that matches.
                    // Inclusion types start as unmet and pass on the first match.
                    if ((conditions[i].conditionType == eStarConditionType.TeamNotNeedJob.GetHashCode()) ||
                        (conditions[i].conditionType == eStarConditionType.TeamNotNeedAtk.GetHashCode()) ||
                        (conditions[i].conditionType == eStarConditionType.TeamNotNeedEle.GetHashCode()))
                    {
                        flag = true;
                    }
                    else
                        flag = false;

                    for (int j = 0; j < _damagers.Length; ++j)
                    {
                        if (_damagers[j] != null)
                        {
                            if (conditions[i].conditionType == eStarConditionType.TeamNeedJob.GetHashCode()) //職業
                            {
                                if (_conditionDatas.Contains(_damagers[j].memberData.RoleMain.RoleDataSetting.info.jobType.enumNum))
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNeedAtk.GetHashCode()) //攻擊類型
                            {
                                if (_conditionDatas.Contains(_damagers[j].memberData.RoleMain.RoleDataSetting.info.roleAttributeType.roleAttributeTypeID))
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNeedEle.GetHashCode())  //屬性
                            {
                                if (_conditionDatas.Contains((int)_damagers[j].memberData.RoleMain.RoleDataSetting.element.elementType))
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNeedAmount.GetHashCode()) //角色人數
                            {
                                // Compares the actor array length, null slots included, with
                                // value[0], and is only checked once a non-null actor is reached.
                                // For example, 5 slots with a limit of 4 never pass.
                                if (_damagers.Length <= _conditionDatas[0])
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNotNeedJob.GetHashCode()) //職業
                            {
                                if (_conditionDatas.Contains(_damagers[j].memberData.RoleMain.RoleDataSetting.info.jobType.enumNum))
                                {
                                    flag = false;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNotNeedAtk.GetHashCode()) //攻擊類型
                            {
                                if (_conditionDatas.Contains(_damagers[j].memberData.RoleMain.RoleDataSetting.info.roleAttributeType.roleAttributeTypeID))
                                {
                                    flag = false;
                                    break;
                                }
                            }
                            else if (conditions[i].conditionType == eStarConditionType.TeamNotNeedEle.GetHashCode())  //屬性
                            {
                                if (_conditionDatas.Contains((int)_damagers[j].memberData.RoleMain.RoleDataSetting.element.elementType))
                                {
                                    flag = false;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case eStarConditionType.NeedBreakTimes: //次數
                case eStarConditionType.NeedComboTimes: //次數
                case eStarConditionType.CounterCount:   //次數
                    {
                        // Adds up interrupt, combo or counter counts across the player roles and
                        // stops as soon as the running total reaches value[0]. For example, a
                        // target of 10 with roles at 4, 3 and 5 passes on the third role with 12.
                        flag = false;
                        int _targetCount = conditions[i].value[0];
                        Dictionary<RoleMain, BattleCountData> _battleDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Player);
                        int _nowTimes = 0;
                        foreach (RoleMain __role in _battleDatas.Keys)
                        {
                            if (__role != null && _battleDatas[__role] != null)
                            {
                                // The condition type decides which counter is added. Counter
                                // counts are the fallback when the type is neither break nor
                                // combo.
                                if (conditions[i].conditionType == (int)eStarConditionType.NeedBreakTimes)
                                    _nowTimes += _battleDatas[__role].TotalInterupCount;
                                else if (conditions[i].conditionType == (int)eStarConditionType.NeedComboTimes)
                                    _nowTimes += _battleDatas[__role].TotalComboCount;
                                else
                                    _nowTimes += _battleDatas[__role].TotalCounterCount;

                                if (_nowTimes >= _targetCount)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case eStarConditionType.FinalSkillEle:
                    {
                        // Met when the actor that landed the last shot has one of the listed
                        // elements. A null link anywhere in that chain leaves it unmet.
                        flag = false;
                        List<int> _finalSkillConditionDatas = new List<int>();
                        for (int j = 0; j < conditions[i].value.Length; j++)
                        {
                            _finalSkillConditionDatas.Add(conditions[i].value[j]);
                        }
                        if (Singleton<BattleCenter>.Ins.LastShotActor != null &&
                            Singleton<BattleCenter>.Ins.LastShotActor.memberData != null &&
                            Singleton<BattleCenter>.Ins.LastShotActor.memberData.RoleMain != null &&
                            Singleton<BattleCenter>.Ins.LastShotActor.memberData.RoleMain.RoleDataSetting != null &&
                            _finalSkillConditionDatas.Contains((int)Singleton<BattleCenter>.Ins.LastShotActor.memberData.RoleMain.RoleDataSetting.element.elementType)
                            )
                        {
                            flag = true;
                        }
                        else break;
                    }
                    break;
                case eStarConditionType.DestinyEquip:
                    {
                        // Counts actors that have at least one active equip-type destiny, one per
                        // actor at most, and compares the count with value[0].
                        flag = false;
                        int __amount = 0;
                        Actor[] actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                        for (int i2 = 0; i2 < actors.Length; i2++)
                        {
                            // only iterate avaiable actors
                            if (actors[i2] != null && actors[i2].memberData != null && actors[i2].memberData.RoleMain != null)
                            {
                                List<RoleDestiny> __Destinys = actors[i2].memberData.RoleMain.GetAllRoleDestiny();
                                if (__Destinys != null)
                                {
                                    foreach (RoleDestiny __Destiny in __Destinys)
                                    {
                                        if ((__Destiny != null) && (__Destiny.IsFateType_Equip()) && (__Destiny.IsActive()))
                                        {
                                            __amount++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (__amount >= conditions[i].value[0])
                        {
                            flag = true;
                        }
                    }
                    break;
                case eStarConditionType.Combo_None_Count:
                case eStarConditionType.Combo_Fire_Count:
                case eStarConditionType.Combo_Earth_Count:
                case eStarConditionType.Combo_Wind_Count:
                case eStarConditionType.Combo_Water_Count:
                case eStarConditionType.Combo_Light_Count:
                case eStarConditionType.Combo_Dark_Count:
                    {
                        // Adds up each role's ComboSkillType counts for the keys of the
                        // condition's element and passes once the running total reaches value[0].
                        // Each element covers a base key plus its _M, _L and _EL variants, while
                        // None uses ComboDmg only.
                        flag = false;
                        int _targetCount = conditions[i].value[0];
                        Dictionary<RoleMain, BattleCountData> _battleDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Player);
                        int _nowTimes = 0;
                        foreach (RoleMain __role in _battleDatas.Keys)
                        {
                            if (__role != null && _battleDatas[__role] != null)
                            {
                                foreach (int iKey in _battleDatas[__role].ComboSkillType.Keys)
                                {
                                    if (conditions[i].conditionType == (int)eStarConditionType.Combo_None_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.ComboDmg)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];
                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Fire_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.Explode ||
                                            iKey == (int)eSkillEffectTypeData.Explode_M ||
                                            iKey == (int)eSkillEffectTypeData.Explode_L ||
                                            iKey == (int)eSkillEffectTypeData.Explode_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];

                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Earth_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.Obliterate ||
                                            iKey == (int)eSkillEffectTypeData.Obliterate_M ||
                                            iKey == (int)eSkillEffectTypeData.Obliterate_L ||
                                            iKey == (int)eSkillEffectTypeData.Obliterate_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];

                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Wind_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.Overload ||
                                            iKey == (int)eSkillEffectTypeData.Overload_M ||
                                            iKey == (int)eSkillEffectTypeData.Overload_L ||
                                            iKey == (int)eSkillEffectTypeData.Overload_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];

                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Water_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.BrokenFreeze ||
                                            iKey == (int)eSkillEffectTypeData.BrokenFreeze_M ||
                                            iKey == (int)eSkillEffectTypeData.BrokenFreeze_L ||
                                            iKey == (int)eSkillEffectTypeData.BrokenFreeze_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];
                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Dark_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.DarkCombo ||
                                            iKey == (int)eSkillEffectTypeData.DarkCombo_M ||
                                            iKey == (int)eSkillEffectTypeData.DarkCombo_L ||
                                            iKey == (int)eSkillEffectTypeData.DarkCombo_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];
                                    }
                                    else if (conditions[i].conditionType == (int)eStarConditionType.Combo_Light_Count)
                                    {
                                        if (iKey == (int)eSkillEffectTypeData.LightCombo ||
                                            iKey == (int)eSkillEffectTypeData.LightCombo_M ||
                                            iKey == (int)eSkillEffectTypeData.LightCombo_L ||
                                            iKey == (int)eSkillEffectTypeData.LightCombo_EL)
                                            _nowTimes += _battleDatas[__role].ComboSkillType[iKey];
                                    }
                                }

                                if (_nowTimes >= _targetCount)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case eStarConditionType.HeroStar1_Count:
                case eStarConditionType.HeroStar2_Count:
                case eStarConditionType.HeroStar3_Count:
                case eStarConditionType.HeroStar4_Count:
                case eStarConditionType.HeroStar5_Count:
                case eStarConditionType.HeroStar6_Count:
                case eStarConditionType.HeroStar7_Count:
                case eStarConditionType.HeroStar8_Count:
                case eStarConditionType.HeroStar9_Count:
                case eStarConditionType.HeroStar10_Count:
                    {
                        flag = false;
                        // The star threshold is the condition type's value modulo 10, and a member
                        // counts only when its StarLv is strictly above it. For example, a type
                        // value ending in 3 with value[0] 2 needs two actors above 3 stars.
                        int sourceStar = conditions[i].conditionType % 10;
                        int _targetCount = conditions[i].value[0];
                        int _nowCount = 0;
                        Actor[] actors = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                        for (int i2 = 0; i2 < actors.Length; i2++)
                        {
                            // only iterate avaiable actors
                            if (actors[i2] != null && actors[i2].memberData != null && actors[i2].memberData.RoleMain != null)
                            {
                                int checkStar = actors[i2].memberData.RoleMain.StarLv;
                                if (checkStar > sourceStar)
                                {
                                    _nowCount += 1;
                                }
                            }

                            // The count is checked on every slot, null ones included, so a target
                            // of 0 or less passes on the first slot.
                            if (_nowCount >= _targetCount)
                            {
                                flag = true;
                                break;
                            }
                        }

                    }
                    break;
            }

            // Turns the flag into the entry added for this condition, in condition order, so index
            // i always matches condition i+1.
            if (flag)
            {
                if (IsSimple)
                    _conditions.Add(1);
                else
                    _conditions.Add(conditions[i].starConditionID);
            }
            else
            {
                if (IsSimple)
                    _conditions.Add(0);
                else
                    _conditions.Add(-1);
            }
        }

        return _conditions;
    }
    #endregion


    #region BattleCount View
    public int BattleTime
    {
        // Floored seconds recorded by InitBattleCountView. It is separate from m_time, which the
        // other entry methods set.
        get { return m_BattleTime; }
    }
    /// <summary>
    /// Returns the stored dictionary itself, unlike GetItems and the other reward getters, which
    /// return copies.
    /// </summary>
    public Dictionary<RoleMain, BattleCountData> getPlayerBattleCountDatas()
    {
        return m_PlayerBattleCountDatas;
    }
    public Dictionary<RoleMain, BattleCountData> getEnemyBattleCountDatas()
    {
        return m_EnemyBattleCountDatas;
    }
    public void InitBattleCountView()
    {
        // Records the time and both teams' counters, then opens the statistics view with them and
        // the battle type. The overlay is switched off once the view is ready.
        m_BattleTime = Mathf.FloorToInt(Singleton<BattleCenter>.Ins.GetBattleTime());
        m_PlayerBattleCountDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Player);
        m_EnemyBattleCountDatas = Singleton<ActorController>.Ins.GetBattleCountDatas(eBattleTeam.T_Enemy);

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<BattleResultCountInfo_UIView>(BATTLE_RESULT_INFO, (BRCI) =>
        {
            BRCI.InitBattleResultInfo(m_PlayerBattleCountDatas, m_EnemyBattleCountDatas, Singleton<BattleCenter>.Ins.thisBattleType);
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    #endregion

}
