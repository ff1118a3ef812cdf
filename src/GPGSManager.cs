using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Google Play sign-in and the cloud copy of the save data, kept in one saved game. Nothing is
/// sent while signed out.
/// </summary>
public class GPGSManager : Singleton<GPGSManager>
{
    private const string szSaveName = "user_save";

    private bool bProgress = false;

    public bool isAuthenticated
    {
        get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    }

    #region SignIn

    public void GPGSLogin()
    {
        if (isAuthenticated == true)
        {
            return;
        }

        PlayGamesPlatform.Instance.Authenticate(_bSuccess =>
        {
            Debug.Log("GPGSManager: sign-in " + (_bSuccess ? "done" : "failed"));
        });
    }

    public void GPGSLogout()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    #endregion

    #region Cloud

    /// <summary>
    /// Stamps LastSaveTime before saving, so the cloud copy carries the time it was made.
    /// </summary>
    public void SaveToCloud(bool _bProgress)
    {
        if (isAuthenticated == false)
        {
            return;
        }

        UserData.SAVE_DATA.LastSaveTime = DateTime.Now.Ticks;
        UserData.Save();
        byte[] data = Encoding.UTF8.GetBytes(UserData.SaveDataToString());

        StartProgress(_bProgress);
        PlayGamesPlatform.Instance.SavedGame.Open(szSaveName, (_status, _game) =>
        {
            if (_status != SavedGameRequestStatus.Success)
            {
                EndProgress(_bProgress);
                return;
            }

            PlayGamesPlatform.Instance.SavedGame.Write(_game, data, _writeStatus =>
            {
                EndProgress(_bProgress);
            });
        });
    }

    /// <summary>
    /// _onLoad gets the saved string, and is not called when no cloud save exists.
    /// </summary>
    public void LoadFromCloud(Action<string> _onLoad, bool _bProgress)
    {
        if (isAuthenticated == false)
        {
            return;
        }

        StartProgress(_bProgress);
        PlayGamesPlatform.Instance.SavedGame.Open(szSaveName, (_status, _game) =>
        {
            if (_status != SavedGameRequestStatus.Success)
            {
                EndProgress(_bProgress);
                return;
            }

            PlayGamesPlatform.Instance.SavedGame.Read(_game, (_readStatus, _data) =>
            {
                if (_readStatus == SavedGameRequestStatus.Success && _data != null && _data.Length > 0)
                {
                    _onLoad(Encoding.UTF8.GetString(_data));
                }
                EndProgress(_bProgress);
            });
        });
    }

    /// <summary>
    /// True while a cloud call started with _bProgress true has not finished.
    /// </summary>
    public bool GetProgress()
    {
        return bProgress;
    }

    private void StartProgress(bool _bProgress)
    {
        if (_bProgress == true)
        {
            bProgress = true;
        }
    }

    private void EndProgress(bool _bProgress)
    {
        if (_bProgress == true)
        {
            bProgress = false;
        }
    }

    #endregion
}
