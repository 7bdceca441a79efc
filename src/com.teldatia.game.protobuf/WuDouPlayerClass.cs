// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class WuDouPlayerClass
    {
        public int fightingPower { get; set; }
        public IconClass iconClass { get; set; }
        public bool isNPC { get; set; }
        public int playerID { get; set; }
        public int rank { get; set; }
        public string serverName { get; set; }
        public List<RoleClass> team { get; set; } = new List<RoleClass>();
    }
}
