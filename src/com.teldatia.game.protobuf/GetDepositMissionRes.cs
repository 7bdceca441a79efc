// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetDepositMissionRes
    {
        public int errorCode { get; set; }
        public List<DepositMissionClass> missionList { get; set; } = new List<DepositMissionClass>();
        public int nowAmount { get; set; }
        public List<int> receivedID { get; set; } = new List<int>();
    }
}
