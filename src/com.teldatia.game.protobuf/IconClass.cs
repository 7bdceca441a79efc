// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class IconClass
    {
        public int accLV { get; set; }
        public string accName { get; set; }
        public string accNickName { get; set; }
        public int accType { get; set; }
        public int accVip { get; set; }
        public bool isShowMySocialIcon { get; set; }
        public RoleClass leaderRole { get; set; }
        public int roleMainID { get; set; }
        public string socialOpenId { get; set; }
    }
}
