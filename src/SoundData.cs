/*
 * Maps sound IDs read from sound_data.csv to resource paths and forwards play, pause, resume and
 * stop requests to SOLVITIX.SndMgr. The background track last requested is kept in CURR_BGM and
 * CURR_BGM_NAME. PlayBgm stops that track before starting a new one. Play and resume calls check
 * the OptionSoundOff preference, while pause and stop calls reach SndMgr regardless.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundData
{
    public enum eType : byte
    {
        NONE = 0,

        /// <summary>
        /// Values after BRICK_HIT count up from 100, so BUTTON_CLICK is 101 and ADD_BALL is 105.
        /// SOUND_ID in the CSV must use these numbers.
        /// </summary>
        BRICK_HIT = 100,
        BUTTON_CLICK,
        ITEM1_BOMB,
        ITEM2_DOUBLE,
        LASER_EFFECT,
        ADD_BALL,
        
        DANGER,
        CONTINUE,
        END_RESULT,

        MAX,
    };

    private const string FILE_NAME = "sound_data.csv";

    public struct Book
    {
        public byte SOUND_ID;
        public string PATH;
    }

    private static Dictionary<eType, Book> mBooks = new Dictionary<eType, Book>();
    
    public static eType CURR_BGM { private set; get; }
    public static string CURR_BGM_NAME { private set; get; }

    static SoundData()
    {
        GetBooks();
    }

    private static Dictionary<eType, Book> GetBooks()
    {
        if (mBooks.Count <= 0)
        {
            string data = DataManager.FileLoad(FILE_NAME);
            List<Book> list = CSVReader.MakeList<Book>(data, 1);

            for (int i = 0; i < list.Count; ++i)
            {
                Book book = list[i];
                // SOUND_ID is cast directly to eType, and a repeated ID makes Dictionary.Add
                // throw.
                mBooks.Add((eType)book.SOUND_ID, book);
            }
        }

        return mBooks;
    }

    public static string GetPath(eType _type)
    {
        Dictionary<eType, Book> dictBook = GetBooks();
        if (dictBook.ContainsKey(_type) == true)
        {
            return dictBook[_type].PATH;
        }

        // An unknown type yields an empty path, which the callers then pass on to SndMgr.
        return string.Empty;
    }

    // BGM Play
    public static void PlayBgm(eType _type, bool _loop = true)
    {
        StopBgm();

        // The track is recorded even when sound is off, so the parameterless StopBgm can still
        // stop it by type.
        CURR_BGM = _type;
        CURR_BGM_NAME = GetPath(_type);

        // A missing key reads as 0, and 0 means sound is on.
        if (PlayerPrefs.GetInt("OptionSoundOff") == 0)
        {
            SOLVITIX.SndMgr.Instance.PlayBgm(CURR_BGM_NAME, 1f, _loop);
        }
    }

    public static void PauseBgm(eType _type)
    {
        if (_type == eType.NONE)
        {
            return;
        }
        string name = GetPath(_type);
        // Pause, resume and stop send SndMgr only the part after the last slash, so "bgm/title"
        // becomes "title". Play and IsPlayingBgm send the full path.
        int nPos = name.LastIndexOf("/");
        if (nPos >= 0)
        {
            name = name.Substring(nPos + 1);
        }
        SOLVITIX.SndMgr.Instance.PauseBgm(name);
    }

    public static void ResumeBgm(eType _type)
    {
        if (_type == eType.NONE)
        {
            return;
        }

        if (PlayerPrefs.GetInt("OptionSoundOff") == 0)
        {
            string name = GetPath(_type);
            int nPos = name.LastIndexOf("/");
            if (nPos >= 0)
            {
                name = name.Substring(nPos + 1);
            }
            // If SndMgr cannot resume the named track, it is started again through PlayBgm with
            // looping on.
            if (false == SOLVITIX.SndMgr.Instance.ResumeBgm(name))
            {
                PlayBgm(_type, true);
            }
        }
    }

    // BGM Stop
    public static void StopBgm()
    {
        if (CURR_BGM != eType.NONE)
        {
            StopBgm(CURR_BGM);
        }
    }

    public static void StopBgm(eType _type)
    {
        if (_type == eType.NONE)
        {
            return;
        }
        string name = GetPath(_type);
        int nPos = name.LastIndexOf("/");
        if (nPos >= 0)
        {
            name = name.Substring(nPos + 1);
        }
        SOLVITIX.SndMgr.Instance.StopBgm(name);

        // The current-track fields are cleared only when the stopped type is the one recorded.
        if (CURR_BGM == _type)
        {
            CURR_BGM = eType.NONE;
            CURR_BGM_NAME = string.Empty;
        }
    }

    public static bool IsPlayingBgm(eType _type)
    {
        if (_type == eType.NONE)
        {
            return false;
        }

        return SOLVITIX.SndMgr.Instance.IsPlayingBgm(GetPath(_type));
    }

    // Effect Play
    public static void PlayEff(eType _type, bool _loop = false)
    {
        if (_type == eType.NONE)
        {
            return;
        }

        if (PlayerPrefs.GetInt("OptionSoundOff") == 0)
        {
            SOLVITIX.SndMgr.Instance.PlayEff(GetPath(_type), _loop);
        }
    }

    // Effect Stop
    public static void StopEff(eType _type)
    {
        if (_type == eType.NONE)
        {
            return;
        }

        string name = GetPath(_type);
        int nPos = name.LastIndexOf("/");
        if (nPos >= 0)
        {
            name = name.Substring(nPos + 1);
        }
        SOLVITIX.SndMgr.Instance.StopEff(name);
    }
}
