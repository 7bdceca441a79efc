// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class AllianceMemberClass
    {
        public int donateValue { get; set; }
        public IconClass iconClass { get; set; }
        public int playerID { get; set; }
        public int rank { get; set; }
        public int vocation { get; set; }
        public string vocationName { get; set; }
    }
}
