// Stand-in for the UniversalAnalytics service: prints each hit instead of sending it.
using System;

public static class UniversalAnalytics
{
	public static void LogScreenView(string screenName)
	{
		Console.WriteLine("Analytics screen view: " + screenName);
	}

	public static void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	}
}
