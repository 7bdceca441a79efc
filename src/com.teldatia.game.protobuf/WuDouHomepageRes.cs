// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class WuDouHomepageRes
    {
        public int buyCost { get; set; }
        public int buyCount { get; set; }
        public List<WuDouPlayerClass> lastWeekRankList { get; set; } = new List<WuDouPlayerClass>();
        public int myRank { get; set; }
        public int remainCount { get; set; }
        public List<WuDouPlayerClass> topPlayerList { get; set; } = new List<WuDouPlayerClass>();
    }
}
