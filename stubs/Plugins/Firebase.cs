// Stand-in of the Firebase plug-in (FirebaseApp, Analytics, Messaging). Its dependencies are always
// there; analytics events are accepted and sent nowhere; no push message or token ever arrives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available }

	public static class FirebaseApp
	{
		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
		/// <summary>
		/// Finishes at once with Available and changes nothing in this stub, whereas Firebase tries
		/// to install or update missing dependencies before it reports their status.
		/// </summary>
		public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		public readonly string Name;
		public readonly string Value;

		public Parameter(string iName, string iValue)
		{
			Name = iName;
			Value = iValue;
		}
	}

	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public const string EventSignUp = "sign_up";
		public const string EventTutorialBegin = "tutorial_begin";
		public const string EventTutorialComplete = "tutorial_complete";
		public const string ParameterContentType = "content_type";
		public const string ParameterItemId = "item_id";
		public const string ParameterSignUpMethod = "sign_up_method";

		/// <summary>
		/// The flag is ignored in this stub; in Firebase it turns analytics collection on or off
		/// for the app.
		/// </summary>
		public static void SetAnalyticsCollectionEnabled(bool iEnabled) { }
		public static void LogEvent(string iName) { }
		public static void LogEvent(string iName, string iParameterName, string iParameterValue) { }
		public static void LogEvent(string iName, params Parameter[] iParameters) { }
	}
}

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; internal set; }
		public string Body { get; internal set; }
	}

	public class FirebaseMessage
	{
		public string From { get; internal set; }
		public Uri Link { get; internal set; }
		public IDictionary<string, string> Data { get; internal set; }
		public FirebaseNotification Notification { get; internal set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
		public MessageReceivedEventArgs(FirebaseMessage iMessage) { Message = iMessage; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
		public TokenReceivedEventArgs(string iToken) { Token = iToken; }
	}

	public static class FirebaseMessaging
	{
		// Never raised: nothing is sent to this stand-in.
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

		public static void Subscribe(string iTopic) { }
	}
}
