// Protocol class of the game server (namespace com.teldatia.game.protobuf): plain data with the
// fields the client reads and writes; lists start empty, as protobuf-generated classes do.
using System.Collections.Generic;

namespace com.teldatia.game.protobuf
{
    public class GetMonthInfoListRes
    {
        public List<MonthInfoClass> monthInfoList { get; set; } = new List<MonthInfoClass>();
    }
}
