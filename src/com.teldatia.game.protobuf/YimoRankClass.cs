// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class YimoRankClass
    {
        public int battlePower { get; set; }
        public IconClass iconClass { get; set; }
        public int ranking { get; set; }
        public int score { get; set; }
    }
}
