// Stand-in of the Prime31 Facebook plug-in (Facebook, FacebookCombo, FacebookAndroid, FacebookManager
// and their result types). Nobody is signed in: a login answers loginFailedEvent, a Graph request
// or share answers an error, all on the next frame; tracking calls send nothing.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum HTTPVerb { GET, POST, PUT, DELETE }

	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public class P31Error
	{
		public int code;
		public string domain;
		public string message;

		public P31Error(string iMessage)
		{
			code = -1;
			domain = "Facebook";
			message = iMessage;
		}

		public override string ToString() { return message; }
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
	}

	public class FacebookFriend
	{
		public string id;
		public string name;
	}

	public class FacebookResultsPaging
	{
		public string next;
	}

	public class FacebookFriendsResult
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
		public FacebookResultsPaging paging;
	}

	public class FacebookGameRequestContent
	{
		public string title;
		public string message;
		public List<string> recipientSuggestions = new List<string>();
	}

	public static class FacebookManager
	{
		// sessionOpenedEvent, preLoginSucceededEvent and shareDialogSucceededEvent are never raised:
		// no session opens and no dialog succeeds on this stand-in.
		public static event Action sessionOpenedEvent;
		public static event Action preLoginSucceededEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;

		internal const string NotSignedIn = "not signed in to Facebook";

		internal static void OnLoginFailed()
		{
			PluginStandInRunner.Post(() => { if (loginFailedEvent != null) loginFailedEvent(new P31Error(NotSignedIn)); });
		}

		internal static void OnShareDialogFailed()
		{
			PluginStandInRunner.Post(() => { if (shareDialogFailedEvent != null) shareDialogFailedEvent(new P31Error(NotSignedIn)); });
		}
	}

	public class Facebook
	{
		static Facebook s_Instance;
		public static Facebook instance { get { if (s_Instance == null) s_Instance = new Facebook(); return s_Instance; } }

		static void AnswerError<T>(Action<string, T> iCompletionHandler)
		{
			if (iCompletionHandler != null)
				PluginStandInRunner.Post(() => iCompletionHandler(FacebookManager.NotSignedIn, default(T)));
		}

		public void graphRequest(string iPath, HTTPVerb iVerb, Action<string, object> iCompletionHandler) { AnswerError(iCompletionHandler); }
		public void getMe(Action<string, FacebookMeResult> iCompletionHandler) { AnswerError(iCompletionHandler); }
		public void getFriends(Action<string, FacebookFriendsResult> iCompletionHandler) { AnswerError(iCompletionHandler); }
		public void getSessionPermissionsOnServer(Action<string, List<string>> iCompletionHandler) { AnswerError(iCompletionHandler); }
		public void postImage(byte[] iImage, string iMessage, Action<string, object> iCompletionHandler) { AnswerError(iCompletionHandler); }
	}

	public static class FacebookCombo
	{
		/// <summary>
		/// This does nothing, where the plug-in starts the Facebook SDK, so no earlier session is
		/// ever restored.
		/// </summary>
		public static void init() { }
		/// <summary>
		/// This is always empty here because nobody is signed in, whereas the plug-in returns the
		/// current session's token.
		/// </summary>
		public static string getAccessToken() { return string.Empty; }
		public static void logout() { }
		public static void loginWithReadPermissions(string[] iPermissions) { FacebookManager.OnLoginFailed(); }
		public static void logEvent(string iEventName, Dictionary<string, object> iParameters) { }
		public static void showFacebookShareDialog(Dictionary<string, object> iParameters) { FacebookManager.OnShareDialogFailed(); }
		/// <summary>
		/// No dialog is shown and no event is raised, where the plug-in opens Facebook's game
		/// request dialog, so nothing ever answers this call.
		/// </summary>
		public static void showGameRequestDialog(FacebookGameRequestContent iContent) { }
	}

	public static class FacebookAndroid
	{
		public static void logPurchaseEvent(double iAmount, string iCurrency) { }
		public static void setDefaultAudience(FacebookSessionDefaultAudience iAudience) { }
		public static void loginWithPublishPermissions(string[] iPermissions) { FacebookManager.OnLoginFailed(); }
	}
}
