// Stands in for the OneSignal push SDK: records initialisation and permission requests.
using System;

public static class OneSignal
{
	public static bool Initialized;
	public static int PermissionAsked;

	public class UnityBuilder
	{
		public void EndInit()
		{
			Initialized = true;
			Console.WriteLine("push: initialized");
		}
	}

	public static UnityBuilder StartInit(string appId)
	{
		return new UnityBuilder();
	}

	public static void RegisterForPushNotifications()
	{
		PermissionAsked++;
		Console.WriteLine("push: permission asked");
	}

	public static void Reset()
	{
		Initialized = false;
		PermissionAsked = 0;
	}
}
