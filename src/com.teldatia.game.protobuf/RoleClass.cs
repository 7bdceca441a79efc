// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class RoleClass
    {
        public int roleExp { get; set; }
        public int roleID { get; set; }
        public int roleLV { get; set; }
        public int roleSid { get; set; }
        public int roleStar { get; set; }
        public SkillClass skillsLV { get; set; }
    }
}
