// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class CashItemClass
    {
        public int amount { get; set; }
        public int extra_amount { get; set; }
        public string identifier { get; set; }
        public int isDouble { get; set; }
        public string price { get; set; }
        public string price_nt { get; set; }
        public int serialID { get; set; }
    }
}
