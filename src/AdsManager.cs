using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The two banners: TOP shows during play and in the menu, MIDDLE takes its place while the pause
/// and quit popups are open. Neither is made once ads are removed.
/// </summary>
public class AdsManager : Singleton<AdsManager>
{
    public enum ADSBANNER
    {
        TOP,
        MIDDLE,
    }

    // Placeholders: no ad account is used.
    private const string szAppID = "ca-app-pub-0000000000000000~0000000000";
    private const string szBannerTopID = "ca-app-pub-0000000000000000/0000000001";
    private const string szBannerMiddleID = "ca-app-pub-0000000000000000/0000000002";

    private AdmobBannerAD mBannerTop = new AdmobBannerAD();
    private AdmobBannerAD mBannerMiddle = new AdmobBannerAD();

    #region UnityBaseFunctions

    protected override void OnInit()
    {
        if (UserData.SAVE_DATA.NoADS != 0)
        {
            return;
        }

        AdRequest request = new AdRequest.Builder().Build();

        mBannerTop.SetID(request, szAppID, szBannerTopID);
        mBannerTop.CreateAD();

        mBannerMiddle.SetID(request, szAppID, szBannerMiddleID);
        mBannerMiddle.SetBannerSize(AdSize.MediumRectangle);
        mBannerMiddle.CreateAD();
        // CreateAD marks a banner shown, so the middle one is hidden until a popup asks for it.
        mBannerMiddle.HideAD();
    }

    #endregion

    /// <summary>
    /// With ads removed the banner has no view, so its ShowAD and HideAD do nothing.
    /// </summary>
    public AdmobBannerAD GetBanner(ADSBANNER _type)
    {
        if (_type == ADSBANNER.MIDDLE)
        {
            return mBannerMiddle;
        }

        return mBannerTop;
    }
}
