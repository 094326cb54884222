// Stands in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy): each call is recorded in Calls and printed to standard error.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static readonly List<string> Calls = new List<string>();

		public static void SetUserID(string userID)
		{
			var call = "SetUserID(" + userID + ")";
			Calls.Add(call);
			Console.Error.WriteLine("Tapjoy." + call);
		}
	}
}
