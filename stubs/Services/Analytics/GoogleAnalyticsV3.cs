// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3 component: sessions and screens are logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() { Debug.Log("GoogleAnalyticsV3.StartSession"); }

    public void StopSession() { Debug.Log("GoogleAnalyticsV3.StopSession"); }

    public void LogScreen(string title) { Debug.Log("GoogleAnalyticsV3.LogScreen(" + title + ")"); }
}
