// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GoddessClass
    {
        public int goddessExp { get; set; }
        public int goddessMoodID { get; set; }
        public List<GoddessStateClass> goddessStateClass { get; set; } = new List<GoddessStateClass>();
        public int moodBuffCount { get; set; }
    }
}
