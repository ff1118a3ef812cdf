/*
 * Loads numeric tuning values from balance_data.csv into a static map keyed by eType and answers
 * lookups, returning 0 for any key that is not in the map. The static constructor does the first
 * load, and GetBooks reads the file again only while the map is empty. Rows are matched to enum
 * members by position, so the CSV rows must follow the enum order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalanceData
{
    public struct Book
    {
        public string BALANCE_ID;
        public float BALANCE_VALUE;
    }

    public enum eType : byte
    {
        NONE = 0,
        T_BRICK_MIN,
        T_BRICK_MAX,
        T_MIN_F,
        T_MAX_F,
        SKL_TIMER_MIN,
        SKL_TIMER_MAX,
        DB_TIMER_MIN,
        DB_TIMER_MAX,
        DB_BRICK_MIN,
        DB_BRICK_MAX,
        DB_TURN_F,
        RETRY_TIME,
        RETRY_GOLD,
        REWARD1_SCORE,
        REWARD2_SCORE,
        REWARD1_GOLD,
        REWARD2_GOLD,
        REWARD1_ITEM1,
        REWARD2_ITEM2,
        ITEM1_PRICE,
        ITEM2_PRICE,
        MAX,
    }

    private const string FILE_NAME = "balance_data.csv";

    static private Dictionary<eType, float> mBooks;

    static BalanceData()
    {
        mBooks = new Dictionary<eType, float>();
        GetBooks();
    }

    static private Dictionary<eType, float> GetBooks()
    {
        if (mBooks.Count <= 0)
        {
            string fileTxt = DataManager.FileLoad(FILE_NAME);
            List<Book> books = CSVReader.MakeList<Book>(fileTxt, 1);

            for (int i = 0; i < books.Count; i++)
            {
                Book book = books[i];
                // Row i maps to enum value i+1, so row 0 maps to T_BRICK_MIN and NONE is skipped;
                // a row is kept only if its BALANCE_ID text equals that member's name, and a row
                // that is out of order or misspelled is dropped without notice.
                eType eID = (eType)(i + 1);

                if (book.BALANCE_ID.Equals(eID.ToString()))
                {
                    mBooks.Add(eID, book.BALANCE_VALUE);
                }
            }
        }

        return mBooks;
    }

    static public float GetValue(eType _type)
    {
        Dictionary<eType, float> books = GetBooks();
        if (books.ContainsKey(_type))
        {
            return books[_type];
        }
        return 0f;
    }
}
