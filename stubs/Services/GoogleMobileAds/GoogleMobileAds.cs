// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): banner and interstitial ads keep and log their state; nothing is shown.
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
        public string UnitId { get; private set; }
        public bool Loaded { get; private set; }
        public bool Visible { get; private set; }
        public bool Destroyed { get; private set; }

        public BannerView(string unitId, AdSize size, AdPosition position)
        {
            UnitId = unitId;
            Visible = true;
            Debug.Log("BannerView created " + unitId + " " + size + " " + position);
        }

        public void LoadAd(AdRequest request) { Loaded = true; Debug.Log("BannerView " + UnitId + " LoadAd"); }
        public void Show() { Visible = true; Debug.Log("BannerView " + UnitId + " Show"); }
        public void Hide() { Visible = false; Debug.Log("BannerView " + UnitId + " Hide"); }
        public void Destroy() { Destroyed = true; Visible = false; Debug.Log("BannerView " + UnitId + " Destroy"); }
    }

    public class InterstitialAd
    {
        public string UnitId { get; private set; }
        bool _loaded;

        public InterstitialAd(string unitId)
        {
            UnitId = unitId;
            Debug.Log("InterstitialAd created " + unitId);
        }

        public void LoadAd(AdRequest request) { _loaded = true; Debug.Log("InterstitialAd " + UnitId + " LoadAd"); }
        public bool IsLoaded() { return _loaded; }

        // Showing uses up the loaded ad, so the game loads another one when it regains focus.
        public void Show()
        {
            Debug.Log("InterstitialAd " + UnitId + " Show (loaded: " + _loaded + ")");
            _loaded = false;
        }
    }
}
