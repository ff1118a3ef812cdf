/*
 * Loads daily gift rows from daily_data.csv and turns each row's two gift-type strings into eType
 * values, passing the quantities out by ref. MAX_CNT reports the row count but never less than 7.
 * GetToday1 and GetToday2 index the list directly with a zero-based _nDay, while GetBook takes a
 * one-based day.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyData
{
    public struct Book
    {
        public byte DAY;
        public string GIFT1_TYPE;
        public int GIFT1_QTY;
        public string GIFT2_TYPE;
        public int GIFT2_QTY;
    }

    public enum eType : byte
    {
        NONE = 0,
        GOLD,
        ITEM1,
        ITEM2,
        MAX,
    }

    private const string FILE_NAME = "daily_data.csv";
    static private List<Book> mBooks;

    static DailyData()
    {
        mBooks = new List<Book>();
        GetBooks();
    }

    static public int MAX_CNT
    {
        get
        {
            int nCount = GetBooks().Count;
            // For example, 5 rows give 7 and 10 rows give 10.
            return nCount >= 7 ? nCount : 7;
        }
    }

    static private List<Book> GetBooks()
    {
        if (mBooks.Count <= 0)
        {
            string fileTxt = DataManager.FileLoad(FILE_NAME);
            mBooks = CSVReader.MakeList<Book>(fileTxt, 1);
        }
        return mBooks;
    }

    static private Book GetBook(int _day)
    {
        // Day 1 maps to index 0; a day past the last row gives a default Book with null type
        // strings and zero quantities.
        int index = _day - 1;

        List<Book> books = GetBooks();
        if (index < books.Count)
        {
            return books[index];
        }
        return new Book();
    }

    static public eType GetToday1(ref int _cnt, int _nDay)
    {
        // Here _nDay is a zero-based index, unlike in GetBook, and a value outside the list
        // throws.
        Book book = GetBooks()[_nDay];
        _cnt = book.GIFT1_QTY;

        // Type strings must match exactly, including case; any other text returns NONE, with _cnt
        // still set from the row.
        if (book.GIFT1_TYPE == "GOLD")
            return eType.GOLD;

        else if (book.GIFT1_TYPE == "ITEM1")
            return eType.ITEM1;

        else if (book.GIFT1_TYPE == "ITEM2")
            return eType.ITEM2;

        return eType.NONE;
    }

    static public eType GetToday2(ref int _cnt, int _nDay)
    {
        Book book = GetBooks()[_nDay];
        _cnt = book.GIFT2_QTY;

        if (book.GIFT2_TYPE == "GOLD")
            return eType.GOLD;

        else if (book.GIFT2_TYPE == "ITEM1")
            return eType.ITEM1;

        else if (book.GIFT2_TYPE == "ITEM2")
            return eType.ITEM2;

        return eType.NONE;
    }

    static public string GetIcon(eType _type)
    {
        return "gold";
    }

    static public string GetName(eType _type)
    {
        return "gold";
    }
}
