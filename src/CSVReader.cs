using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Reads a table: line 0 names the columns, the next _skip lines are skipped, then one row a line.
/// </summary>
public class CSVReader
{
    /// <summary>
    /// Commas outside double quotes, so "a, b" stays one cell.
    /// </summary>
    public const string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    public const string LINE_SPLIT_RE = @"\r\n|\n|\r";
    public static readonly char[] TRIM_CHARS = { '\"' };

    /// <summary>
    /// Each column fills the field of T with the same name; columns without a field are ignored.
    /// An empty cell leaves a number at 0 and gives a string "".
    /// </summary>
    public static List<T> MakeList<T>(string _text, int _skip)
    {
        List<T> list = new List<T>();
        string[] lines = Regex.Split(_text ?? string.Empty, LINE_SPLIT_RE);

        string[] header = Regex.Split(lines[0], SPLIT_RE);
        FieldInfo[] fields = new FieldInfo[header.Length];
        for (int i = 0; i < header.Length; i++)
        {
            fields[i] = typeof(T).GetField(header[i].Trim().Trim(TRIM_CHARS));
        }

        for (int i = 1 + _skip; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] values = Regex.Split(lines[i], SPLIT_RE);
            // Boxed so that SetValue changes this copy of the struct.
            object book = Activator.CreateInstance<T>();
            for (int j = 0; j < fields.Length && j < values.Length; j++)
            {
                string value = values[j].Trim().Trim(TRIM_CHARS);
                if (fields[j] == null || (value.Length == 0 && fields[j].FieldType != typeof(string)))
                {
                    continue;
                }
                fields[j].SetValue(book, Convert.ChangeType(value, fields[j].FieldType, CultureInfo.InvariantCulture));
            }
            list.Add((T)book);
        }

        return list;
    }
}
