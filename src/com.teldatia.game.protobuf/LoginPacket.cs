// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class LoginPacket
    {
        public int accountID { get; set; }
        public int channelPlatformType { get; set; }
        public string clientVersion { get; set; }
        public int serverID { get; set; }
        public int teldatiaWebLogin_sid { get; set; }
        public string teldatiaWebLogin_token { get; set; }
    }
}
