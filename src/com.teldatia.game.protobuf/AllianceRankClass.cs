// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class AllianceRankClass
    {
        public int badgeID { get; set; }
        public int exp { get; set; }
        public int lv { get; set; }
        public int maxMembers { get; set; }
        public int members { get; set; }
        public string name { get; set; }
        public int rank { get; set; }
    }
}
