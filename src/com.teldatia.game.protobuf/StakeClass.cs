// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class StakeClass
    {
        public long nextTime { get; set; }
        public int roleSid { get; set; }
        public int stakeID { get; set; }
        public int stakeLV { get; set; }
        public int trainingType { get; set; }
    }
}
