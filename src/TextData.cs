/*
 * Loads one language column of text_data.csv into a list indexed by text ID, and maps between
 * SystemLanguage values and the column order. GetText loads lazily with the saved language on
 * first use. Switching language needs an explicit Load call, which replaces the whole list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class TextData
{
    private const string FILE_NAME = "text_data.csv";
    private const int LANGUAGE_ID = 16;

    private static List<string> mTexts = new List<string>();

    public static string GetText(int _id)
    {
        if (mTexts.Count <= 0)
        {
            Load(UserData.SAVE_DATA.LanguageType);
        }

        // ID 0 and out-of-range IDs return an empty string. Literal backslash-n pairs become line
        // breaks.
        if (_id > 0 && _id < mTexts.Count)
        {
            return mTexts[_id].Replace("\\n", "\n");
        }

        return string.Empty;
    }

    public static int GetIDX(SystemLanguage _lang)
    {
        // 0	KOR
        // 1	ENG
        // 2	JAP
        // 3	FRA
        // 4	RUS
        // 5	POR
        // 6	GER
        // 7	SPA
        // 8	THA
        // 9	ITA
        // 10   IND
        // 11	VIE
        // 12	CHS
        // 13	CHT

        switch (_lang)
        {
            case SystemLanguage.Korean: return 0;
            case SystemLanguage.English: return 1;
            case SystemLanguage.Japanese: return 2;
            case SystemLanguage.French: return 3;
            case SystemLanguage.Russian: return 4;
            case SystemLanguage.Portuguese: return 5;
            case SystemLanguage.German: return 6;
            case SystemLanguage.Spanish: return 7;
            case SystemLanguage.Thai: return 8;
            case SystemLanguage.Italian: return 9;
            case SystemLanguage.Indonesian: return 10;
            case SystemLanguage.Vietnamese: return 11;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese: return 12;
            case SystemLanguage.ChineseTraditional: return 13;
        }
        return 1; // Default English
    }

    public static SystemLanguage GetSystemLanguage(int _idx)
    {
        // Reverses GetIDX for 0 to 13. Because 12 maps back to ChineseSimplified,
        // GetSystemLanguage(GetIDX(Chinese)) gives ChineseSimplified.
        switch (_idx)
        {
            case 0: return SystemLanguage.Korean;
            case 1: return SystemLanguage.English;
            case 2: return SystemLanguage.Japanese;
            case 3: return SystemLanguage.French;
            case 4: return SystemLanguage.Russian;
            case 5: return SystemLanguage.Portuguese;
            case 6: return SystemLanguage.German;
            case 7: return SystemLanguage.Spanish;
            case 8: return SystemLanguage.Thai;
            case 9: return SystemLanguage.Italian;
            case 10: return SystemLanguage.Indonesian;
            case 11: return SystemLanguage.Vietnamese;
            case 12: return SystemLanguage.ChineseSimplified;
            case 13: return SystemLanguage.ChineseTraditional;
        }
        return SystemLanguage.English; // Default English
    }

    public static void Load(SystemLanguage _lang)
    {
        string data = DataManager.FileLoad(FILE_NAME);
        Load(data, _lang);
    }

    private static void Load(string _src, SystemLanguage _lang)
    {
        // Column 0 is skipped, so Korean (index 0) reads column 1 and English reads column 2.
        int lang_id = 1 + GetIDX(_lang);

        mTexts.Clear();
        // The empty entry at index 0 makes text ID n land at mTexts[n].
        mTexts.Add(string.Empty);

        // Line Split
        string[] line_split = System.Text.RegularExpressions.Regex.Split(_src, CSVReader.LINE_SPLIT_RE);
        for (int i = 2; i < line_split.Length; ++i)
        {
            // Line split
            string[] line_records = System.Text.RegularExpressions.Regex.Split(line_split[i], CSVReader.SPLIT_RE);

            string rec = line_records[lang_id];
            // Strips CSVReader.TRIM_CHARS from both ends, turns backslash-n into line breaks,
            // drops the remaining backslashes and turns doubled quotes into single ones.
            rec = rec.TrimStart(CSVReader.TRIM_CHARS).TrimEnd(CSVReader.TRIM_CHARS).Replace("\\n", "\n").Replace("\\", string.Empty).Replace("\"\"", "\"");
            mTexts.Add(rec);
        }
    }

}
