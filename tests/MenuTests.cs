/*
 * Drives the menus and popups the way a player would, through the Host loop: taps name an object
 * and a method, key presses go in before frames run, and checks read TestGame.Find, DescribeScene
 * text and Host.Errors. Each test begins with TestGame.Start, optionally with the daily gift or a
 * hook that edits the save first, so no state carries over from another test. Most taps are
 * followed by Host.Frame because popups and the HUD react in their frame updates. The last test
 * serves the sheet from a local HttpListener and points the web request host at it through an
 * environment variable.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the menu's and the run's popups, the back key, game over and the sheet download.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The back key, and the frame in which the popup acts on it.
    /// </summary>
    private static void Back()
    {
        Host.PressKey(KeyCode.Escape);
        // Two frames: the key is read in one and the popup's response settles before the caller
        // asserts.
        Host.RunFrames(2);
    }

    [Fact]
    public void StartReachesTheMainMenuAndHudFollowsTheSave()
    {
        TestGame.Start();
        Assert.Equal(GameManager.GameState.MainMenu, GameManager.GetGameState());
        Assert.True(GlobalData.objCanvasMainMenu.activeSelf);
        Assert.False(GlobalData.objCanvasGame.activeSelf);

        UserData.GOLD = 1234;
        UserData.HIGHSCORE = 56;
        // NoADS set to 1 means ads are removed: the menu then shows buttonFreeADS and hides
        // buttonNoADS.
        UserData.SAVE_DATA.NoADS = 1;
        // The HUD copies save values in its frame update, so a frame must pass before the scene
        // text shows 1234 and 56.
        Host.Frame();
        string scene = Host.DescribeScene();
        Assert.Contains("Gold \"1234\"", scene);
        Assert.Contains("HighScore \"56\"", scene);
        Assert.Contains("buttonFreeADS", scene);
        Assert.DoesNotContain("buttonNoADS", scene);

        Host.Tap("GameManager", "ButtonPlay");
        // The item count is changed after play starts; the next frame shows it with an "x" prefix,
        // and item 2's price, 50, comes from the balance table.
        UserData.SAVE_DATA.ItemCount1 = 2;
        Host.Frame();
        scene = Host.DescribeScene();
        Assert.Contains("Score \"0\"", scene);
        Assert.Contains("textItemCount1 \"x2\"", scene);
        Assert.Contains("textItemPrice2 \"50\"", scene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DailyGiftsComeOnceADay()
    {
        // Start(true) lets the daily gift run: day one pays 10 gold and one item 1 and sets
        // DailyCount to 1.
        TestGame.Start(true);
        Assert.Equal(10, UserData.GOLD);
        Assert.Equal(1, UserData.SAVE_DATA.ItemCount1);
        Assert.Equal(1, UserData.SAVE_DATA.DailyCount);
        Assert.True(PopupDaily.GetOnPopup());
        Assert.Contains("DailyCheck0", Host.DescribeScene());
        Assert.DoesNotContain("DailyCheck1", Host.DescribeScene());

        // The same day, a new start brings nothing.
        Host.Reset();
        // Getting Instance after the reset brings up a new GameManager, as a restart would, and
        // the gift check runs in the frame that follows.
        GameManager gameManager = GameManager.Instance;
        Host.Frame();
        Assert.Null(TestGame.Find<PopupDaily>());
        Assert.Equal(10, UserData.GOLD);

        // The next day brings the second row.
        Host.Reset();
        // Moving LastLoginTime one day back makes the next start a new day: gold goes from 10 to
        // 30 and the second row's item arrives.
        UserData.SAVE_DATA.LastLoginTime = DateTime.Now.AddDays(-1).Ticks;
        gameManager = GameManager.Instance;
        Host.Frame();
        Assert.Equal(30, UserData.GOLD);
        Assert.Equal(1, UserData.SAVE_DATA.ItemCount2);
        Assert.Contains("DailyCheck1", Host.DescribeScene());
    }

    [Fact]
    public void OptionOpensHelpAndLanguageAndBackClosesTheTopmost()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonOption");
        Host.Tap("PopupOption", "ButtonHelp");
        Host.Frame();
        Assert.NotNull(TestGame.Find<PopupHelp>());

        // Back closes only the topmost popup, Help, and leaves Option open.
        Back();
        Assert.Null(TestGame.Find<PopupHelp>());
        Assert.NotNull(TestGame.Find<PopupOption>());

        Host.Tap("PopupOption", "ButtonLanguage");
        Host.Frame();
        Assert.NotNull(TestGame.Find<PopupLanguage>());
        Back();
        Assert.Null(TestGame.Find<PopupLanguage>());
        Back();
        Assert.Null(TestGame.Find<PopupOption>());
    }

    [Fact]
    public void OptionSetsGuideAndSound()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonOption");
        Host.Tap("PopupOption", "ButtonSetGuide2");
        // ButtonSetGuide2 stores GuideMode 1, which turns the guide off; ButtonSetGuide1 turns it
        // back on.
        Assert.Equal(1, UserData.SAVE_DATA.GuideMode);
        Assert.False(GuideManager.Instance.GetGuideMode());
        Host.Tap("PopupOption", "ButtonSoundOn");
        Host.Frame();
        // Tapping ButtonSoundOn writes 1 to OptionSoundOff and the scene then shows
        // buttonSoundOff; tapping ButtonSoundOff writes 0.
        Assert.Equal(1, PlayerPrefs.GetInt("OptionSoundOff"));
        Assert.Contains("buttonSoundOff", Host.DescribeScene());
        Host.Tap("PopupOption", "ButtonSoundOff");
        Host.Tap("PopupOption", "ButtonSetGuide1");
        Assert.Equal(0, PlayerPrefs.GetInt("OptionSoundOff"));
        Assert.True(GuideManager.Instance.GetGuideMode());

        // The store restores nothing unpaid.
        Host.Tap("PopupOption", "ButtonRestorePurchase");
        Assert.Equal(0, UserData.GOLD);
        Assert.Equal(0, UserData.SAVE_DATA.NoADS);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void QuitPopupSwapsBannersOpensMoreGamesAndQuits()
    {
        TestGame.Start();
        // Back on the main menu, with no popup open, opens the quit popup.
        Back();
        Assert.True(PopupQuit.GetOnPopup());

        Host.Tap("PopupQuit", "ButtonMoreGame");
        // Exactly one URL is opened, and it is the configured URL after trimming.
        Assert.Equal(GlobalData.szMoreGameURL.Trim(), Assert.Single(Host.OpenedUrls));
        Host.Tap("PopupQuit", "ButtonNo");
        Host.Frame();
        Assert.Null(TestGame.Find<PopupQuit>());
        Assert.False(Host.QuitRequested);

        Back();
        Host.Tap("PopupQuit", "ButtonYes");
        // Quitting only sets Host.QuitRequested, so the test process keeps running.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PausePopupPausesAndLeadsToMenuOrRestart()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonPlay");
        // The first Back during a run pauses and opens the pause popup; the second closes it and
        // resumes.
        Back();
        Assert.True(PauseManager.Instance.GetPauseState());
        Back();
        Assert.False(PauseManager.Instance.GetPauseState());
        Assert.Null(TestGame.Find<PopupPause>());

        // One point is scored so the restart can be seen setting it back to 0.
        ScoreManager.Instance.AddScore();
        Host.Tap("GameManager", "ButtonPause");
        Host.Tap("PopupPause", "ButtonRestart");
        Host.Frame();
        Assert.Equal(0, ScoreManager.Instance.GetCurrentScore());
        Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
        Assert.False(PauseManager.Instance.GetPauseState());

        Host.Tap("GameManager", "ButtonPause");
        Host.Tap("PopupPause", "GoMainMenuButton");
        Host.Frame();
        Assert.Equal(GameManager.GameState.MainMenu, GameManager.GetGameState());
        // Going back to the menu removes every block from the group.
        Assert.Equal(0, BlockManager.Instance.GetBlockGroup().transform.childCount);
    }

    [Fact]
    public void ContinueTakesGoldAndClearsTheBottomRowsElseOpensTheShop()
    {
        TestGame.Start();
        Host.Tap("GameManager", "ButtonPlay");
        BlockObject brick = BlockManager.Instance.GetBlockGroup().GetComponentInChildren<BlockObject>();
        // Row 9 is the deepest row the continue clears; forcing GameOver opens PopupContinue
        // without playing the run out.
        brick.SetCol(9);
        GameManager.ChangeState(GameManager.GameState.GameOver);
        Host.Frame();

        Host.Tap("PopupContinue", "ButtonContinue");
        Host.Frame();
        // With the fresh save's 0 gold, continuing opens the coin shop and the game stays over.
        Assert.NotNull(TestGame.Find<PopupShopCoin>());
        Assert.Equal(GameManager.GameState.GameOver, GameManager.GetGameState());

        UserData.GOLD = 150;
        Host.Tap("PopupContinue", "ButtonContinue");
        Host.Frame();
        // 150 - 100 = 50: a continue costs 100 gold, the RETRY_GOLD value.
        Assert.Equal(50, UserData.GOLD);
        // Compares with == rather than Assert.Null, so the check goes through UnityEngine.Object's
        // equality, under which a destroyed object equals null.
        Assert.True(brick == null);
        Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
        Assert.Null(TestGame.Find<PopupResult>());
    }

    [Fact]
    public void ResultShowsTheScoreGrantsACrossedRewardOnceAndRetries()
    {
        TestGame.Start(false, () =>
        {
            // The hook edits the save before the game loads it: a reward progress of 45, with
            // reward 1 not yet taken.
            UserData.SAVE_DATA.RewardScore = 45;
            UserData.SAVE_DATA.RewardType1 = 0;
        });
        Host.Tap("GameManager", "ButtonPlay");
        for (int i = 0; i < 7; ++i)
        {
            ScoreManager.Instance.AddScore();
        }
        GameManager.ChangeState(GameManager.GameState.GameOver);
        Host.Frame();
        // Closing the continue popup leads to the result popup, which needs two frames to appear
        // and fill in.
        Host.Tap("PopupContinue", "PopupClose");
        Host.RunFrames(2);

        Assert.Contains("textResultScore \"7\"", Host.DescribeScene());
        Assert.Equal(7, UserData.HIGHSCORE);
        Assert.Equal(50, UserData.GOLD);
        // 45 + 7 points gives 52; the 50 gold shows one reward mark lies between 45 and 52, and
        // the gold is still 50 after the retry, so it is paid once.
        Assert.Equal(52, UserData.SAVE_DATA.RewardScore);
        // The gauge fills over time; after a second it reads 52 out of 200.
        Host.RunSeconds(1);
        Transform result = TestGame.Find<PopupResult>().transform;
        Assert.Equal(52f / 200f, result.Find("imgRewardGage").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.True(result.Find("effReward1").gameObject.activeSelf);

        Host.Tap("PopupResult", "ButtonRetry");
        Host.Frame();
        Assert.Equal(GameManager.GameState.GameReady, GameManager.GetGameState());
        Assert.Equal(0, ScoreManager.Instance.GetCurrentScore());
        Assert.Equal(50, UserData.GOLD);
    }

    [Fact]
    public void SheetDownloadWritesTheServersCsvOrCallsTheErrorAction()
    {
        TestGame.Reset();
        HttpListener listener = new HttpListener();
        // The port depends on the process id, so runs in separate processes rarely collide:
        // process 12345 listens on 18345.
        int port = 18000 + Environment.ProcessId % 1000;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // BeginGetContext is called once, so the listener answers a single request: the CSV for
        // gid=7, "?" for anything else.
        listener.BeginGetContext(_result =>
        {
            HttpListenerContext context = listener.EndGetContext(_result);
            byte[] body = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.PathAndQuery.Contains("gid=7") ? "A,B\n1,2\n" : "?");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }, null);
        string file = Path.Combine(Application.persistentDataPath, "sheet.csv");
        string error = null;
        try
        {
            // The download is expected to go to the host named here, so the sheet request reaches
            // the local listener.
            Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", "http://127.0.0.1:" + port);
            bool bDone = false;
            GoogleSpreadSheets.Instance.DownloadFile("KEY", "7", "sheet.csv", () => bDone = true);
            // The request completes in the background, so frames run with short sleeps, up to 500
            // times, until the done callback fires.
            for (int i = 0; i < 500 && !bDone; ++i)
            {
                Host.Frame();
                Thread.Sleep(2);
            }
            Assert.Equal("A,B\n1,2\n", File.ReadAllText(file));

            File.Delete(file);
            // With the file gone and the listener stopped, the second download must fail: it calls
            // the error action and writes no file.
            listener.Stop();
            GoogleSpreadSheets.Instance.DownloadFile("KEY", "7", "sheet.csv", null, _error => error = _error);
            for (int i = 0; i < 500 && error == null; ++i)
            {
                Host.Frame();
                Thread.Sleep(2);
            }
        }
        finally
        {
            // Cleared in finally so no later test sends requests to the closed port.
            Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", null);
            listener.Close();
        }
        Assert.NotNull(error);
        Assert.False(File.Exists(file));
    }
}
