// Stand-in for the Android app that hosts the game (written for this project): the activity prints
// each call and keeps it in CallLog. The app answers through UnitySendMessage, which UnityHost reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static readonly List<string> CallLog = new List<string>();

		public void Call(string methodName, params object[] args)
		{
			string call = methodName + "(" + string.Join(", ", args) + ")";
			CallLog.Add(call);
			Console.WriteLine("[Android] " + call);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly AndroidJavaObject currentActivity = new AndroidJavaObject();
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)currentActivity;
			return default(T);
		}
	}
}

// Stand-in for the engine's ad service (written for this project): an ad is always ready, and
// showing one prints it and reports it finished.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[Ads] " + placementId);
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
