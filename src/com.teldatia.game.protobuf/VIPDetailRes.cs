// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class VIPDetailRes
    {
        public int buyEnergyCount { get; set; }
        public int buySkillCount { get; set; }
        public int pointGoldCount { get; set; }
    }
}
