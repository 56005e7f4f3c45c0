/*
 * Starts a Branch session and logs what it returns. When BranchData asks to simulate fresh
 * installs, Init turns on Branch debug mode before starting the session. CallbackWithParams logs
 * either the error or each returned key/value pair. CallbackWithBranchUniversalObject logs the
 * universal object and link properties as JSON.
 */
using System.Collections.Generic;
using UnityEngine;

public class BranchManager : MonoBehaviour
{
	public void Init()
	{
		if (BranchData.Instance.simulateFreshInstalls)
		{
			Branch.setDebug();
		}
		Branch.initSession(CallbackWithParams);
	}

	public void CallbackWithParams(Dictionary<string, object> parameters, string error)
	{
		if (error != null)
		{
			Debug.Log("Branch Error: " + error);
		}
		else
		{
			Debug.Log("Branch initialization completed: ");

			foreach (string key in parameters.Keys)
			{
				Debug.Log(key + " : " + parameters[key].ToString());
			}
		}
	}

	public void CallbackWithBranchUniversalObject(BranchUniversalObject universalObject, 
		BranchLinkProperties linkProperties, string error)
	{
		if (error != null)
		{
			Debug.LogError("Branch Error: " + error);
		}
		else
		{
			Debug.Log("Branch initialization completed: ");
			Debug.Log("Universal Object: " + universalObject.ToJsonString());
			Debug.Log("Link Properties: " + linkProperties.ToJsonString());
		}
	}
}
