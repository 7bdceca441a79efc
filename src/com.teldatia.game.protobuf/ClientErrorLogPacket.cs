// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class ClientErrorLogPacket
    {
        public string accountID { get; set; }
        public string assetVersion { get; set; }
        public string clientVersion { get; set; }
        public string customStr { get; set; }
        public string customStr_2 { get; set; }
        public string errorLog { get; set; }
        public int eventID { get; set; }
        public string stackTrace { get; set; }
        public string uiStack { get; set; }
    }
}
