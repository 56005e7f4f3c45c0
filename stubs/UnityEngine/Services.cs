// Stand-in for the Unity engine's device services: AndroidJavaObject (native plugin calls) and Social (game services).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    // Records each call as "className.method(args)" and prints it as "android: ...".
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        readonly string m_ClassName;

        /// <summary>
        /// The constructor arguments are ignored and no Java object is created, unlike Unity, which
        /// passes them to the Java class's constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            // Only records the call, while Unity invokes the named Java method with these
            // arguments.
            Record(methodName, args);
        }

        void Record(string methodName, object[] args)
        {
            string call = m_ClassName + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")";
            Calls.Add(call);
            Console.WriteLine("android: " + call);
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the reference to the underlying Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    // Sign-in succeeds (unless SignInSucceeds is set false); each call is recorded in Reports
    // and printed as "social: ...". Callbacks run at once.
    public static class Social
    {
        public static readonly List<string> Reports = new List<string>();
        public static bool SignInSucceeds = true;

        static readonly LocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Record("progress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (callback != null)
                callback(s_LocalUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Record("score " + board + " " + score);
            if (callback != null)
                callback(s_LocalUser.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            Record("show achievements");
        }

        public static void ShowLeaderboardUI()
        {
            Record("show leaderboard");
        }

        internal static void Record(string report)
        {
            Reports.Add(report);
            Console.WriteLine("social: " + report);
        }

        internal static void ResetRecords()
        {
            Reports.Clear();
            SignInSucceeds = true;
            s_LocalUser.m_Authenticated = false;
        }

        sealed class LocalUser : ILocalUser
        {
            internal bool m_Authenticated;

            public bool authenticated
            {
                get { return m_Authenticated; }
            }

            public void Authenticate(Action<bool> callback)
            {
                m_Authenticated = SignInSucceeds;
                Record("sign in " + (m_Authenticated ? "succeeded" : "failed"));
                if (callback != null)
                    callback(m_Authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
