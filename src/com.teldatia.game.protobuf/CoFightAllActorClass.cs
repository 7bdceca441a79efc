// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class CoFightAllActorClass
    {
        public int battleTime { get; set; }
        public int emenyTeamMana { get; set; }
        public List<CoFightActorClass> enemyTeamMember { get; set; } = new List<CoFightActorClass>();
        public int myTeamMana { get; set; }
        public List<CoFightActorClass> myTeamMember { get; set; } = new List<CoFightActorClass>();
    }
}
