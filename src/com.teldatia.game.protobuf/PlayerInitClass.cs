// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class PlayerInitClass
    {
        public int isTodayFristLogin { get; set; }
        public long lastLoginTime { get; set; }
        public int loginDays { get; set; }
        public bool named { get; set; }
        public int playerID { get; set; }
        public int rankExp { get; set; }
        public string token { get; set; }
    }
}
