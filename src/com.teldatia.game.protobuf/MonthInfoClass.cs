// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class MonthInfoClass
    {
        public int days { get; set; }
        public long endTime { get; set; }
        public int isActivity { get; set; }
        public int isReceive { get; set; }
        public int monthInfoID { get; set; }
        public long startTime { get; set; }
    }
}
