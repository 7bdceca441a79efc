// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class CeremonyQuestRes
    {
        public int ceremonyID { get; set; }
        public int gotFinalReward { get; set; }
        public List<CeremonyClass> quests { get; set; } = new List<CeremonyClass>();
        public long timeLeft { get; set; }
    }
}
