// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class ServerListClass
    {
        public int serverID { get; set; }
        public string serverName { get; set; }
        public string serverNote { get; set; }
        public int serverState { get; set; }

        public static class Types
        {
            public enum ServerStatusType
            {
                ServerNORMALSTATUS = 0,
                ServerMAINTAINSSTATUS = 1,
                ServerBUSYSTATUS = 2,
                ServerHOTSTATUS = 3,
                ServerNEWSTATUS = 4,
                ServerHIDDENSTATUS = 5,
                ServerFULLSTATUS = 6,
            }
        }
    }
}
