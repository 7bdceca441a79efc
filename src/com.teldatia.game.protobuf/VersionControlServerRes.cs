// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class VersionControlServerRes
    {
        public int artNodeId { get; set; }
        public string customMsg { get; set; }
        public int errorCode { get; set; }
        public bool isUseSSL { get; set; }
        public string jsonInfo { get; set; }
        public string serverIP { get; set; }
        public int serverPort { get; set; }
        public int settingsNodeId { get; set; }
        public int translationNodeId { get; set; }
    }
}
