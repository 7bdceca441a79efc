using System;
using Assets.Scripts.Battle.CoBattle.Event;
using Assets.Scripts.Battle.CoBattle.Model;
using com.teldatia.game.protobuf;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Controller
{
    /// <summary>
    /// The co-battle link between party members: commands go out to the game server as co-battle
    /// data (command, seat, then the values), and the server's co-battle broadcasts come back to
    /// every registered sync component as NormalEventArgs (command, seat, data).
    /// </summary>
    public class NetController : MonoBehaviour
    {
        private static NetController instance;
        public static NetController Ins
        {
            get
            {
                if (instance == null)
                {
                    GameObject _go = new GameObject("NetController");
                    instance = _go.AddComponent<NetController>();
                    _go.AddComponent<CoBattleSync>();
                }
                return instance;
            }
        }

        private event EventHandler mNotify;

        public void AddNotify(EventHandler iHandler)
        {
            mNotify -= iHandler;
            mNotify += iHandler;
        }

        /// <summary>Sends the team of a seat to the party.</summary>
        public void SendTeamData(int iPartyIndex, RoleMain[] iTeam)
        {
            GetComponent<CoBattleSync>().CmdRoleData(iPartyIndex, iTeam);
        }

        public void SendCommand(int iCommand, int iPartyIndex, ActionModel iTable)
        {
            CobattleDataPacket _packet = new CobattleDataPacket();
            _packet.data = new CobattleDataClass();
            iTable.SetValue(iCommand, iPartyIndex, _packet.data);
            Singleton<NetWorkModule>.Ins.SendPacket(_packet, null);
        }

        /// <summary>
        /// Every broadcast passes here; only those that carry co-battle data are handed on.
        /// </summary>
        public void OnBoardRecive(RootPacket iRootPacket)
        {
            if (iRootPacket == null || iRootPacket.CobattleDataBC == null || iRootPacket.CobattleDataBC.data == null)
            {
                return;
            }
            ActionModel _model = new ActionModel(iRootPacket.CobattleDataBC.data);
            // The command and the seat lead the values.
            Command _command = (Command)_model.GetLong();
            int _partyIndex = (int)_model.GetLong();
            if (mNotify != null)
            {
                mNotify(this, new NormalEventArgs(_command, _partyIndex, _model));
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
