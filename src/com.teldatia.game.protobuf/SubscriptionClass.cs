// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class SubscriptionClass
    {
        public string identifier { get; set; }
        public string price { get; set; }
        public string price_nt { get; set; }
        public int sid { get; set; }
        public int state { get; set; }
        public int subscriptionID { get; set; }

        public enum eState
        {
            SUBSCRIPTIONING = 1,
        }
    }
}
