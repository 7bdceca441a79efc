// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    /// <summary>
    /// Only the list properties start with a value. A reader therefore sees an empty list, never
    /// null, for a missing list, but sees null for each single-object property until it is set.
    /// </summary>
    public class LoginRes
    {
        public List<CostumeClass> costumeClass { get; set; } = new List<CostumeClass>();
        public long energyRecoverTime { get; set; }
        public List<EquipClass> equipInitClass { get; set; } = new List<EquipClass>();
        public int eventDeadlineID { get; set; }
        public List<GemPlateClass> gemPlateList { get; set; } = new List<GemPlateClass>();
        public List<long> giftBuyEndTime { get; set; } = new List<long>();
        /// <summary>
        /// Null unless it is assigned, unlike the lists, so code that reads goddessInitClass,
        /// myIconInfo or playerInitClass needs a null check.
        /// </summary>
        public GoddessClass goddessInitClass { get; set; }
        public string homePageActivityWebURL { get; set; }
        /// <summary>
        /// Typed as an int, not a bool, so values other than 0 and 1 are kept as sent.
        /// </summary>
        public int isJoined { get; set; }
        public List<ItemClass> itemInitClass { get; set; } = new List<ItemClass>();
        public IconClass myIconInfo { get; set; }
        public List<int> noob_CloseId { get; set; } = new List<int>();
        public PlayerInitClass playerInitClass { get; set; }
        public List<RoleClass> roleInitClass { get; set; } = new List<RoleClass>();
        public List<int> roleLibReceiveID { get; set; } = new List<int>();
        public List<StakeClass> stakeData { get; set; } = new List<StakeClass>();
        public List<int> subscribeID { get; set; } = new List<int>();
        public List<SystemActivitiesClass> sysActClass { get; set; } = new List<SystemActivitiesClass>();
        public List<TeamClass> teamInitClass { get; set; } = new List<TeamClass>();
        public int usingMedal { get; set; }

        /// <summary>
        /// The nested subclass declares no members, so it behaves exactly like the base
        /// ServerListClass and can be passed wherever that type is expected.
        /// </summary>
        public static class Types
        {
            /// <summary>The server list entry as the login reply names it.</summary>
            public class ServerListClass : com.teldatia.game.protobuf.ServerListClass
            {
            }
        }
    }
}
