/*
 * Holds one VIP level's data as passed to the constructor: level, name, description, gift reward,
 * price, sell price and experience. Everything is read-only from outside except buyState, whose
 * public setter lets the purchase state change after construction.
 */
using UnityEngine;

public class Vip
{
    public Vip(int iVipLV, string iVipName, string iDepiction, OtherRewardData iVipGiftReward,
                int iPrice, int iSellPrice, int iVipExp, int iBuyState)
    {
        vipLV = iVipLV;
        vipName = iVipName;
        depiction = iDepiction;
        vipGiftReward = iVipGiftReward;
        price = iPrice;
        sellPrice = iSellPrice;
        vipExp = iVipExp;
        buyState = iBuyState;
    }

    public int vipLV
    {
        get;
        private set;
    }

    public string vipName
    {
        get;
        private set;
    }

    public string depiction
    {
        get;
        private set;
    }

    public OtherRewardData vipGiftReward
    {
        get;
        private set;
    }

    public int price
    {
        get;
        private set;
    }

    public int sellPrice
    {
        get;
        private set;
    }

    public int vipExp
    {
        get;
        private set;
    }

    public int buyState
    {
        get; set;
    }
}
