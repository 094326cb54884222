// Stands in for the TapDB analytics SDK (TapDB, TGTUserType, TGTUserSex): each call is recorded in Calls and printed to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

public enum TGTUserType
{
	TGTTypeRegistered = 1
}

public enum TGTUserSex
{
	TGTSexUnknown = 2
}

public static class TapDB
{
	public static readonly List<string> Calls = new List<string>();

	public static void onStart(string appId, string channel, string version, bool isRequestPermission)
	{
		Record("onStart", appId, channel, version, isRequestPermission);
	}

	public static void setUser(string userId, TGTUserType userType, TGTUserSex userSex, int userAge, string userName)
	{
		Record("setUser", userId, userType, userSex, userAge, userName);
	}

	public static void onResume()
	{
		Record("onResume");
	}

	public static void onStop()
	{
		Record("onStop");
	}

	public static void onEvent(string eventCode, Dictionary<string, object> properties)
	{
		Record("onEvent", eventCode, properties == null ? "" : string.Join(", ", properties.Select(_p => _p.Key + "=" + _p.Value)));
	}

	public static void onChargeOnlySuccess(string orderId, string product, int amount, string currencyType, int virtualCurrencyAmount, string payment)
	{
		Record("onChargeOnlySuccess", orderId, product, amount, currencyType, virtualCurrencyAmount, payment);
	}

	public static void onChargeFail(string orderId, string reason)
	{
		Record("onChargeFail", orderId, reason);
	}

	private static void Record(string method, params object[] args)
	{
		var call = method + "(" + string.Join(", ", args) + ")";
		Calls.Add(call);
		Console.Error.WriteLine("TapDB." + call);
	}
}
