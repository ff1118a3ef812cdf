/*
 * Wraps Google Mobile Ads banners and interstitials behind one base type. SetID must run before
 * CreateAD, because CreateAD builds the ad object from szAdvertiseID and then loads it with
 * adRequest. Each subclass subscribes its private handlers to the SDK events. The handlers forward
 * each event to a callback set through the SetAction methods. Each callback is cleared after it
 * fires, so it runs at most once per set.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdmobAD
{

	protected string szAppID;
	protected string szAdvertiseID;
	protected AdRequest adRequest;

	public AdmobAD()
	{

    }

	/// <summary>
	/// Only stores the values. The request and advertise ID take effect at the next CreateAD or
	/// LoadAD.
	/// </summary>
	public void SetID(AdRequest _AdRequest, string _szAppID, string _szAdvertiseID)
	{
		adRequest = _AdRequest;
		szAppID = _szAppID;
		szAdvertiseID = _szAdvertiseID;
	}

	public virtual void CreateAD()
	{

    }

	public virtual void LoadAD()
	{ 
	}

	public virtual void ShowAD()
	{
    }

	public virtual void HideAD()
	{
    }

	/// <summary>
	/// Subclasses that don't override this report false. The banner is one of them, so its isLoad
	/// is always false.
	/// </summary>
	public virtual bool isLoad()
	{
		return false;
	}
}

public class AdmobBannerAD : AdmobAD
{
	BannerView bannerView;
	/// <summary>
	/// Tracks whether the banner counts as shown, so repeated ShowAD or HideAD calls do nothing.
	/// CreateAD sets it to true.
	/// </summary>
	bool bShow = false;
	/// <summary>
	/// Read only in CreateAD, so a SetBannerSize call applies to the next banner that is built.
	/// </summary>
	AdSize adsize = AdSize.Banner;

	System.Action ActionLoaded;
	System.Action ActionFailedToLoad;
	System.Action ActionOpening;
	System.Action ActionClosed;
	System.Action ActionLeavingApplication;

	public AdmobBannerAD()
	{

	}

	/// <summary>
	/// Destroys any previous banner before building a new one at the top of the screen, then starts
	/// a load. Because bShow ends up true, a ShowAD straight after this returns early. For example,
	/// CreateAD then ShowAD never calls Show. CreateAD, HideAD, ShowAD does.
	/// </summary>
	public override void CreateAD()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(szAdvertiseID, adsize, AdPosition.Top);

		bannerView.OnAdLoaded += HandleOnAdLoaded;
		bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		bannerView.OnAdOpening += HandleOnAdOpened;
		bannerView.OnAdClosed += HandleOnAdClosed;
		bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		LoadAD();
		bShow = true;

	}

	public override void LoadAD()
	{
		if (bannerView != null)
		{
			bannerView.LoadAd(adRequest);
		}
	}

	public override void ShowAD()
	{
		if (bShow == true)
		{
			return;
		}

		bShow = true;
		if (bannerView != null)
		{
			bannerView.Show();
		}
	}

	public override void HideAD()
	{
		if (bShow == false)
		{
			return;
		}

		bShow = false;
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	public void SetBannerSize(AdSize _adsize)
	{
		adsize = _adsize;
	}

	/// <summary>
	/// Replaces any earlier callback, so only one is held at a time. It has to be set again after
	/// each time it fires.
	/// </summary>
	public void SetActionLoaded(System.Action _action)
	{
		if (ActionLoaded != null)
		{
			ActionLoaded = null;
		}
		ActionLoaded = _action;
	}

	public void SetActionFailedToLoad(System.Action _action)
	{
		if (ActionFailedToLoad != null)
		{
			ActionFailedToLoad = null;
		}
		ActionFailedToLoad = _action;
	}

	public void SetActionOpening(System.Action _action)
	{
		if (ActionOpening != null)
		{
			ActionOpening = null;
		}
		ActionOpening = _action;
	}

	public void SetActionClosed(System.Action _action)
	{
		if (ActionClosed != null)
		{
			ActionClosed = null;
		}
		ActionClosed = _action;
	}

	public void SetActionLeavingApplication(System.Action _action)
	{
		if (ActionLeavingApplication != null)
		{
			ActionLeavingApplication = null;
		}
		ActionLeavingApplication = _action;
	}

	/// <summary>
	/// Runs the callback once, then clears it. A later load event does nothing until
	/// SetActionLoaded is called again.
	/// </summary>
	private void HandleOnAdLoaded(object sender, System.EventArgs args)
	{
		if (ActionLoaded != null)
		{
			ActionLoaded();
			ActionLoaded = null;
		}
	}

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		if (ActionFailedToLoad != null)
		{
			ActionFailedToLoad();
			ActionFailedToLoad = null;
		}
		
	}

	private void HandleOnAdOpened(object sender, System.EventArgs args)
	{
		if (ActionOpening != null)
		{
			ActionOpening();
			ActionOpening = null;
		}
	}

	private void HandleOnAdClosed(object sender, System.EventArgs args)
	{
		if (ActionClosed != null)
		{
			ActionClosed();
			ActionClosed = null;
		}
	}

	private void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
	{
		if (ActionLeavingApplication != null)
		{
			ActionLeavingApplication();
			ActionLeavingApplication = null;
		}
	}

}


public class AdmobInterstitialAD : AdmobAD
{
	InterstitialAd interstitialAd;

	System.Action ActionLoaded;
	System.Action ActionFailedToLoad;
	System.Action ActionOpening;
	System.Action ActionClosed;
	System.Action ActionLeavingApplication;

	public AdmobInterstitialAD()
	{

	}

	/// <summary>
	/// Every call destroys the old interstitial, subscribes the handlers to a new one and starts
	/// loading it. The handler on close depends on this to get a fresh ad.
	/// </summary>
	public override void CreateAD()
	{
		if (interstitialAd != null)
		{
			interstitialAd.Destroy();
		}
		interstitialAd = new InterstitialAd(szAdvertiseID);

		interstitialAd.OnAdLoaded += HandleOnAdLoaded;
		interstitialAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitialAd.OnAdOpening += HandleOnAdOpened;
		interstitialAd.OnAdClosed += HandleOnAdClosed;
		interstitialAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		LoadAD();
	}

	public override void LoadAD()
	{
		if (interstitialAd != null)
		{
			interstitialAd.LoadAd(adRequest);
		}
	}

	/// <summary>
	/// Does nothing until the ad has loaded, so callers can call it at any time without checking
	/// isLoad first.
	/// </summary>
	public override void ShowAD()
	{
		if (interstitialAd != null && interstitialAd.IsLoaded())
		{
			interstitialAd.Show();
		}
	}

	/// <summary>
	/// CreateAD must have run first, since interstitialAd is read here without a null check.
	/// </summary>
	public override bool isLoad()
	{
		return interstitialAd.IsLoaded();
	}

	public void SetActionLoaded(System.Action _action)
	{
		if (ActionLoaded != null)
		{
			ActionLoaded = null;
		}
		ActionLoaded = _action;
	}

	public void SetActionFailedToLoad(System.Action _action)
	{
		if (ActionFailedToLoad != null)
		{
			ActionFailedToLoad = null;
		}
		ActionFailedToLoad = _action;
	}

	public void SetActionOpening(System.Action _action)
	{
		if (ActionOpening != null)
		{
			ActionOpening = null;
		}
		ActionOpening = _action;
	}

	public void SetActionClosed(System.Action _action)
	{
		if (ActionClosed != null)
		{
			ActionClosed = null;
		}
		ActionClosed = _action;
	}

	public void SetActionLeavingApplication(System.Action _action)
	{
		if (ActionLeavingApplication != null)
		{
			ActionLeavingApplication = null;
		}
		ActionLeavingApplication = _action;
	}

	private void HandleOnAdLoaded(object sender, System.EventArgs args)
	{
		if (ActionLoaded != null)
		{
			ActionLoaded();
			ActionLoaded = null;
		}
	}

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		if (ActionFailedToLoad != null)
		{
			ActionFailedToLoad();
			ActionFailedToLoad = null;
		}
	}

	private void HandleOnAdOpened(object sender, System.EventArgs args)
	{
		if (ActionOpening != null)
		{
			ActionOpening();
			ActionOpening = null;
		}
	}

	private void HandleOnAdClosed(object sender, System.EventArgs args)
	{
		// A shown interstitial is used up: a fresh one is built and loads before the close callback
		// runs, so an ad can be ready for the next show.
		CreateAD();
		if (ActionClosed != null)
		{
			ActionClosed();
			ActionClosed = null;
		}
	}

	private void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
	{
		if (ActionLeavingApplication != null)
		{
			ActionLeavingApplication();
			ActionLeavingApplication = null;
		}
	}

}
