// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class AreaStateClass
    {
        public int allStar { get; set; }
        public int areaID { get; set; }
        public int areaState { get; set; }
        public int clearCount { get; set; }
        public List<int> receiveStarReward { get; set; } = new List<int>();
    }
}
