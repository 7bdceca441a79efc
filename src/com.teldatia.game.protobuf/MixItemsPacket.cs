// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class MixItemsPacket
    {
        public int actionType { get; set; }
        public int mixID { get; set; }
        public int times { get; set; }
        public List<EquipClass> useEquipList { get; set; } = new List<EquipClass>();
        public List<ItemClass> useItemList { get; set; } = new List<ItemClass>();
    }
}
