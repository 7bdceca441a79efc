// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GemPlateClass
    {
        public List<GemOrderClass> gemOrder { get; set; } = new List<GemOrderClass>();
        public int gemPlateID { get; set; }
        public byte gemPlateLV { get; set; }
        public int partnerID { get; set; }
        public int serialID { get; set; }
        public int state { get; set; }
    }
}
