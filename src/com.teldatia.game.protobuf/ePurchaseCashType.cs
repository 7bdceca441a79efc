// Protocol enum of the game server (namespace com.teldatia.game.protobuf): the cash type a
// payment list request names.

namespace com.teldatia.game.protobuf
{
    public enum ePurchaseCashType
    {
        CASHTYPE_CHECK_NET = 1,
    }
}
