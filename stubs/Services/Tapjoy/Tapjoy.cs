// Stand-in for the Tapjoy plugin (TapjoyUnity): placements keep and log their state. RequestContent raises
// OnRequestSuccess then OnContentReady at once; ShowContent raises OnContentShow then OnContentDismiss.
using UnityEngine;

#pragma warning disable 0067 // events the stand-in never raises (connect, failure, purchase, reward)

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnConnectFailureHandler();

        // The real plugin connects on its own at start; the stand-in has no connection, so these are never raised.
        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnConnectFailureHandler OnConnectFailure;

        public static void SetUserID(string userId)
        {
            Debug.Log("Tapjoy.SetUserID(" + userId + ")");
        }
    }

    public class TJActionRequest { }

    public class TJPlacement
    {
        public delegate void OnRequestSuccessHandler(TJPlacement placement);
        public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
        public delegate void OnContentReadyHandler(TJPlacement placement);
        public delegate void OnContentShowHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);
        public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
        public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

        public static event OnRequestSuccessHandler OnRequestSuccess;
        public static event OnRequestFailureHandler OnRequestFailure;
        public static event OnContentReadyHandler OnContentReady;
        public static event OnContentShowHandler OnContentShow;
        public static event OnContentDismissHandler OnContentDismiss;
        public static event OnPurchaseRequestHandler OnPurchaseRequest;
        public static event OnRewardRequestHandler OnRewardRequest;

        readonly string _name;
        bool _ready;

        TJPlacement(string name) { _name = name; }

        public static TJPlacement CreatePlacement(string name)
        {
            Debug.Log("TJPlacement.CreatePlacement(" + name + ")");
            return new TJPlacement(name);
        }

        public string GetName() { return _name; }

        public bool IsContentReady() { return _ready; }

        public void RequestContent()
        {
            Debug.Log("TJPlacement " + _name + " RequestContent");
            // No request is sent, so both events run inside this call; the real plugin asks the
            // Tapjoy server and raises them later, once it answers.
            _ready = true;
            if (OnRequestSuccess != null) OnRequestSuccess(this);
            if (OnContentReady != null) OnContentReady(this);
        }

        // Showing uses up the content; a later ShowContent without a new request does nothing.
        public void ShowContent()
        {
            if (!_ready) { Debug.Log("TJPlacement " + _name + " ShowContent: no content"); return; }
            _ready = false;
            Debug.Log("TJPlacement " + _name + " ShowContent");
            if (OnContentShow != null) OnContentShow(this);
            // Dismiss follows show at once here; the real plugin raises it only when the user
            // closes the content.
            if (OnContentDismiss != null) OnContentDismiss(this);
        }
    }
}
