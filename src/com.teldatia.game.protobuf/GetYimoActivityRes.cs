// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetYimoActivityRes
    {
        public int attributeType { get; set; }
        public string bannerUrl { get; set; }
        public long endDate { get; set; }
        public int enemyTypeID { get; set; }
        public List<int> restrainRoleID { get; set; } = new List<int>();
        public int sex { get; set; }
        public long startDate { get; set; }
    }
}
