// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class AllianceDomainRes
    {
        public string boardContent { get; set; }
        public int exp { get; set; }
        public bool isCanEditBoard { get; set; }
        public List<int> miningPitList { get; set; } = new List<int>();
        public AllianceClass myAlliance { get; set; }
        public int rank { get; set; }
        public int remainDonateCount { get; set; }
        public int remainMiningCount { get; set; }
        public int remainSendBoxCount { get; set; }
    }
}
