// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.

namespace com.teldatia.game.protobuf
{
    public class DrawMachineNewDataClass
    {
        public string activityTip { get; set; }
        public string bigBanner { get; set; }
        public long closeTime { get; set; }
        public int drawCount { get; set; }
        public int drawMachineID { get; set; }
        public long lastDrawTime { get; set; }
        public string oneDrawDesc { get; set; }
        public string oneDrawOtherGift { get; set; }
        public int oneDrawOtherGiftID { get; set; }
        public string samllBanner { get; set; }
        public int targetCount { get; set; }
        public string tenDrawDesc { get; set; }
        public string tenDrawOtherGift { get; set; }
        public int tenDrawOtherGiftID { get; set; }
    }
}
