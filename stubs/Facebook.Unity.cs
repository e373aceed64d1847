// Stand-in for the Facebook SDK for Unity, where nobody is signed in: ShareLink logs the link and
// answers that the share was cancelled; LogAppEvent logs the event's name and each parameter.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T> (T result);

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	class CancelledShare : IShareResult
	{
		public bool Cancelled { get { return true; } }
		public string Error { get { return null; } }
		public string PostId { get { return null; } }
	}

	public static class FB
	{
		public static void ShareLink (Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Debug.Log ("FB.ShareLink " + contentURL);
			callback (new CancelledShare ());
		}

		public static void LogAppEvent (string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Debug.Log ("FB.LogAppEvent " + logEvent);
			foreach (KeyValuePair<string, object> parameter in parameters)
				Debug.Log ("  " + parameter.Key + " = " + parameter.Value);
		}
	}
}
