// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GiftInfoClass
    {
        public string banner { get; set; }
        public int buyCount { get; set; }
        public int buyLimit { get; set; }
        public string condition { get; set; }
        public long endTime { get; set; }
        public string explain { get; set; }
        public int giftID { get; set; }
        public List<GetObjClass> goodsList { get; set; } = new List<GetObjClass>();
        public List<int> iconList { get; set; } = new List<int>();
        public string identifier { get; set; }
        public string name { get; set; }
        public int order { get; set; }
        public string price { get; set; }
        public string price_nt { get; set; }
        public int sid { get; set; }
        public long startTime { get; set; }
        public string type { get; set; }
    }
}
