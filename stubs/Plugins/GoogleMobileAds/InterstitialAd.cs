// Replacement for the GoogleMobileAds plugin: an ad stand-in with no ad network. Every request fails to
// load with a message; calls are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public readonly List<string> Keywords = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        public bool ChildDirected;

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }

            public Builder TagForChildDirectedTreatment(bool childDirected) { request.ChildDirected = childDirected; return this; }

            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }

            public AdRequest Build() { return request; }
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosing;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>
        /// Fails at once, raising OnAdFailedToLoad before LoadAd returns, and no other event ever
        /// fires. The real Google Mobile Ads plugin requests an ad over the network and reports the
        /// load or failure later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            EngineHost.Print("ads: load interstitial " + adUnitId + ": no ad network here");
            AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs();
            args.Message = "No ad network here";
            if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, args);
        }
    }
}
