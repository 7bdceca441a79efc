// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class MailClass
    {
        public int isRead { get; set; }
        public int mailID { get; set; }
        public MailMessageClass message { get; set; }
        public string sendTime { get; set; }
    }
}
