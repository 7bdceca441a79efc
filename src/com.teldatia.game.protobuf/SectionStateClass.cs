// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class SectionStateClass
    {
        public int colorEgg { get; set; }
        public int extraRefreshCount { get; set; }
        public int limitItemCount { get; set; }
        public int mapBonusState { get; set; }
        public int sectionID { get; set; }
        public int sectionState { get; set; }
        public List<int> starCount { get; set; } = new List<int>();
    }
}
