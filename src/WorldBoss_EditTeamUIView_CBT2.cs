/*
 * Team setup screen for the world boss, built on EditTeamUIView_MyTeamBase. Every change goes into
 * WorldBossModule: the role team through AddMyTeam and RemoveMyTeam, the friend through
 * SupportFriendID. RefreshPage redraws whichever tab is open. Starting a battle builds both teams
 * from the module, asks the server for a challenge token, and only then enters Battle.GlobalFight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 世界王編隊：「我的」頁編輯 WorldBossModule 保存的世界王隊伍，「好友」頁選一位好友支援，
/// 開始挑戰後以目前魔王進入世界王戰鬥。
/// </summary>
public class WorldBoss_EditTeamUIView_CBT2 : EditTeamUIView_MyTeamBase
{
    void Start()
    {
        // UIInitEnd runs only after the base setup finishes and the My page has been selected.
        // Both refresh callbacks use RefreshPage.
        InitTeamEditGO(() =>
        {
            SetWorldBossTeamPageClick(eEditTeam.Btn_My);
            UIInitEnd();
        }, eEditTeamType.WorldBoss, RefreshPage, RefreshPage, OnClick_StartBattle, OnClick_TeamPage);
        CreateReturnBtn(eSystemIDData.WorldBoss);
    }

    private void OnClick_TeamPage(eEditTeam iPage)
    {
        RefreshPage();
    }

    /// <summary>
    /// Any page other than Btn_Friend shows the role list.
    /// </summary>
    private void RefreshPage()
    {
        if (NowPage == eEditTeam.Btn_Friend)
        {
            RefreshFriendList();
        }
        else
        {
            RefreshRoleList();
        }
    }

    private void RefreshRoleList()
    {
        ShowMyRoles(Singleton<WorldBossModule>.Ins.MyTeam, OnClickRole);
    }

    private void RefreshFriendList()
    {
        List<WorldBossInvitedClass> _friends = Singleton<WorldBossModule>.Ins.FriendList;
        // Each friend is shown as their leader role, and the index of a role matches the index of
        // its friend.
        List<RoleMain> _friendRoles = _friends.Select(x => new RoleMain(x.detailClass.iconClassData.leaderRole)).ToList();
        AddFriendHeroContentForLoop(_friendRoles, (Transform iTrans, int iNum) =>
        {
            // Slots past the friend count are left as they are.
            if (iNum >= _friends.Count)
            {
                return;
            }

            FriendMember _member = iTrans.gameObject.GetorAddComponent<FriendMember>();
            _member.FriendData = _friends[iNum];
            _member.RoleMain = _friendRoles[iNum];
            _member.FatherGo = iTrans.gameObject;
            _member.InfoContents = GetGOs(iTrans, EnumToStringArray<eInfoContent>());
            _member.Power = BattleValueInterFace.GetRolesPower(_friendRoles[iNum]);
            // The highlight follows SupportFriendID, so the redraw after a click moves it to the
            // new choice.
            _member.SetIsSelect(_friends[iNum].playerID == Singleton<WorldBossModule>.Ins.SupportFriendID);
            iTrans.gameObject.SetActive(true);
            SetFriInfoContent(_member, OnClickFriend);
        });
    }

    /// <summary>在世界王隊伍中則移出，不在則加入，隊伍已滿時提示</summary>
    private void OnClickRole(bool iState, int iSerialID)
    {
        WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;
        // Toggles membership. AddMyTeam can only fail here because the team is full, since
        // duplicates are ruled out by the Contains check.
        if (_worldBoss.MyTeam.Contains(iSerialID))
        {
            _worldBoss.RemoveMyTeam(iSerialID);
        }
        else if (!_worldBoss.AddMyTeam(iSerialID))
        {
            HintViewMessge(eGameText.UIPhrase.Team.TeamFull);
            // A full team plays no sound and does not redraw.
            return;
        }
        PlaySE("04_ClickToUse1");
        RefreshRoleList();
    }

    /// <summary>只能選一位好友支援，再點一次取消</summary>
    private void OnClickFriend(bool iState, int iPlayerID)
    {
        WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;
        // With SupportFriendID 12, clicking 12 clears it to -1, while clicking 7 switches it to 7.
        // Only one friend can be chosen.
        _worldBoss.SupportFriendID = _worldBoss.SupportFriendID == iPlayerID ? -1 : iPlayerID;
        PlaySE("04_ClickToUse1");
        RefreshFriendList();
    }

    private void OnClick_StartBattle()
    {
        WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;
        // An empty team stops before any request is sent.
        if (_worldBoss.MyTeam.Count == 0)
        {
            HintViewMessge(eGameText.UIPhrase.Team.team_not_null);
            return;
        }

        WorldBossData _boss = _worldBoss.WorldBossData;
        WorldBossGroupData _group = _worldBoss.WorldBossGroupData;

        // Find returns null when no friend is chosen (-1) or the chosen one is not in the list,
        // and then the team goes without a friend.
        WorldBossInvitedClass _friend = _worldBoss.FriendList.Find(x => x.playerID == _worldBoss.SupportFriendID);
        RoleMain[] _player = _friend != null ? ToBattleTeam(_worldBoss.MyTeam, new RoleMain(_friend.detailClass.iconClassData.leaderRole)) : ToBattleTeam(_worldBoss.MyTeam);
        // The enemy side is a single boss built from the current WorldBossData's boss1 fields.
        RoleMain[] _enemy = new RoleMain[] { CreateBoss(_boss.boss1_Info.roleMainID, _boss.boss1_StarRank, _boss.boss1_Lv, _boss.boss1_EnemyType) };

        PlaySE("01_ClickInto");
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // Both teams are built before the request, so the battle uses the team as it was when the
        // button was pressed.
        _worldBoss.SyncStartChallenge((bool iIsSuccess, int iToken) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            // A failed start shows a generic data error dialog, and nowTimes keeps its old value.
            if (!iIsSuccess)
            {
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.DialogSentence.message_data_error), null);
                return;
            }

            CloseRTCamera();
            // The battle gets the module's current TopScore, the boss group, the boss ID and the
            // token from the server.
            Singleton<Battle>.Ins.GlobalFight(_worldBoss.TopScore, _group, _boss.bossID, iToken, _player, _enemy, null,
                (GameObject iBattleSceneGObj, bool iIsWin, BattleResult_UIView.eBattleResultBackType iType) =>
                {
                });
        });
    }
}
