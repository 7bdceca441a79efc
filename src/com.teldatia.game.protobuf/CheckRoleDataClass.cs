// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class CheckRoleDataClass
    {
        public int dmgvalue { get; set; }
        public int hpvalue { get; set; }
        public int intvalue { get; set; }
        public int sid { get; set; }
        public int sprvalue { get; set; }
        public int strvalue { get; set; }
        public int vitvalue { get; set; }
    }
}
