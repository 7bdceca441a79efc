// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class AllianceClass
    {
        public int badgeID { get; set; }
        public bool isApplied { get; set; }
        public string leaderName { get; set; }
        public int lv { get; set; }
        public int maxMembers { get; set; }
        public int members { get; set; }
        public string name { get; set; }
        public int recruitCondition { get; set; }
        public int recruitLv { get; set; }
        public string recruitMessage { get; set; }
        public int sid { get; set; }
    }
}
