/*
 * Holds the player's save state in the static SAVE_DATA struct and stores it as JSON in
 * PlayerPrefs under one key. The static constructor fills defaults and then calls Load, which
 * either replaces them with the stored JSON or writes the defaults as the first save. Owned balls
 * are kept as a nested JSON string in UserBallData. Each ball helper decodes that string, rebuilds
 * a list, encodes it again and saves the whole struct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserData : MonoBehaviour
{
    [Serializable]
    public struct Data
    {
        public SystemLanguage LanguageType;
        public int Gold;
        public int GuideMode;
        public int HighScore;
        public int ItemCount1;
        public int ItemCount2;
        public int RewardScore;
        public int RewardType1;
        public int RewardType2;
        public long LastLoginTime;
        public int DailyCount;
        public string UserBallData;
        public int NoADS;

        public long LastSaveTime;
    };

    private const string SAVE_KEY = "user_save.dat";
    public static Data SAVE_DATA;

    // Internal Structure
    [Serializable]
    public struct InnerBallData
    {
        public int BallID;   // Index
        public bool BallUse;     // bUse
    };
    [Serializable]
    public struct MainBallData
    {
        public InnerBallData[] BallArray;
    }

    static UserData()
    {
        // Default
        SAVE_DATA = new Data();
        // The round trip through TextData turns an unsupported system language into English and
        // Chinese into ChineseSimplified.
        SAVE_DATA.LanguageType = TextData.GetSystemLanguage(TextData.GetIDX(Application.systemLanguage));
        SAVE_DATA.Gold = 0;
        SAVE_DATA.GuideMode = 0;
        SAVE_DATA.HighScore = 0;
        SAVE_DATA.ItemCount1 = 0;
        SAVE_DATA.ItemCount2 = 0;
        SAVE_DATA.RewardScore = 0;
        // Range with int bounds excludes the upper bound, so each reward type starts as 0 or 1.
        SAVE_DATA.RewardType1 = UnityEngine.Random.Range(0, 2);
        SAVE_DATA.RewardType2 = UnityEngine.Random.Range(0, 2);
        SAVE_DATA.LastLoginTime = 0;
        SAVE_DATA.DailyCount = 0;
        SAVE_DATA.NoADS = 0;
        SAVE_DATA.LastSaveTime = 0;

        // Gives a new player one ball, ID 1, already in use.
        ResetBallData();

        // Must come last, because a stored save overwrites every default set above, including the
        // ball data.
        Load();
    }

    /// <summary>
    /// Clamped to 0..999999999 when set, so assigning -5 stores 0. The change stays in memory until
    /// Save is called.
    /// </summary>
    public static int GOLD
    {
        get { return SAVE_DATA.Gold; }
        set {
            // Minimum
            if (value < 0)
            {
                value = 0;
            }
            // Maximun
            else if (value > 999999999)
            {
                value = 999999999;
            }
            SAVE_DATA.Gold = value;
        }
    }
    public static int HIGHSCORE
    {
        get { return SAVE_DATA.HighScore; }
        set {
            // Minimum
            if (value < 0)
            {
                value = 0;
            }
            // Maximun
            else if (value > 999999999)
            {
                value = 999999999;
            }
            SAVE_DATA.HighScore = value;
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetString(SAVE_KEY, SaveDataToString());
    }

    public static void Load()
    {
        string str_save_data = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        if (string.IsNullOrEmpty(str_save_data) == true)
        {
            Save();
        }
        else
        {
            // FromJson builds a new struct, so fields absent from the stored JSON get plain
            // default values (0, null), not the defaults set in the constructor.
            SAVE_DATA = JsonUtility.FromJson<Data>(str_save_data);
        }
    }

    public static string SaveDataToString()
    {
        return JsonUtility.ToJson(SAVE_DATA);
    }

    private static InnerBallData CreateBallData(int _nID, bool _bUse = false)
    {
        return new InnerBallData()
        {
            BallID = _nID,
            BallUse = _bUse
        };
    }

    private static void ResetBallData()
    {
        List<InnerBallData> listBallData = new List<InnerBallData>();
        listBallData.Add(CreateBallData(1, true));

        MainBallData MainData;
        MainData.BallArray = listBallData.ToArray();
        SAVE_DATA.UserBallData = JsonUtility.ToJson(MainData);
    }

    public static InnerBallData[] LoadArrayBallData()
    {
        string strData = SAVE_DATA.UserBallData;
        MainBallData MainData = JsonUtility.FromJson<MainBallData>(strData);
        return MainData.BallArray;
    }

    public static List<InnerBallData> LoadListBallData()
    {
        InnerBallData[] BallDatas = LoadArrayBallData();

        List<InnerBallData> listBallData = new List<InnerBallData>();
        // Copies each entry into a new list that the caller may edit before passing it to
        // SaveListBallData.
        for (int i = 0; i < BallDatas.Length; ++i)
        {
            listBallData.Add(CreateBallData(BallDatas[i].BallID, BallDatas[i].BallUse));
        }

        return listBallData;
    }

    public static void SaveListBallData(List<InnerBallData> _listBallData)
    {
        MainBallData MainData;
        MainData.BallArray = _listBallData.ToArray();
        SAVE_DATA.UserBallData = JsonUtility.ToJson(MainData);

        Save();
    }

    public static void AddBallData(int _nID)
    {
        List<InnerBallData> listBallData = LoadListBallData();
        // There is no duplicate check, so adding an ID already owned adds a second entry.
        // SetUseBall then selects it, so the data is saved twice.
        listBallData.Add(CreateBallData(_nID));
        SaveListBallData(listBallData);

        SetUseBall(_nID);
    }

    public static void SetUseBall(int _nID)
    {
        List<InnerBallData> listBallData = LoadListBallData();
        List<InnerBallData> result_List = new List<InnerBallData>();

        for (int i = 0; i < listBallData.Count; ++i)
        {
            if(listBallData[i].BallID == _nID)
            {
                // Every entry matching _nID is marked in use and all others are cleared. If the ID
                // is not owned, every ball ends up unused.
                result_List.Add(CreateBallData(listBallData[i].BallID, true));
            }
            else
            {
                result_List.Add(CreateBallData(listBallData[i].BallID, false));
            }
        }
        SaveListBallData(result_List);
    }

    public static int GetUseBallid()
    {
        // Falls back to ball 1 when no entry is marked in use.
        int _nBallid = 1;

        List<InnerBallData> listBallData = LoadListBallData();
        for (int i = 0; i < listBallData.Count; ++i)
        {
            if(listBallData[i].BallUse == true)
            {
                _nBallid = listBallData[i].BallID;
                break;
            }
        }
        return _nBallid;
    }
}
