// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class WuDouReportDetailRes
    {
        public List<int> numericalList { get; set; } = new List<int>();
        public List<RoleClass> opponentTeam { get; set; } = new List<RoleClass>();
    }
}
