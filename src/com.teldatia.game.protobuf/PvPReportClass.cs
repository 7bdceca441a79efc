// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class PvPReportClass
    {
        public int fightingPower { get; set; }
        public IconClass iconClass { get; set; }
        public bool isWin { get; set; }
        public long time { get; set; }
    }
}
