// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class ColiseumCountRes
    {
        public int pvp_Count { get; set; }
        public int wb_Count { get; set; }
        public int wudou_Count { get; set; }
        public int yimo_Count { get; set; }
        public long yimo_EndDate { get; set; }
        public long yimo_StartDate { get; set; }
    }
}
