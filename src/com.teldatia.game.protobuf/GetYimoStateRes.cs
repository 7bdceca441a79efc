// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetYimoStateRes
    {
        public int bossID { get; set; }
        public int bossLv { get; set; }
        public int buyCount { get; set; }
        public List<int> chestState { get; set; } = new List<int>();
        public int errorCode { get; set; }
        public int nowRank { get; set; }
        public int nowScore { get; set; }
        public List<int> partHpRate { get; set; } = new List<int>();
        public List<int> partID { get; set; } = new List<int>();
        public int remainCount { get; set; }
    }
}
