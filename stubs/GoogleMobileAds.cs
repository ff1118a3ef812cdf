// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load empty, show, hide and raise their events; nothing is
// fetched. A banner coming on screen or leaving it is printed, in place of the screen.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // an empty ad never leaves the application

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
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");

        private readonly string szName;

        private AdSize(string _szName)
        {
            szName = _szName;
        }

        public override string ToString()
        {
            return szName;
        }
    }

    public enum AdPosition
    {
        Top,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>What banners and interstitials share: the empty load, destroy and the events.</summary>
    public abstract class StandInAd
    {
        protected bool bLoaded;
        protected bool bDestroyed;
        /// <summary>An interstitial once shown is used up: it loads no more.</summary>
        protected bool bUsed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            if (bDestroyed)
            {
                return;
            }
            if (bUsed)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            bLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseOpening()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseClosed()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Destroy()
        {
            bDestroyed = true;
            bLoaded = false;
        }
    }

    /// <summary>A banner is on screen once loaded, until hidden or destroyed.</summary>
    public class BannerView : StandInAd
    {
        /// <summary>Stand-in only: every banner made and not yet destroyed, oldest first.</summary>
        public static readonly List<BannerView> StandInLive = new List<BannerView>();

        private readonly string szName;
        private bool bHidden;
        private bool bOnScreen;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            szName = adSize + " " + adUnitId;
            StandInLive.Add(this);
        }

        /// <summary>
        /// Stand-in only: the host's end of a frame, in place of a renderer; a line for each banner that
        /// came on screen or left it since the last frame.
        /// </summary>
        internal static void StandInRender()
        {
            foreach (BannerView view in StandInLive)
            {
                view.Render();
            }
        }

        private void Render()
        {
            if (bOnScreen != IsShowing)
            {
                bOnScreen = IsShowing;
                Console.WriteLine((bOnScreen ? "banner shown " : "banner hidden ") + szName);
            }
        }

        /// <summary>Stand-in only: what a player would see.</summary>
        public bool IsShowing
        {
            get { return bLoaded && !bHidden; }
        }

        public void Show()
        {
            bHidden = false;
        }

        public void Hide()
        {
            bHidden = true;
        }

        public override void Destroy()
        {
            base.Destroy();
            Render();
            StandInLive.Remove(this);
        }
    }

    /// <summary>A full-screen ad: LoadAd readies one, Show opens it and uses it up; it then fails to load.</summary>
    public class InterstitialAd : StandInAd
    {
        /// <summary>Stand-in only: the ad now on screen, if any.</summary>
        private static InterstitialAd sShown;

        public InterstitialAd(string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return bLoaded;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            bLoaded = false;
            bUsed = true;
            sShown = this;
            RaiseOpening();
        }

        public override void Destroy()
        {
            base.Destroy();
            if (sShown == this)
            {
                sShown = null;
            }
        }

        /// <summary>Stand-in only: the player closes the ad on screen (raises its OnAdClosed).</summary>
        public static void StandInCloseShown()
        {
            InterstitialAd shown = sShown;
            sShown = null;
            shown?.RaiseClosed();
        }
    }
}
