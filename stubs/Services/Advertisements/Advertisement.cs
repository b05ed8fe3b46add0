// Stand-in for the Unity Ads plugin (UnityEngine.Advertisements): an ad is always ready; Show reports
// Finished at once, or the result named by the ADS_SHOW_RESULT setting (Finished, Skipped, Failed).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize(" + appId + ", " + testMode + ")");
        }

        public static bool isReady() { return true; }

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result;
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("ADS_SHOW_RESULT"), true, out result)) result = ShowResult.Finished;
            Debug.Log("Advertisement.Show(" + zoneId + ") -> " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
