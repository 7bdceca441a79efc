// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class ActivityAreaClass
    {
        public int areaID { get; set; }
        public string banner { get; set; }
        public string bannerCenter { get; set; }
        public long endTime { get; set; }
        public int passedCount { get; set; }
        public long startTime { get; set; }
    }
}
