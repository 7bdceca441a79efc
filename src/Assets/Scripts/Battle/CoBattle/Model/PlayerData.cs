/*
 * Holds one seat's data: its seat number, its team of RoleMain entries, a list of NewActor values
 * and an offline flag that CoBattleModel.nextMaster checks. One constructor builds a placeholder
 * team for the seat and the other takes a team from the caller; SetRoleMain swaps the team later.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Battle.CoBattle.Controller;
namespace Assets.Scripts.Battle.CoBattle.Model
{
    public class PlayerData
    {
        /// <summary>
        /// 隊伍ID
        /// </summary>
        public int partyIndex=-1;
        /// <summary>
        /// 玩家團隊
        /// </summary>
        public RoleMain[] team;
        /// <summary>
        /// 只有計算需要的參數，記著使用前要Refresh
        /// </summary>
        public List<NewActor> teamList;
        /// <summary>
        /// 是否是離線顯示
        /// </summary>
        public bool offline = false;
        /// <summary>
        /// Allocates five empty slots. Only seats 0, 1 and 2 get a default role in the first slot;
        /// any other seat keeps all five slots empty.
        /// </summary>
        public PlayerData(int partyIndex)
        {
            this.partyIndex = partyIndex;
            team = new RoleMain[5];
            if (partyIndex == 0)
            {
                team[0] = GetDefaultRole(130000609);
            }
            else if (partyIndex == 1)
            {
                team[0] = GetDefaultRole(130000209);
            }
            else if (partyIndex == 2)
            {
                team[0] = GetDefaultRole(130000309);
            }
        }
        public PlayerData(int partyIndex, RoleMain[] team)
        {
            this.partyIndex = partyIndex;
            // Stores the caller's array reference, so later changes to that array show through
            // team.
            this.team = team;
        }
        public void SetRoleMain(RoleMain[] team)
        {
            this.team = team;
        }
        public RoleMain GetDefaultRole(int id)
        {
            // All nine skill levels are 1. The role is built with the two other 1 arguments and
            // RoleMain's default sid and elite values.
            var skillLv = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            RoleMain roleMain = new RoleMain(
                                  RoleMain.GetDefault_Sid(), id, 1, 1, skillLv,
                                  RoleMain.GetDefault_Elite());

            return roleMain;
        }
    }
}
