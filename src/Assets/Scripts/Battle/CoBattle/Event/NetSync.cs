using System;
using Assets.Scripts.Battle.CoBattle.Controller;
using Assets.Scripts.Battle.CoBattle.Model;

namespace Assets.Scripts.Battle.CoBattle.Event
{
    /// <summary>
    /// Base of the components that keep a co-battle in step between party members: each one
    /// has a sync ID (partyIndex; the local player's seat when it sends, unless the loader gives
    /// one), is local when this client drives it, sends its commands with the values it gathered
    /// in table through NetController, and gets every command of the party in OnNotification.
    /// </summary>
    public abstract class NetSync : BaseComponet
    {
        public int partyIndex = -1;
        public bool local = true;
        protected ActionModel table = new ActionModel();

        /// <summary>True when this client drives the object.</summary>
        public bool IsLocal()
        {
            return local;
        }

        protected void SendCommand(Command iCommand, ActionModel iTable)
        {
            SendCommand((int)iCommand, iTable);
        }

        protected void SendCommand(int iCommand, ActionModel iTable)
        {
            NetController.Ins.SendCommand(iCommand, partyIndex < 0 ? CoBattleModel.Ins.partyIndex : partyIndex, iTable);
            iTable.Clear();
        }

        /// <summary>The seat that sent the command.</summary>
        protected int GetPartyIndex(EventArgs e)
        {
            return NormalEventArgs.GetParam<int>(e, 1);
        }

        public abstract void OnNotification(object sender, EventArgs e);
    }
}
