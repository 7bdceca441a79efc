// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class DailyMissionListRes
    {
        public List<ActivityMissionListClass> activityMissionList { get; set; } = new List<ActivityMissionListClass>();
        public List<DailyMissionListClass> dailyMissionList { get; set; } = new List<DailyMissionListClass>();
        public List<DailyMissionListClass> mainMissionList { get; set; } = new List<DailyMissionListClass>();
    }
}
