// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetWorldBossInfoRes
    {
        public int attributeType { get; set; }
        public int bossGroupID { get; set; }
        public int bossIndex { get; set; }
        public int enemyTypeID { get; set; }
        public int errorCode { get; set; }
        public int extraItemAmount { get; set; }
        public int extraItemID { get; set; }
        public List<WorldBossInvitedClass> friendList { get; set; } = new List<WorldBossInvitedClass>();
        public bool isOpen { get; set; }
        public int nowTimes { get; set; }
        public List<int> rankID { get; set; } = new List<int>();
        public List<int> rankRoleSid { get; set; } = new List<int>();
        public List<int> restrainRoleID { get; set; } = new List<int>();
        public int sexType { get; set; }
        public int topScore { get; set; }
    }
}
