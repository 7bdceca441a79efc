// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetCFRewardRes
    {
        public int errorCode { get; set; }
        public List<GetObjClass> itemList { get; set; } = new List<GetObjClass>();
        public int nowClickCount { get; set; }
    }
}
