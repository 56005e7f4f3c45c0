// Stands in for the Flurry analytics SDK: prints each event with its parameters and records it.
using System;
using System.Collections.Generic;

namespace Analytics
{
	public interface IAnalytics
	{
		void StartSession(string iOSApiKey, string androidApiKey);
		void LogEvent(string eventName, Dictionary<string, string> parameters);
	}

	public sealed class Flurry : IAnalytics
	{
		public static readonly Flurry Instance = new Flurry();

		// Records: "<event> {k=v, ...}" for each event, and whether a session was started.
		public static List<string> Events = new List<string>();
		public static bool SessionStarted;

		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			SessionStarted = true;
			Console.WriteLine("analytics: session started");
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			var pairs = new List<string>();
			if (parameters != null) {
				foreach (KeyValuePair<string, string> p in parameters) pairs.Add(p.Key + "=" + p.Value);
			}
			string line = eventName + " {" + string.Join(", ", pairs) + "}";
			Events.Add(line);
			Console.WriteLine("analytics: " + line);
		}

		public static void Reset()
		{
			Events.Clear();
			SessionStarted = false;
		}
	}

	public static class FlurryAndroid
	{
		public static void SetLogEnabled(bool enabled) { }
	}
}
