// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class DragonExchangeClass
    {
        public int costAmount { get; set; }
        public int costItemID { get; set; }
        public int exchangeID { get; set; }
        public int exchangeStatus { get; set; }
        public int itemAmount { get; set; }
        public int itemID { get; set; }
    }
}
