// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), which can't be had here: no network and no
// ads. An ad loads when asked, raising its loaded event, and is shown once per load, raising its
// opening and closed events; a destroyed ad is not shown.
using System;

namespace GoogleMobileAds.Api
{
    public enum Gender { Unknown, Male, Female }
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public abstract class Ad
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;

        /// <summary>
        /// Opening and closed are both raised inside this one call in this stub, whereas the Google
        /// SDK raises closed only when the user dismisses the ad.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Started();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Started() { }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Load(); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Load(); }
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());
        public event EventHandler<EventArgs> OnAdStarted;
        /// <summary>
        /// This stub never raises OnAdRewarded, while the SDK raises it once a video has been
        /// watched.
        /// </summary>
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { Load(); }
        protected override void Started() { OnAdStarted?.Invoke(this, EventArgs.Empty); }
    }
}
