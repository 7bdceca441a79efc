/// <summary>
/// 訂閱商品的狀態(SubscriptionClass.state)
/// </summary>
public enum eSubscribeType
{
    CanBuy = 0, //未訂閱，可購買(訂閱中為 SubscriptionClass.eState.SUBSCRIPTIONING)
}
