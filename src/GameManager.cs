/*
 * Builds the two canvases and their UI prefabs, creates the managers, and then runs a small state
 * machine that the buttons, the back key and other code drive through the public static
 * ChangeState. ChangeState stores the state first and then calls EnterState; GameInit and
 * GameTurnEnd pass straight on to another state inside that call. A game over is handled across
 * frames: EnterState opens the continue popup, and Update watches popupGameOver to open the result
 * popup and then return to the menu.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: builds the canvases, the scene objects and the managers, then runs the game's states.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// EnterState has no case for GameReady or GameShoot, so entering either one only records the
    /// state.
    /// </summary>
    public enum GameState
    {
        MainMenu,
        GameInit,
        GameReady,
        GameShoot,
        GameTurnEnd,
        GameOver,
    }

    /// <summary>
    /// Static so GetGameState can read it without going through Instance.
    /// </summary>
    private static GameState eGameState = GameState.MainMenu;

    /// <summary>
    /// The continue popup and then the result popup of a game over; each closing moves on.
    /// </summary>
    private Popup popupGameOver;
    /// <summary>
    /// False while the continue popup is the one open, and true once the result popup has replaced
    /// it.
    /// </summary>
    private bool bResultShown;

    #region UnityBaseFunctions

    protected override void OnInit()
    {
        GlobalData.objCanvasMainMenu = new GameObject("CanvasMainMenu");
        GlobalData.objCanvasGame = new GameObject("CanvasGame");

        CreateUI("HighScore", GlobalData.objCanvasMainMenu);
        CreateUI("Gold", GlobalData.objCanvasMainMenu);
        CreateUI("MainMenuBottom", GlobalData.objCanvasMainMenu);
        CreateUI("Score", GlobalData.objCanvasGame);
        CreateUI("GameBottomUI", GlobalData.objCanvasGame);
        CreateUI("Warning", GlobalData.objCanvasGame);
        CreateUI("BottomSliderBar", GlobalData.objCanvasGame);

        // Each Instance is read only to bring that manager into being. This comes after the
        // canvases are set, because BoundManager and BlockManager parent their objects under
        // GlobalData.objCanvasGame.
        PauseManager pauseManager = PauseManager.Instance;
        ScoreManager scoreManager = ScoreManager.Instance;
        BoundManager boundManager = BoundManager.Instance;
        BlockManager blockManager = BlockManager.Instance;
        PlayerManager playerManager = PlayerManager.Instance;
        GuideManager guideManager = GuideManager.Instance;
        SOLVITIX.SndMgr sndMgr = SOLVITIX.SndMgr.Instance;
        AdsManager adsManager = AdsManager.Instance;
        IAPManager iapManager = IAPManager.Instance;
        GPGSManager gpgsManager = GPGSManager.Instance;
    }

    private void Start()
    {
        ChangeState(GameState.MainMenu);
    }

    private void Update()
    {
        // A destroyed Unity object compares equal to null, so this fires on the first frame after
        // the open popup has closed. If continue was chosen, the state is already GameReady and
        // this is skipped.
        if (eGameState == GameState.GameOver && popupGameOver == null)
        {
            if (bResultShown)
            {
                ChangeState(GameState.MainMenu);
            }
            else
            {
                bResultShown = true;
                SoundData.PlayEff(SoundData.eType.END_RESULT);
                PopupResult popupResult = OpenPopup<PopupResult>("PopupResult", GlobalData.objCanvasGame);
                // Retry moves the state away from GameOver, so closing the result popup afterwards
                // does not lead to the menu.
                popupResult.SetRetryAction(() => ChangeState(GameState.GameInit));
                popupGameOver = popupResult;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Backkey();
        }
    }

    #endregion

    #region State

    public static GameState GetGameState()
    {
        return eGameState;
    }

    public static void ChangeState(GameState _eState)
    {
        // The state is stored before EnterState runs, so a nested ChangeState inside it, such as
        // GameInit passing to GameReady, leaves the later state in place.
        eGameState = _eState;
        Instance.EnterState(_eState);
    }

    private void EnterState(GameState _eState)
    {
        switch (_eState)
        {
            case GameState.MainMenu:
                GlobalData.objCanvasMainMenu.SetActive(true);
                GlobalData.objCanvasGame.SetActive(false);
                CheckDaily();
                break;

            case GameState.GameInit:
                GlobalData.objCanvasMainMenu.SetActive(false);
                GlobalData.objCanvasGame.SetActive(true);
                ScoreManager.Instance.ResetScore();
                PlayerManager.Instance.ResetPlayer();
                BlockManager.Instance.ResetBlock();
                // This first turn brings in the opening row, and its return value is not used.
                BlockManager.Instance.NextTurn();
                ChangeState(GameState.GameReady);
                break;

            case GameState.GameTurnEnd:
                ScoreManager.Instance.AddScore();
                // When a brick moves past the last row, NextTurn returns false and the game goes
                // to GameOver; otherwise play returns to GameReady.
                ChangeState(BlockManager.Instance.NextTurn() ? GameState.GameReady : GameState.GameOver);
                break;

            case GameState.GameOver:
                SoundData.PlayEff(SoundData.eType.CONTINUE);
                PopupContinue popupContinue = OpenPopup<PopupContinue>("PopupContinue", GlobalData.objCanvasGame);
                popupContinue.SetContinueAction(() =>
                {
                    // Removes rows 7 and below, so the brick that ended the game is gone before
                    // play resumes.
                    BlockManager.Instance.ClearBottomRows();
                    ChangeState(GameState.GameReady);
                });
                popupGameOver = popupContinue;
                bResultShown = false;
                break;
        }
    }

    /// <summary>
    /// Once on a new day the day's two gifts are added and the check-in popup opens.
    /// </summary>
    private void CheckDaily()
    {
        // Local calendar dates are compared. A stored value of 0 is year 1, so a fresh save always
        // counts as a new day.
        if (new DateTime(UserData.SAVE_DATA.LastLoginTime).Date == DateTime.Now.Date)
        {
            return;
        }
        UserData.SAVE_DATA.LastLoginTime = DateTime.Now.Ticks;

        int nCount = 0;
        // nCount is filled by reference in each call and is read before the next call overwrites
        // it.
        AddGift(DailyData.GetToday1(ref nCount, UserData.SAVE_DATA.DailyCount), nCount);
        AddGift(DailyData.GetToday2(ref nCount, UserData.SAVE_DATA.DailyCount), nCount);
        UserData.Save();

        OpenPopup<PopupDaily>("PopupDaily", GlobalData.objCanvasMainMenu);
    }

    private static void AddGift(DailyData.eType _eType, int _nCount)
    {
        switch (_eType)
        {
            case DailyData.eType.GOLD:
                UserData.GOLD += _nCount;
                break;
            case DailyData.eType.ITEM1:
                UserData.SAVE_DATA.ItemCount1 += _nCount;
                break;
            case DailyData.eType.ITEM2:
                UserData.SAVE_DATA.ItemCount2 += _nCount;
                break;
        }
    }

    #endregion

    #region ButtonFunctions

    public void ButtonPlay()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        ChangeState(GameState.GameInit);
    }

    public void ButtonOption()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        OpenPopup<PopupOption>("PopupOption", GlobalData.objCanvasMainMenu);
    }

    public void ButtonShop()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        OpenPopup<PopupShopCoin>("PopupShopCoin", GlobalData.objCanvasMainMenu);
    }

    public void ButtonPause()
    {
        SoundData.PlayEff(SoundData.eType.BUTTON_CLICK);
        PauseManager.Instance.SetPauseState(true);
        OpenPopup<PopupPause>("PopupPause", GlobalData.objCanvasGame);
    }

    /// <summary>
    /// The back key goes to the open popup, else opens the quit popup in the menu or pauses a run.
    /// </summary>
    private void Backkey()
    {
        // The order sets priority: only the first open popup in this chain gets the key. In
        // GameTurnEnd or GameOver with no listed popup open, the key does nothing.
        if (PopupHelp.GetOnPopup())
            PopupHelp.Backkey();
        else if (PopupLanguage.GetOnPopup())
            PopupLanguage.Backkey();
        else if (PopupShopCoin.GetOnPopup())
            PopupShopCoin.Backkey();
        else if (PopupOption.GetOnPopup())
            PopupOption.Backkey();
        else if (PopupPause.GetOnPopup())
            PopupPause.Backkey();
        else if (PopupQuit.GetOnPopup())
            PopupQuit.Backkey();
        else if (PopupDaily.GetOnPopup())
            PopupDaily.Backkey();
        else if (eGameState == GameState.MainMenu)
            OpenPopup<PopupQuit>("PopupQuit", GlobalData.objCanvasMainMenu);
        else if (eGameState == GameState.GameReady || eGameState == GameState.GameShoot)
            ButtonPause();
    }

    #endregion

    #region PrivateFunctions

    private static void CreateUI(string _szName, GameObject _objCanvas)
    {
        // Renaming the instance drops the suffix that Instantiate adds, so the object keeps the
        // prefab's name.
        Instantiate(Resources.Load("Prefabs/UI/" + _szName, typeof(GameObject)), _objCanvas.transform).name = _szName;
    }

    private static T OpenPopup<T>(string _szName, GameObject _objCanvas) where T : Popup
    {
        // The popup is made under the given canvas, and its component of type T is returned so the
        // caller can set its actions.
        return (Instantiate(Resources.Load("Prefabs/Popup/" + _szName, typeof(GameObject)), _objCanvas.transform) as GameObject).GetComponent<T>();
    }

    #endregion
}
