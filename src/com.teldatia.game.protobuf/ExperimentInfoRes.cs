// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class ExperimentInfoRes
    {
        public List<GetObjClass> autoRewardList { get; set; } = new List<GetObjClass>();
        public ExperimentTeamHpClass enemyTeamHp { get; set; }
        public int errorCode { get; set; }
        public ExperimentTeamHpClass myTeamHp { get; set; }
        public int nowSectionID { get; set; }
        public int resetCount { get; set; }
    }
}
