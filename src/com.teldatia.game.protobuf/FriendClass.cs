// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class FriendClass
    {
        public int fighting_force { get; set; }
        public int get_state { get; set; }
        public IconClass icon { get; set; }
        public long last_login_time { get; set; }
        public string name { get; set; }
        public int player_lv { get; set; }
        public int playerID { get; set; }
        public int send_state { get; set; }
        public int vip_lv { get; set; }
    }
}
