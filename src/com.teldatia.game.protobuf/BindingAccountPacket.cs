// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class BindingAccountPacket
    {
        public bool isForced { get; set; }
        public string newSocialAccountID { get; set; }
        public int newSocialAccountType { get; set; }
        public string newSocialOpenId { get; set; }
        public int newTeldatiaWebLogin_sid { get; set; }
        public string orgCustomAccountID { get; set; }
    }
}
