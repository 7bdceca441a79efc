// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class FightingResultPacket
    {
        public BattleAchiAwakeClass AwakeRecord { get; set; }
        public BattleAchiComboClass ComboRecord { get; set; }
        public int fightToken { get; set; }
        public BattleAchiInterupClass InterupRecord { get; set; }
        public List<int> starCount { get; set; } = new List<int>();
        public int timeCostSec { get; set; }
        public int winLose { get; set; }
    }
}
