// Stand-in of the TapDB tracking plug-in: every call is accepted and tracks nothing.
public enum TGTUserType { TGTTypeAnonymous, TGTTypeRegistered }

public enum TGTUserSex { TGTSexUnknown }

public static class TapDB
{
	public static void onStart(string iAppId, string iChannel, string iVersion, bool iProperties) { }
	public static void setUser(string iUserId, TGTUserType iUserType, TGTUserSex iUserSex, int iAge, string iUserName) { }
	public static void setServer(string iServer) { }
	public static void setLevel(int iLevel) { }
	public static void onChargeRequest(string iOrderId, string iProduct, long iAmount, string iCurrencyType, long iVirtualCurrencyAmount, string iPayment) { }
	public static void onChargeSuccess(string iOrderId) { }
	public static void onChargeFail(string iOrderId, string iReason) { }
}
