// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GemLevelUpPacket
    {
        public int gemPlateID { get; set; }
        public GemClass mainGemData { get; set; }
        public int number { get; set; }
        public int roleSID { get; set; }
        public List<GemClass> stuffGemData { get; set; } = new List<GemClass>();
    }
}
