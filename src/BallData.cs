/*
 * Caches the rows of ball_data.csv and looks up each ball's size, shape, sprite number and guide
 * colour by BALL_ID. Each lookup scans the list in order. When no ID matches, the integer getters
 * fall back to the first row, so the table must hold at least one row.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallData
{
    public struct Book
    {
        public int BALL_ID;
        public int SIZE;
        public int IMAGE_NUM;
        public int SHAPE_NUM;
        public int PRICE;
        public float GUIDE_R;
        public float GUIDE_G;
        public float GUIDE_B;
    }

    private const string FILE_NAME = "ball_data.csv";
    static private List<Book> mBooks;

    static BallData()
    {
        mBooks = new List<Book>();
        GetBooks();
    }

    static public List<Book> GetBooks()
    {
        if (mBooks.Count <= 0)
        {
            string fileTxt = DataManager.FileLoad(FILE_NAME);
            mBooks = CSVReader.MakeList<Book>(fileTxt, 1);
        }
        return mBooks;
    }

    static public int GetBallSize(int _nID)
    {
        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            if (books[i].BALL_ID == _nID)
                return books[i].SIZE;
        }
        return books[0].SIZE;
    }

    static public int GetBallShapeNum(int _nID)
    {
        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            if (books[i].BALL_ID == _nID)
                return books[i].SHAPE_NUM;
        }
        return books[0].SHAPE_NUM;
    }

    static public int GetBallSpriteNum(int _nID)
    {
        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            if (books[i].BALL_ID == _nID)
                return books[i].IMAGE_NUM;
        }
        return books[0].IMAGE_NUM;
    }

    static public Color GetGuideColor(int _nID)
    {
        // Each channel defaults to 255, so an unknown ID gives white; the guide values are read as
        // 0–255 channels and divided by 255 to get Unity's 0–1 Color range.
        float r = 255f;
        float g = 255f;
        float b = 255f;

        List <Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            // Unlike the integer getters, this loop does not stop at a match, so if an ID repeats,
            // the last matching row wins.
            if (books[i].BALL_ID == _nID)
            {
                r = books[i].GUIDE_R;
                g = books[i].GUIDE_G;
                b = books[i].GUIDE_B;
            }
        }
        return new Color(r / 255f, g / 255f, b / 255f);
    }
}
