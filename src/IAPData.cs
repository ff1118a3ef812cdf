/*
 * Loads in-app purchase rows from iap_data.csv, sorts them by ORDER on the first load, and serves
 * lookups by IAP_ID as well as lists of Google product codes and prices. The sorted list is kept
 * in a static field, so later calls get the same instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPData
{
    public struct Book
    {
        public byte IAP_ID;
        public byte ORDER;
        public string BILLING_CODE_GOOGLE;
        public string BILLING_CODE_APPLE;
        public string PRODUCT_TYPE;
        public float IAP_PRICE;
        public float IAP_PRICE_EN;
        public string IAP_ITEM_TYPE;
        public int IAP_QTY;
        public int BONUS;
        public string TAG_ICON;
    }

    private const string FILE_NAME = "iap_data.csv";
    static private List<Book> mBooks;

    static IAPData()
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
            // Lower ORDER comes first; for example, ORDER 3 sorts before ORDER 5.
            mBooks.Sort((_a, _b) =>
            {
                if (_a.ORDER < _b.ORDER)
                    return -1;
                return 1;
            });
        }
        return mBooks;
    }

    /// <summary>
    /// When no row matches, this returns a default Book: IAP_ID 0, null strings, zero prices and
    /// quantities.
    /// </summary>
    static public Book GetBook(int _id)
    {
        List<Book> books = GetBooks();

        for (int i = 0; i < books.Count; i++)
        {
            if (books[i].IAP_ID == _id)
                return books[i];
        }
        return new Book();
    }

    static public string GetPID(Book _book)
    {
        return _book.BILLING_CODE_GOOGLE;
    }

    static public List<string> GetPIDs()
    {
        List<string> pids = new List<string>();

        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            string pid = books[i].BILLING_CODE_GOOGLE;

            // Empty codes and the literal "0" are skipped, so the result can be shorter than the
            // book list and its positions may not line up with the rows.
            if (!string.IsNullOrEmpty(pid) && pid != "0")
                pids.Add(pid);
        }

        return pids;
    }

    static public List<float> GetPrices()
    {
        List<float> prices = new List<float>();

        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            float price = books[i].IAP_PRICE;

            // Prices of zero or below are skipped, so this list may not line up index by index
            // with GetPIDs or with the rows.
            if (price > 0)
                prices.Add(price);
        }

        return prices;
    }

    static public List<float> GetPricesEN()
    {
        List<float> prices = new List<float>();

        List<Book> books = GetBooks();
        for (int i = 0; i < books.Count; i++)
        {
            // Uses the same filter as GetPrices, applied to IAP_PRICE_EN.
            float price = books[i].IAP_PRICE_EN;

            if (price > 0)
                prices.Add(price);
        }

        return prices;
    }
}
