/*
 * Holds one drawn reward: its quality, kind flags, object ID and amount.
 */
using com.teldatia.game.protobuf;
public class DrawResult
{
    public eQualityTypeData eQualityType;
    public ItemClass ItemClz;
    public bool IsRole;
    public bool IsEquip;
    public int ObjID;
    public int Amount;
}
