// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load empty, show, hide and raise their events; nothing is fetched.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // events a real network raises and this one never does

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        Center,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>A banner is on screen once loaded, until hidden or destroyed.</summary>
    public class BannerView
    {
        /// <summary>Stand-in only: every banner made and not yet destroyed, oldest first.</summary>
        public static readonly List<BannerView> StandInLive = new List<BannerView>();

        private bool bLoaded;
        private bool bHidden;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
            StandInLive.Add(this);
        }

        public string AdUnitId { get; }
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool IsDestroyed { get; private set; }

        /// <summary>Stand-in only: what a player would see.</summary>
        public bool IsShowing
        {
            get { return bLoaded && !bHidden && !IsDestroyed; }
        }

        public void LoadAd(AdRequest request)
        {
            if (IsDestroyed)
            {
                return;
            }
            bLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            bHidden = false;
        }

        public void Hide()
        {
            bHidden = true;
        }

        public void Destroy()
        {
            IsDestroyed = true;
            StandInLive.Remove(this);
        }
    }

    /// <summary>A full-screen ad: LoadAd readies one, Show opens it and uses it up.</summary>
    public class InterstitialAd
    {
        /// <summary>Stand-in only: the ad now on screen, if any.</summary>
        public static InterstitialAd StandInShown { get; private set; }

        private bool bLoaded;
        private bool bDestroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        public string AdUnitId { get; }

        public void LoadAd(AdRequest request)
        {
            if (bDestroyed)
            {
                return;
            }
            bLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return bLoaded && !bDestroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            bLoaded = false;
            StandInShown = this;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            bDestroyed = true;
            bLoaded = false;
            if (StandInShown == this)
            {
                StandInShown = null;
            }
        }

        /// <summary>Stand-in only: the player closes the ad on screen (raises its OnAdClosed).</summary>
        public static void StandInCloseShown()
        {
            InterstitialAd shown = StandInShown;
            if (shown == null)
            {
                return;
            }
            StandInShown = null;
            shown.OnAdClosed?.Invoke(shown, EventArgs.Empty);
        }
    }
}
