// ReSharper disable once CheckNamespace

using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleValueInterFace
{
    #region 特殊副本

    #region 取得實驗室副本怪物資訊
    /// <summary>
    /// 取得實驗室副本怪物資訊
    /// </summary>
    /// <param name="iSectionID"></param>
    /// <returns></returns>
    public static List<RoleMain> GetExperimentSectionMonsterInfoList(int iSectionID)
    {
        // Returns whatever BattleValueFormula builds for the section; this class only forwards the
        // call.
        return BattleValueFormula.Ins.GetExperimentSectionMonsterInfoList(iSectionID);
    }
    #endregion

    #region 計算我方(玩家)角色陣容戰力
    /// <summary>
    /// Returns a role's power, or 0 for a null role. A RolePower of 0 or more is taken as already
    /// computed. A negative value makes it compute the power with FormulaRolePower, store the
    /// result on the role, and log it, so later calls reuse the stored value.
    /// </summary>
    public static int GetRolesPower(RoleMain iRoleMain)
    {
        int lPower = 0;
        if (iRoleMain == null)
        {
            return lPower;
        }
        else if (iRoleMain.RolePower >= 0)
        {
            return iRoleMain.RolePower;
        }
        else
        {
            lPower = BattleValueFormula.Ins.FormulaRolePower(iRoleMain);
            iRoleMain.RolePower = lPower;
            Debug.LogWarning("Caculate : " + iRoleMain.RoleDataSetting.info.name + " : " + lPower);
            return iRoleMain.RolePower;
        }
    }

    /// <summary>
    /// Team power is the sum of the power of each non-null role; null slots add nothing. For
    /// example, roles worth 100 and 250 plus an empty slot give 350.
    /// </summary>
    public static int GetRolesPower(RoleMain[] iRoleMain)
    {
        int lTeamPower = 0;
        foreach (var iRole in iRoleMain)
        {
            if (iRole != null)
            {
                lTeamPower += GetRolesPower(iRole);
            }
        }
        return lTeamPower;
    }
    #endregion

    #region 初始化實驗室副本戰鬥
    /// <summary>
    /// 初始化實驗室副本戰鬥
    /// </summary>
    /// <param name="iBattleID"></param>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForExperiment(int iBattleID,
        int iToken,
        RoleMain[] iPlayer,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // BattleValueFormula prepares both teams and reports through the delegate whether each
        // side has members. Only on success is the battle loaded. On failure only a log line is
        // written, and iCallback is never called.
        BattleValueFormula.Ins.InitBattleValueForExperiment(iBattleID, iPlayer, 
            delegate (bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    // The opponents arrive keyed by a byte, as produced by the formula, and are
                    // passed on unchanged.
                    Singleton<BattleCenter>.Ins.LoadExperiment(iBattleID, iToken, PlayerTeam, iOpponentTeam, iCallback);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }
    #endregion
    #endregion



    #region 初始化戰鬥

    /// <summary>
    /// 初始化擂台戰 - PVP
    /// </summary>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iOpponent"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForPVP(int iToken, 
        RoleMain[] iPlayer, 
        RoleMain[] iOpponent,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // PVP and the other player-versus-opponent modes share this preparation step; the flag and
        // teams it returns drive the load below.
        BattleValueFormula.Ins.InitBattleValueForPVP(iPlayer, iOpponent,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    // This argument is the only difference between the two PVP entry points: it is
                    // false here and true in the WuDou variant.
                    Singleton<BattleCenter>.Ins.LoadPVP(iToken, PlayerTeam, iOpponentTeam, iCallback, false);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }

    /// <summary>
    /// 初始化無雙戰 - PVP
    /// </summary>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iOpponent"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForWuDouPVP(int iToken,
        RoleMain[] iPlayer,
        RoleMain[] iOpponent,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        BattleValueFormula.Ins.InitBattleValueForPVP(iPlayer, iOpponent,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    Singleton<BattleCenter>.Ins.LoadPVP(iToken, PlayerTeam, iOpponentTeam, iCallback, true);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }

    /// <summary>
    /// 初始化全球戰鬥
    /// </summary>
    /// <param name="iTopScore">目前排行最高分數</param>
    /// <param name="iBattleGroup"></param>
    /// <param name="iBattleID"></param>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iOpponent"></param>
    /// <param name="iNpc"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForGlobalBattle(int iTopScore,
        WorldBossGroupData iBattleGroup,
        int iBattleID,
        int iToken,
        RoleMain[] iPlayer,
        RoleMain[] iOpponent,
        RoleMain[] iNpc,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // Global battles prepare teams the same way as PVP, then also initialize each NPC role
        // before loading; a null NPC array is skipped.
        BattleValueFormula.Ins.InitBattleValueForPVP(iPlayer, iOpponent,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    if (iNpc != null)
                    {
                        foreach (var lRole in iNpc)
                        {
                            BattleValueFormula.Ins.InitRoleInfo(lRole);
                        }
                    }

                    Singleton<BattleCenter>.Ins.LoadGlobal_Battle(iTopScore,
                        iBattleGroup,
                        iBattleID,
                        iToken,
                        PlayerTeam,
                        iOpponentTeam,
                        iNpc,
                        iCallback);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }

    /// <summary>
    /// 疑魔戰場 初始化
    /// </summary>
    /// <param name="iBattleID"></param>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iOpponent"></param>
    /// <param name="iNpc"></param>
    /// <param name="iLeastPart"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForYiMoBattle(int iBattleID, 
        int iToken,
        RoleMain[] iPlayer,
        RoleMain[] iOpponent,
        RoleMain[] iNpc,
        List<int> iLeastPart,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // Same preparation as the global battle; iLeastPart is passed through to the loader
        // unchanged.
        BattleValueFormula.Ins.InitBattleValueForPVP(iPlayer, iOpponent,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    if (iNpc != null)
                    {
                        foreach (var lRole in iNpc)
                        {
                            BattleValueFormula.Ins.InitRoleInfo(lRole);
                        }
                    }

                    Singleton<BattleCenter>.Ins.LoadYIMO_Battle(iBattleID,
                        iToken,
                        PlayerTeam,
                        iOpponentTeam,
                        iNpc,
                        iLeastPart,
                        iCallback);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }

    /// <summary>
    /// 初始化現況戰鬥
    /// </summary>
    /// <param name="iTopScore">目前排行最高分數</param>
    /// <param name="iBattleGroup"></param>
    /// <param name="iBattleID"></param>
    /// <param name="iToken"></param>
    /// <param name="iPlayer"></param>
    /// <param name="iOpponent"></param>
    /// <param name="iNpc"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForCoFight(int iTopScore,
        WorldBossGroupData iBattleGroup,
        int iBattleID,
        int iToken,
        RoleMain[] iPlayer,
        RoleMain[] iOpponent,
        RoleMain[] iNpc,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback)
    {
        // The co-fight is prepared exactly like the global battle and then loaded through
        // LoadCo_Battle, the same loader that FightLoadingState calls directly with empty teams.
        BattleValueFormula.Ins.InitBattleValueForPVP(iPlayer, iOpponent,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponentTeam)
            {
                if (ibool)
                {
                    if(iNpc != null)
                    {
                        foreach(var lRole in iNpc)
                        {
                            BattleValueFormula.Ins.InitRoleInfo(lRole);
                        }
                    }

                    Singleton<BattleCenter>.Ins.LoadCo_Battle(iBattleGroup,
                        iBattleID,
                        iToken,
                        PlayerTeam,
                        iOpponentTeam,
                        iNpc,
                        iCallback);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }

    /// <summary>
    /// 初始化關卡戰鬥 - PVE
    /// </summary>
    /// <param name="iSectionID"></param>
    /// <param name="iToken"></param>
    /// <param name="iRewardCount">分享獎勵 數量倍數</param>
    /// <param name="iPlayer"></param>
    /// <param name="iCallback"></param>
    public static void InitBattleValueForPVE(int iSectionID, 
        int iToken,
        int iRewardCount,
        RoleMain[] iPlayer,
        Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallback,
        bool iIsTorturial = false)
    {

        // PVE prepares the player team against the section's enemies. The reward multiplier and
        // the tutorial flag only pass through to LoadPVE.
        BattleValueFormula.Ins.InitBattleValueForPVE(iPlayer, iSectionID,
            delegate(bool ibool, RoleMain[] PlayerTeam, Dictionary<byte, RoleMain[]> iOpponent)
            {
                if (ibool)
                {
                    Singleton<BattleCenter>.Ins.LoadPVE(iSectionID, iToken, iRewardCount,PlayerTeam, iOpponent, iCallback, iIsTorturial);
                }
                else
                {
                    Debug.Log("初始化失敗 ! 我方或敵方沒人");
                }
            });
    }
    #endregion
}
