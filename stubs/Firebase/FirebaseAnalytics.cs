// Stands in for Firebase Analytics (Firebase.Analytics): events are recorded in LoggedEvents and printed to standard error.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";

		public static readonly List<string> LoggedEvents = new List<string>();

		/// <summary>
		/// Unlike the SDK, nothing is sent to Analytics.
		/// </summary>
		public static void LogEvent(string name)
		{
			LoggedEvents.Add(name);
			Console.Error.WriteLine("FirebaseAnalytics.LogEvent: " + name);
		}
	}
}
