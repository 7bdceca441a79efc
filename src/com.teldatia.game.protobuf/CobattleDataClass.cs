// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class CobattleDataClass
    {
        public List<bool> boolData { get; set; } = new List<bool>();
        public List<long> intData { get; set; } = new List<long>();
        public List<string> stringData { get; set; } = new List<string>();
    }
}
