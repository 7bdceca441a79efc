// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class ProductClass
    {
        public string condition { get; set; }
        public int currencyType { get; set; }
        public int itemID { get; set; }
        public int itemSet { get; set; }
        public int maxBuyCount { get; set; }
        public int nowBuyCount { get; set; }
        public int price { get; set; }
        public string productPromo { get; set; }
        public int productSID { get; set; }
        public int shelfType { get; set; }
    }
}
