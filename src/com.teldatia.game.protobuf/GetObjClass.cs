// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetObjClass
    {
        public List<CostumeClass> costumeList { get; set; } = new List<CostumeClass>();
        public List<EquipClass> equipList { get; set; } = new List<EquipClass>();
        public List<GemClass> gemList { get; set; } = new List<GemClass>();
        public List<ItemClass> itemList { get; set; } = new List<ItemClass>();
        public List<RoleClass> roleList { get; set; } = new List<RoleClass>();
    }
}
