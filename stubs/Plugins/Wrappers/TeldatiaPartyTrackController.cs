// Stand-in of the maker's Party Track tracking wrapper: events are accepted and tracked nowhere.
using UnityEngine;

public class TeldatiaPartyTrackController : MonoBehaviour
{
	public static void SendEvnet(int iEventId) { }
	public static void SendPurchaseEvent(string iItemName, string iCurrency, double iPrice) { }
}
