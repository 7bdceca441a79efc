/*
 * Serializes co-op battle team data, ready signals and mana changes into the inherited ActionModel
 * table, sends them as commands, and decodes incoming notifications back into roles and mana. Each
 * Cmd method clears the table, appends values in a fixed order and calls SendCommand. The matching
 * Rpc method must read the same values in the same order, because entries are read by position.
 * When the model accepts incoming role data, the server rebroadcasts every player's team.
 */
using Assets.Scripts.Battle.CoBattle.Event;
using Assets.Scripts.Battle.CoBattle.Model;
using Assets.Scripts.Battle.CoBattle.Service;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Battle.CoBattle.Controller
{
    public class CoBattleSync : NetSync
    {
        private void Awake()
        {
            // Subscribes OnNotification to the shared NetController so incoming commands reach
            // this component.
            NetController.Ins.AddNotify(OnNotification);
        }
        #region NetFunc
        /// <summary>
        /// Writes the role ID, star level, level and quality, then six equipment slots, then nine
        /// skill levels. For example, a role wearing two items writes 4 + (2×3 + 4×1) + 9 = 23
        /// entries.
        /// </summary>
        private void AddRoleMainToData(RoleMain roleMain)
        {
            table.AddLong(roleMain.RoleMainID);                  //角色ID
            table.AddLong(roleMain.StarLv);                         //星等
            table.AddLong(roleMain.Level);                  //等級
            table.AddLong(roleMain.GetCurrentQuality());                 //品質
            // 穿戴裝備
            for (int j = 0; j < 6; j++)
            {
                // Assumes WearedEquips has at least six slots. An empty slot writes a single
                // false, so the reader knows to skip its ID and level.
                Equip equip = roleMain.WearedEquips[j];
                if (equip != null)
                {
                    table.AddBool(true);
                    table.AddLong(equip.equipID);
                    table.AddLong(equip.equipLV);
                }
                else
                {
                    table.AddBool(false);
                }
            }
            // 技能(提供9個技能Slot當成Data空間)
            for (int j = 0; j < 9; j++)
            {
                // A missing skill writes level 0, so every role always takes nine skill entries.
                Skill skill = roleMain.GetSkill((SkillEnum.eSkillType)j);
                if (skill != null)
                {
                    table.AddLong(skill.Level);
                }
                else
                {
                    table.AddLong(0);
                }

            }
        }
        /// <summary>
        /// Must read in exactly the order AddRoleMainToData writes, or every later value in the
        /// packet shifts.
        /// </summary>
        private RoleMain LoadDataToRole(ActionModel table)
        {
            // actor
            int roleID = (int)table.GetLong();
            int starLv = (int)table.GetLong();
            int roleLv = (int)table.GetLong();
            int roleQuta = (int)table.GetLong();
            Equip[] equip = new Equip[6];
            // equip
            for (int j = 0; j < 6; j++)
            {
                if (table.GetBool())
                {
                    // Arguments are evaluated left to right, so the first long read is the
                    // equipment ID and the second is its level.
                    equip[j] = new Equip((int)table.GetLong(), (int)table.GetLong());
                }
            }
            // skill
            int[] skillInfo = new int[9];
            for (int j = 0; j < 9; j++)
            {
                skillInfo[j] = (int)table.GetLong();
            }
            return ActorService.CreateRoleMain(roleID, starLv, roleLv, skillInfo, equip);
        }

        /// <summary>
        /// Writes a presence flag for each array slot. RpcRoleData always reads five slots, so the
        /// array needs five entries to stay aligned.
        /// </summary>
        public void CmdRoleData(int partyIndex, RoleMain[] roleMain)
        {
            table.Clear();
            table.AddLong(partyIndex);
            foreach(var role in roleMain)
            {
                if(role == null) { table.AddBool(false); }
                else
                {
                    table.AddBool(true);
                    AddRoleMainToData(role);
                }
            }
            SendCommand(Command.SendRoleData,table);
        }
        public void RpcRoleData(int partyIndex, ActionModel actionModel)
        {
            // This leading long is the partyIndex written by CmdRoleData. The partyIndex argument
            // comes from the notification instead.
            int playerIndex = (int)actionModel.GetLong();
            RoleMain[] roleMain = new RoleMain[5];
            for(int i=0;i< roleMain.Length; i++)
            {
                if (actionModel.GetBool()) {
                    roleMain[i] = LoadDataToRole(actionModel);
                }               
            }
            Debug.Log("收到資料"+ partyIndex);
            // A true result makes this instance rebroadcast all teams; SendTeamData returns early
            // unless it is the server.
            if(CoBattleModel.Ins.AddToPlayerList(playerIndex, roleMain))
            {
                SendTeamData();
            }
        }
        public void SendTeamData()
        {
            if (!CoBattleModel.Ins.IsServer()) { return; }
            List<PlayerData> PlayerDataList = CoBattleModel.Ins.playerList;
            for (int i = 0; i < PlayerDataList.Count; i++)
            {
                CmdRoleData(PlayerDataList[i].partyIndex, PlayerDataList[i].team);
            }
        }

        public void CmdReady()
        {
            // Only the locally owned instance sends these commands.
            if (!IsLocal()) { return; }
            table.Clear();
            table.AddLong(partyIndex);
            SendCommand(Command.SendReady,table);
        }
        public void RpcReady(ActionModel json)
        {
            long time = json.GetLong();
        }
        public void CmdStartFight(int sp)
        {
            if (!IsLocal()) { return; }
            table.Clear();
            table.AddLong(sp);
            SendCommand(Command.StartFight,table);
        }
        public void RpcStartFight(ActionModel json)
        {
            long time = json.GetLong(); ;
        }
        public void CmdSetMana(eBattleTeam team,int mana,int timetag)
        {
            if (!IsLocal()) { return; }
            table.Clear();
            table.AddLong((int)team);
            table.AddLong(mana);
            table.AddLong(timetag);
            SendCommand(Command.SetMana,table);
        }
        public void RpcSetMana(int partyIndex, ActionModel json)
        {
            // Reads in the order CmdSetMana wrote: team, mana, then time tag.
            var team = (eBattleTeam)json.GetLong();
            long mana = json.GetLong();
            long timetag = json.GetLong();
            ActorController.Ins.SetMana(team, (int)mana);
        }
        #endregion
        #region Interface
        public override void OnNotification(object sender, EventArgs e)
        {
            // Parameter 0 holds the command and parameter 2 holds the ActionModel payload.
            // Commands other than these three are ignored.
            Command cmd = NormalEventArgs.GetParam<Command>(e, 0);
            if (cmd == Command.SendReady)
            {
                ActionModel pack = NormalEventArgs.GetParam<ActionModel>(e, 2);
                RpcReady(pack);
            }
            else if (cmd == Command.SendRoleData)
            {
                int partyIndex =GetPartyIndex(e);
                ActionModel pack = NormalEventArgs.GetParam<ActionModel>(e, 2);
                RpcRoleData(partyIndex, pack);
            }
            else if(cmd == Command.SetMana)
            {
                int partyIndex = GetPartyIndex(e);
                ActionModel pack = NormalEventArgs.GetParam<ActionModel>(e, 2);
                RpcSetMana(partyIndex, pack);
            }
        }
        #endregion
    }
}
