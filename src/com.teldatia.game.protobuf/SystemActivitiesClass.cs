// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class SystemActivitiesClass
    {
        public int activityID { get; set; }
        public long endDateTime { get; set; }
        public int event_deadline_id { get; set; }
        public int number { get; set; }
        public int startDateTime { get; set; }
    }
}
