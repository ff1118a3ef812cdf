/*
 * Runs the game's services through their static singletons: sound through SoundData and SndMgr,
 * shop purchases through the shop popup and IAPManager, cloud save through GPGSManager, and ads
 * through AdsManager and AdmobInterstitialAD. The constructor gives every test a fresh scene and
 * save through TestGame.Reset, and several tests then call TestGame.Start to build GameManager and
 * run a frame before tapping buttons by object name through Host. Dispose puts back the shared
 * switches a test may have changed, such as UnityPurchasing.StandInPays, sign-in and background
 * music, so the next test starts from the same state.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using SOLVITIX;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Sound, shop purchases, cloud save, ad banners and interstitial.
/// </summary>
public class ServiceTests : IDisposable
{
    public ServiceTests()
    {
        TestGame.Reset();
    }

    /// <summary>
    /// Runs after each test and restores the static state a test may have changed: payments go back
    /// to not succeeding, the player is signed out, music stops, and scene and save are reset.
    /// </summary>
    public void Dispose()
    {
        // Cleared so a later test's purchases do not succeed unless that test sets the flag
        // itself.
        UnityPurchasing.StandInPays = false;
        GPGSManager.Instance.GPGSLogout();
        SoundData.StopBgm();
        TestGame.Reset();
    }

    #region Sound

    [Fact]
    public void ButtonClickPlaysItsClipOnSndMgr()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);

        AudioSource source = SndMgr.Instance.GetComponent<AudioSource>();
        // The effect plays on the single AudioSource of the SndMgr instance, and the clip name is
        // the lowercase form of the table entry.
        Assert.Equal("button_click", source.clip.name);
        Assert.True(source.isPlaying);
        Assert.False(source.loop);
    }

    [Fact]
    public void LoopingEffectPlaysUntilStopEff()
    {
        SoundData.PlayEff(SoundData.eType.DANGER, true);
        AudioSource source = SndMgr.Instance.GetComponent<AudioSource>();
        // After three simulated seconds a looping effect is still playing.
        Host.RunSeconds(3f);
        Assert.True(source.isPlaying);

        SoundData.StopEff(SoundData.eType.DANGER);
        Assert.False(source.isPlaying);

        // Played again, the effect restarts on the same source.
        SoundData.PlayEff(SoundData.eType.DANGER);
        Assert.True(source.isPlaying);
        // Played again without the loop argument, the same source comes back with loop off, so the
        // flag is set on every play and is not kept from the earlier call.
        Assert.False(source.loop);
    }

    [Fact]
    public void SoundOffPlaysNothingButKeepsTheTrack()
    {
        // Sound is switched off through the PlayerPrefs key that the sound calls read.
        PlayerPrefs.SetInt("OptionSoundOff", 1);

        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        SoundData.PlayBgm(SoundData.eType.CONTINUE);
        SoundData.ResumeBgm(SoundData.eType.CONTINUE);

        // With sound off, no AudioSource is added to SndMgr at all, not just a muted one.
        Assert.Null(SndMgr.Instance.GetComponent<AudioSource>());
        Assert.False(SoundData.IsPlayingBgm(SoundData.eType.CONTINUE));
        // The requested track is still recorded as CURR_BGM, so it can be resumed once sound is
        // back on.
        Assert.Equal(SoundData.eType.CONTINUE, SoundData.CURR_BGM);

        // Sound back on: resuming the kept track starts it.
        PlayerPrefs.SetInt("OptionSoundOff", 0);
        SoundData.ResumeBgm(SoundData.CURR_BGM);
        Assert.True(SoundData.IsPlayingBgm(SoundData.eType.CONTINUE));
    }

    [Fact]
    public void BgmPausesResumesAndStopsByTableId()
    {
        SoundData.eType bgm = SoundData.eType.END_RESULT;
        SoundData.PlayBgm(bgm);
        Host.RunSeconds(2f);
        Assert.True(SoundData.IsPlayingBgm(bgm));

        SoundData.PauseBgm(bgm);
        Assert.False(SoundData.IsPlayingBgm(bgm));
        SoundData.ResumeBgm(bgm);
        Assert.True(SoundData.IsPlayingBgm(bgm));

        SoundData.StopBgm(bgm);
        Assert.False(SoundData.IsPlayingBgm(bgm));
        Assert.Equal(SoundData.eType.NONE, SoundData.CURR_BGM);
        // A stopped track cannot be resumed by name, because SndMgr.ResumeBgm returns false for
        // it.
        Assert.False(SndMgr.Instance.ResumeBgm("end_result"));

        // Nothing paused under that name: resuming starts the track as the current one.
        SoundData.ResumeBgm(SoundData.eType.CONTINUE);
        Assert.True(SoundData.IsPlayingBgm(SoundData.eType.CONTINUE));
        Assert.Equal(SoundData.eType.CONTINUE, SoundData.CURR_BGM);

        // A new track stops the current one.
        SoundData.PlayBgm(bgm);
        // Playing a second track stops the first one, so only one background track plays at a
        // time.
        Assert.False(SoundData.IsPlayingBgm(SoundData.eType.CONTINUE));
        Assert.True(SoundData.IsPlayingBgm(bgm));
    }

    #endregion

    #region Shop purchases

    [Fact]
    public void ShopListsItemsAndSellsBallsForGold()
    {
        // The daily check-in is skipped, and NoADS is set before GameManager starts.
        TestGame.Start(false, () => UserData.SAVE_DATA.NoADS = 1);
        Host.Tap("GameManager", "ButtonShop");
        // With NoADS set, the coin tab shows one fewer item than the IAP table has.
        Assert.Equal(IAPData.GetBooks().Count - 1, UnityEngine.Object.FindObjectsOfType<ShopItemCoin>().Length);
        Host.Tap("PopupShopCoin", "ButtonTapPackage");
        // The package tab is expected to show two package items.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ShopItemPackage>().Length);
        Host.Tap("PopupShopCoin", "ButtonTapBall");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ShopItemCoin>());
        ShopItemBall[] balls = UnityEngine.Object.FindObjectsOfType<ShopItemBall>();
        Assert.Equal(BallData.GetBooks().Count, balls.Length);
        // Ball 1 is the ball in use at the start, so ball 2 is the first ball that can be bought.
        ShopItemBall ball2 = Array.Find(balls, _b => _b.GetID() == 2);
        Assert.True(ball2.transform.Find("objButtonBuy").gameObject.activeSelf);

        ball2.ButtonBuy();
        // Buying without enough gold switches the popup to the first tab and leaves the ball in
        // use as 1.
        Assert.True(TestGame.Find<PopupShopCoin>().transform.Find("objTapMenu0").gameObject.activeSelf);
        Assert.Equal(1, UserData.GetUseBallid());

        UserData.GOLD = 1000;
        ball2.ButtonBuy();
        // With 1000 gold the buy goes through at 300, leaving 700, and the bought ball becomes the
        // one in use.
        Assert.Equal(1000 - 300, UserData.GOLD);
        Assert.Equal(2, UserData.GetUseBallid());
        Assert.True(ball2.transform.Find("objButtonUse").gameObject.activeSelf);
        ShopItemBall ball1 = Array.Find(balls, _b => _b.GetID() == 1);
        // The earlier ball now shows its select button, because it is owned but no longer in use.
        Assert.True(ball1.transform.Find("objButtonSelect").gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CoinPurchaseRewardsOnlyWhenThePaymentGoesThrough()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonShop");
        IAPData.Book noAds = IAPData.GetBooks()[0];
        // The first IAP entry grants both no-ads and gold, so one purchase checks both rewards.
        Assert.Equal("NO_ADS | GOLD", noAds.IAP_ITEM_TYPE);

        // The true result confirms that the tap reached the button; StandInPays is still false
        // here, so the payment does not go through.
        Assert.True(Host.Tap("ShopItemCoin", "ButtonBuy"));
        // Restoring purchases after a declined payment must grant nothing either.
        IAPManager.Instance.restorePurchases();
        Assert.Equal(0, UserData.GOLD);
        Assert.Equal(0, UserData.SAVE_DATA.NoADS);

        UnityPurchasing.StandInPays = true;
        Host.Tap("ShopItemCoin", "ButtonBuy");
        Assert.Equal(noAds.IAP_QTY, UserData.GOLD);
        Assert.Equal(1, UserData.SAVE_DATA.NoADS);
        // Gold is still there after reloading from disk, so the reward was saved, not just held in
        // memory.
        UserData.Load();
        Assert.Equal(noAds.IAP_QTY, UserData.GOLD);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PackagePurchaseAddsEachItemOnceAndNothingOfADeclinedBuy()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonShop");

        // Declined coin purchase first: its reward must not ride on the next paid purchase.
        Host.Tap("ShopItemCoin", "ButtonBuy");
        UnityPurchasing.StandInPays = true;
        Host.Tap("PopupShopCoin", "ButtonTapPackage");
        Assert.True(Host.Tap("textPackagePrice1", "ButtonBuy"));

        PackageData.Book book = PackageData.GetBooks()[0];
        // Rewards are summed by item type, so two package slots of the same type add together; for
        // example two GOLD slots of 100 and 50 give 150. A slot type other than GOLD, ITEM1 or
        // ITEM2 throws on the dictionary lookup.
        Dictionary<string, int> added = new Dictionary<string, int> { { "GOLD", 0 }, { "ITEM1", 0 }, { "ITEM2", 0 } };
        added[book.IAP_ITEM1_TYPE] += book.IAP_ITEM1_QTY;
        added[book.IAP_ITEM2_TYPE] += book.IAP_ITEM2_QTY;
        added[book.IAP_ITEM3_TYPE] += book.IAP_ITEM3_QTY;
        Assert.Equal(added["GOLD"], UserData.GOLD);
        Assert.Equal(added["ITEM1"], UserData.SAVE_DATA.ItemCount1);
        Assert.Equal(added["ITEM2"], UserData.SAVE_DATA.ItemCount2);
        // NoADS stays 0, so the declined coin purchase gave nothing when the later package payment
        // went through.
        Assert.Equal(0, UserData.SAVE_DATA.NoADS);
    }

    [Fact]
    public void PaidPurchaseWhileSignedInReachesTheCloud()
    {
        TestGame.Start();
        GPGSManager.Instance.GPGSLogin();
        Host.Tap("GameManager", "ButtonShop");
        UnityPurchasing.StandInPays = true;
        Host.Tap("ShopItemCoin", "ButtonBuy");

        string cloud = null;
        // False is passed as the load flag, so no progress is shown; the callback receives the
        // cloud save as JSON text.
        GPGSManager.Instance.LoadFromCloud(_data => cloud = _data, false);
        Assert.Equal(UserData.GOLD, JsonUtility.FromJson<UserData.Data>(cloud).Gold);
        Assert.True(UserData.GOLD > 0);
    }

    #endregion

    #region Cloud save

    [Fact]
    public void OptionsSaveThenLoadBringsBackTheSavedGold()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonOption");
        Assert.True(Host.Tap("PopupOption", "ButtonLogin"));
        Assert.True(GPGSManager.Instance.isAuthenticated);
        // One frame is run so the popup can show the logout button in place of the login button.
        Host.Frame();
        Assert.Contains("buttonLogout", Host.DescribeScene());
        Assert.DoesNotContain("buttonLogin", Host.DescribeScene());

        UserData.GOLD = 1234;
        long before = DateTime.Now.Ticks;
        Host.Tap("PopupOption", "ButtonSave");
        long stamp = UserData.SAVE_DATA.LastSaveTime;
        // The save stamp is DateTime ticks taken during the tap, so it must fall between the two
        // readings around it.
        Assert.InRange(stamp, before, DateTime.Now.Ticks);
        // After 0.4 simulated seconds the connecting popup is gone and the last-save text shows
        // the stamp as yyyy-MM-dd HH:mm:ss.
        Host.RunSeconds(0.4f);
        Assert.DoesNotContain("PopupConnect", Host.DescribeScene());
        Assert.Contains("textLastSave \"Last save : " + new DateTime(stamp).ToString("yyyy-MM-dd HH:mm:ss"), Host.DescribeScene());

        UserData.GOLD = 7;
        Host.Tap("PopupOption", "ButtonLoad");
        // Loading replaces the local 7 gold with the saved 1234 and brings back the saved stamp
        // too.
        Assert.Equal(1234, UserData.GOLD);
        Assert.Equal(stamp, UserData.SAVE_DATA.LastSaveTime);

        Host.Tap("PopupOption", "ButtonLogout");
        Assert.False(GPGSManager.Instance.isAuthenticated);
        Host.Frame();
        Assert.Contains("buttonLogin", Host.DescribeScene());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SignedOutNothingIsSentOrLoaded()
    {
        // This test does not call TestGame.Start, so it relies only on the constructor's reset and
        // starts signed out.
        GPGSManager gpgs = GPGSManager.Instance;
        UserData.GOLD = 5;
        gpgs.SaveToCloud(true);
        // A save while signed out does not stamp LastSaveTime, and no progress stays shown.
        Assert.Equal(0L, UserData.SAVE_DATA.LastSaveTime);
        Assert.False(gpgs.GetProgress());

        // Nothing was stored while signed out.
        gpgs.GPGSLogin();
        bool bLoaded = false;
        gpgs.LoadFromCloud(_data => bLoaded = true, true);
        // The callback never runs when there is nothing stored.
        Assert.False(bLoaded);
        Assert.False(gpgs.GetProgress());

        // A save made while signed in is kept through a sign-out, but not read while out.
        gpgs.SaveToCloud(false);
        gpgs.GPGSLogout();
        gpgs.LoadFromCloud(_data => bLoaded = true, true);
        Assert.False(bLoaded);
        gpgs.GPGSLogin();
        string data = null;
        gpgs.LoadFromCloud(_data => data = _data, true);
        // The save kept through the sign-out carries the 5 gold set before the first attempt.
        Assert.Equal(5, JsonUtility.FromJson<UserData.Data>(data).Gold);
    }

    [Fact]
    public void ProgressShowsOnlyWhileAFlaggedCallRuns()
    {
        GPGSManager gpgs = GPGSManager.Instance;
        gpgs.GPGSLogin();
        gpgs.SaveToCloud(true);

        bool bDuring = false;
        // With the flag true, progress is shown while the callback runs and is hidden once the
        // load returns.
        gpgs.LoadFromCloud(_data => bDuring = gpgs.GetProgress(), true);
        Assert.True(bDuring);
        Assert.False(gpgs.GetProgress());

        gpgs.LoadFromCloud(_data => bDuring = gpgs.GetProgress(), false);
        Assert.False(bDuring);
    }

    #endregion

    #region Ads

    [Fact]
    public void StartShowsTheTopBannerAndHidesTheMiddleOne()
    {
        // The count before is taken first, so only banners added during this start are checked.
        int nBefore = BannerView.StandInLive.Count;
        TestGame.Start();
        List<BannerView> views = BannerView.StandInLive.GetRange(nBefore, BannerView.StandInLive.Count - nBefore);
        Assert.Equal(2, views.Count);
        Assert.True(views[0].IsShowing);
        // The top banner is created showing and the middle one hidden.
        Assert.False(views[1].IsShowing);

        // The popups' swap.
        AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).HideAD();
        AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).ShowAD();
        Assert.False(views[0].IsShowing);
        Assert.True(views[1].IsShowing);
    }

    [Fact]
    public void NoAdsMakesNoBanner()
    {
        int nBefore = BannerView.StandInLive.Count;
        TestGame.Start(_setup: () => UserData.SAVE_DATA.NoADS = 1);
        AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.MIDDLE).ShowAD();
        AdsManager.Instance.GetBanner(AdsManager.ADSBANNER.TOP).HideAD();
        // With NoADS set, showing or hiding a banner creates no banner view and logs no error.
        Assert.Equal(nBefore, BannerView.StandInLive.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InterstitialLoadsShowsAndLoadsAgainWhenClosed()
    {
        AdmobInterstitialAD ad = new AdmobInterstitialAD();
        // The request and ids are set before CreateAD, which uses them to load.
        ad.SetID(new AdRequest.Builder().Build(), "app", "unit");
        int nLoaded = 0, nOpened = 0, nClosed = 0;
        ad.SetActionLoaded(() => nLoaded++);
        ad.SetActionOpening(() => nOpened++);
        ad.SetActionClosed(() => nClosed++);

        ad.CreateAD();
        Assert.Equal(1, nLoaded);
        // CreateAD loads right away, fires the loaded action once and leaves the ad ready.
        Assert.True(ad.isLoad());

        ad.ShowAD();
        Assert.Equal(1, nOpened);
        // Showing uses up the loaded ad, so a second show does nothing until a new one is loaded.
        Assert.False(ad.isLoad());
        ad.ShowAD();
        Assert.Equal(1, nOpened);

        // InterstitialAd.StandInCloseShown closes the ad on screen, which fires the closed action
        // and loads a new ad.
        InterstitialAd.StandInCloseShown();
        Assert.Equal(1, nClosed);
        Assert.True(ad.isLoad());
        // Callbacks fire once: the reload did not call the loaded action again.
        Assert.Equal(1, nLoaded);
    }

    #endregion
}
