// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class AccountClientInfoLoginPacket
    {
        public string advertisementID { get; set; }
        public int channelPlatformType { get; set; }
        public string clientVersion { get; set; }
        public int createAccountType { get; set; }
        public string customAccount { get; set; }
        public string deviceID { get; set; }
        public string deviceModel { get; set; }
        public bool isRoot { get; set; }
        public string languageCode { get; set; }
        public string osVersion { get; set; }
        public string passWord { get; set; }
        public string socialAccount { get; set; }
        public int socialAccountType { get; set; }
        public string socialOpenId { get; set; }
        public int teldatiaWebLogin_sid { get; set; }
    }
}
