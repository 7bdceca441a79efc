/*
 * On Start, the screen registers OnClick_StartBattle with the base team editor. A click checks the
 * team, then builds the player, boss and NPC arrays and asks the server to start. If the server
 * agrees, the screen closes the boss camera and starts the fight. When the battle ends, the module
 * is flagged to refresh its state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逸魔戰場的編隊畫面：從自己的角色中選出隊伍，挑戰主畫面所選的魔王部位。
/// 隊伍一開始為目前使用中的 PVE 隊伍。
/// </summary>
public class Yimo_EditTeam_MainUI : EditTeamUIView_MyTeamBase
{
    void Start()
    {
        InitMyTeamEdit(eSystemIDData.YimoBattle, eEditTeamType.Yimo, OnClick_StartBattle);
    }

    private void OnClick_StartBattle()
    {
        // With an empty team, the player gets a hint and no request is sent.
        if (m_teamSIDs.Count == 0)
        {
            HintViewMessge(eGameText.UIPhrase.Team.team_not_null);
            return;
        }

        YimoBattleModule _yimo = Singleton<YimoBattleModule>.Ins;
        YimoPartData _part = _yimo.NowBossPartData.PartData;

        RoleMain[] _player = ToBattleTeam(m_teamSIDs);

        // 魔王依逸魔等級提升等級
        int _bossLv = _part.boss_Lv + _part.lvPlus * _yimo.BossNowLv;
        RoleMain[] _enemy = new RoleMain[] { CreateBoss(_part.boss_ID.roleMainID, _part.boss_StarRank, _bossLv, _part.boss_EnemyType) };

        List<RoleMain> _npc = new List<RoleMain>();
        // needNPCID may be null. IDs of 0 or less are skipped, so [0, 5] yields one NPC.
        if (_part.needNPCID != null)
        {
            foreach (int _npcID in _part.needNPCID)
            {
                if (_npcID > 0)
                {
                    _npc.Add(new RoleMain(_npcID));
                }
            }
        }

        PlaySE("01_ClickInto");
        // The loading view opens before the request, and the callback closes it first, whatever
        // the result.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        _yimo.Send_StartYimoBattle((bool iIsSuccess, int iToken) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (!iIsSuccess)
            {
                // On failure the dialog is shown and the screen stays as it was, with the camera
                // untouched.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.DialogSentence.message_yimo_date_error), null);
                return;
            }

            // The camera is closed only after a successful start.
            CloseRTCamera();
            Singleton<Battle>.Ins.YiMoFight(_part.partID, iToken, _player, _enemy, _npc.ToArray(), _yimo.GetLeastPartIDs(),
                (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) =>
                {
                    // The flag is set whether the battle was won or lost.
                    _yimo.isNeedUpdateStatePacket = true;
                });
        });
    }
}
