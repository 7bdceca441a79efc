// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class SkillClass
    {
        public int activeSkillLV { get; set; }
        public int awakeningSkillLV { get; set; }
        public int loopSkillLV { get; set; }
        public int passive1SkillLV { get; set; }
        public int passive2SkillLV { get; set; }
    }
}
