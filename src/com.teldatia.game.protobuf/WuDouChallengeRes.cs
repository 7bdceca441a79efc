// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class WuDouChallengeRes
    {
        public List<GetObjClass> costList { get; set; } = new List<GetObjClass>();
        public int errorCode { get; set; }
        public List<RoleClass> opponentTeam { get; set; } = new List<RoleClass>();
        public int remainCount { get; set; }
        public int token { get; set; }
    }
}
