// Stands in for the Branch deep-link SDK: a session starts with no link data.
using System;
using System.Collections.Generic;

public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);

public static class Branch
{
	// Records each call by name: "setDebug", "initSession".
	public static List<string> Calls = new List<string>();

	public static void setDebug()
	{
		Calls.Add("setDebug");
		Console.WriteLine("branch: debug mode");
	}

	public static void initSession(BranchCallbackWithParams callback)
	{
		Calls.Add("initSession");
		Console.WriteLine("branch: session started");
		if (callback != null) callback(new Dictionary<string, object>(), null);
	}

	public static void Reset()
	{
		Calls.Clear();
		BranchData.Instance.simulateFreshInstalls = false;
	}
}

public class BranchData
{
	public static readonly BranchData Instance = new BranchData();

	public bool simulateFreshInstalls;
}

public class BranchUniversalObject
{
	public string ToJsonString() { return "{}"; }
}

public class BranchLinkProperties
{
	public string ToJsonString() { return "{}"; }
}
