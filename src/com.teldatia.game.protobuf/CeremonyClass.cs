// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class CeremonyClass
    {
        public int completedTimes { get; set; }
        public int day { get; set; }
        public int gotReward { get; set; }
        public int questID { get; set; }
    }
}
