// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetYimoRankListRes
    {
        public long endDate { get; set; }
        public YimoRankClass myRank { get; set; }
        public List<YimoRankClass> rankList { get; set; } = new List<YimoRankClass>();
    }
}
