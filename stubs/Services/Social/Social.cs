// Stand-in for the engine's Social API (UnityEngine.Social) as the Google Play Games plugin backs it:
// sign-in succeeds on the next frame with the user from SOCIAL_USER_ID / SOCIAL_USER_NAME
// (defaults player1 / Player One); achievements, leaderboards and reports are logged.
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Imitates the engine's Social API: sign-in and score or progress reports answer one frame
    /// later through a coroutine on an object kept across scene loads, and nothing reaches a real
    /// service.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
        string id { get; }
        string userName { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public bool underage { get { return false; } }
            public string id { get; set; }
            public string userName { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social.localUser.Authenticate");
                NextFrame(() =>
                {
                    id = Environment.GetEnvironmentVariable("SOCIAL_USER_ID") ?? "player1";
                    userName = Environment.GetEnvironmentVariable("SOCIAL_USER_NAME") ?? "Player One";
                    authenticated = true;
                    Debug.Log("Social sign-in: " + id + " (" + userName + ")");
                    if (callback != null) callback(true);
                });
            }
        }

        // Runs the delayed callbacks; kept across scene loads.
        class Runner : MonoBehaviour { }

        static readonly LocalUser _localUser = new LocalUser { id = string.Empty, userName = string.Empty };
        static Runner _runner;

        public static ILocalUser localUser { get { return _localUser; } }

        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }

        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore(" + score + ", " + board + ")");
            // Success here only mirrors the sign-in state; no score or progress is sent anywhere.
            bool ok = _localUser.authenticated;
            if (callback != null) NextFrame(() => callback(ok));
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress + ")");
            bool ok = _localUser.authenticated;
            if (callback != null) NextFrame(() => callback(ok));
        }

        static void NextFrame(Action action)
        {
            if (!_runner)
            {
                GameObject go = new GameObject("SocialPlatformRunner");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<Runner>();
            }
            _runner.StartCoroutine(Later(action));
        }

        static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }
}
