// Stand-in of the maker's sign-in web service client. There is no sign-in server: every request ends
// refused on the next frame, with no network; a bool answer is false with empty sid, account and
// token, and a result code is 0 (refused).
using System;
using System.Collections;

public class WebLoginService
{
	const int Refused = 0;

	static WebLoginService s_Inst;
	public static WebLoginService Inst { get { Initialize(); return s_Inst; } }

	public static void Initialize()
	{
		if (s_Inst == null)
			s_Inst = new WebLoginService();
	}

	/// <summary>Waits one frame, as a request would, and hands on the refusal.</summary>
	IEnumerator Refuse(Action iAnswer)
	{
		yield return null;
		iAnswer();
	}

	public IEnumerator HttpAddTryAccount(Action<bool, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty));
	}

	public IEnumerator HttpTryLogin(string iAccount, Action<bool, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty));
	}

	public IEnumerator HttpAddFastAccount(string iOpenidType, string iOpenid, Action<bool, string, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty, string.Empty));
	}

	public IEnumerator HttpFBFastLogin(string iAccount, string iOpenid, Action<bool, string, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty, string.Empty));
	}

	public IEnumerator HttpAddAccount(string iEmail, string iPassword, string iAccountType, string iOpenid, Action<bool, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty));
	}

	public IEnumerator HttpLogin(string iEmail, string iPassword, Action<bool, string, string> iCallBack)
	{
		return Refuse(() => iCallBack(false, string.Empty, string.Empty));
	}

	public IEnumerator HttpOpenidBinding(string iSid, string iOpenidType, string iOpenid, Action<int> iCallBack)
	{
		return Refuse(() => iCallBack(Refused));
	}

	public IEnumerator HttpAccountBinding(string iSid, string iEmail, string iPassword, string iAccountType, string iOpenid, Action<int> iCallBack)
	{
		return Refuse(() => iCallBack(Refused));
	}

	public IEnumerator HttpChangePassword(string iAccount, string iOldPassword, string iNewPassword, Action<int> iCallBack)
	{
		return Refuse(() => iCallBack(Refused));
	}
}
