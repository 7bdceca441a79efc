// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class AccountClientInfoLoginRes
    {
        public int accountID { get; set; }
        public List<ServerListClass> allServerList { get; set; } = new List<ServerListClass>();
        public int backendDevelopMode { get; set; }
        public int errorCode { get; set; }
        public List<ServerListClass> lastLoginedServerList { get; set; } = new List<ServerListClass>();
        public ServerListClass suggestedServer { get; set; }
    }
}
