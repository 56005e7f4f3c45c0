/*
 * On Awake, takes the Flurry singleton as the analytics service, turns Android logging off and
 * starts a session with the two inspector-set API keys. getFlurryInstance reassigns and returns
 * that same singleton. The Assert helper logs an error with its context object only in editor
 * builds.
 */
using UnityEngine;
using System.Diagnostics;
using Analytics;
using Platform;
using static Constants;
using static SaveLoad;


public class FlurryAnalyticsManager : MonoBehaviour {

	public IAnalytics service;

    [Header("Flurry Settings")]
    [SerializeField]
    private string _iosApiKey = "YOUR_FLURRY_IOS_API_KEY";
    [SerializeField]
    private string _androidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";

	void Awake () {

        service = Flurry.Instance;

        // Logging is switched off before the session starts, so session start-up is not logged.
        FlurryAndroid.SetLogEnabled(false);

        service.StartSession (_iosApiKey, _androidApiKey);

    }


	public IAnalytics getFlurryInstance(){
	
		service = Flurry.Instance;
		return service;
	}



    #region Utility

    /// <summary>
    /// Conditional removes calls to this method, argument evaluation included, in builds without
    /// UNITY_EDITOR.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void Assert(bool condition, string message, Object context)
    {
        if (condition)
            return;

        UnityEngine.Debug.LogError(message, context);
    }

    [Conditional("UNITY_EDITOR")]
    private void AssertNotNull(object target, string message, Object context)
    {
    }
    #endregion

}
