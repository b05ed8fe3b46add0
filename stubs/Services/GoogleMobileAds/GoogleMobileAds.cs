// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): banner and interstitial ads log their calls; nothing is shown.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }

    public enum AdPosition { Top }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string _unitId;

        public BannerView(string unitId, AdSize size, AdPosition position)
        {
            _unitId = unitId;
            Debug.Log("BannerView created " + unitId + " " + size + " " + position);
        }

        public void LoadAd(AdRequest request) { Debug.Log("BannerView " + _unitId + " LoadAd"); }
        public void Show() { Debug.Log("BannerView " + _unitId + " Show"); }
        public void Hide() { Debug.Log("BannerView " + _unitId + " Hide"); }
    }

    public class InterstitialAd
    {
        readonly string _unitId;
        bool _loaded;

        public InterstitialAd(string unitId)
        {
            _unitId = unitId;
            Debug.Log("InterstitialAd created " + unitId);
        }

        public void LoadAd(AdRequest request) { _loaded = true; Debug.Log("InterstitialAd " + _unitId + " LoadAd"); }
        public bool IsLoaded() { return _loaded; }

        // Showing uses up the loaded ad, so the game loads another one when it regains focus.
        public void Show()
        {
            Debug.Log("InterstitialAd " + _unitId + " Show (loaded: " + _loaded + ")");
            _loaded = false;
        }
    }
}
