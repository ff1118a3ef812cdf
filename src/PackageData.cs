/*
 * Loads the in-app purchase package table from package_data.csv once, keeps it sorted by ORDER in
 * a static list, and serves single packages, Google billing codes and prices from that list. The
 * static constructor triggers the first load. Every accessor goes through GetBooks, so callers get
 * loaded data whenever the file yields rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PackageData
{
    private const string FILE_NAME = "package_data.csv";

    /// <summary>
    /// One CSV row per package, filled by CSVReader.MakeList. Each package can grant up to three
    /// item type and quantity pairs.
    /// </summary>
    public struct Book
    {
        public byte IAP_ID;
        public byte ORDER;
        public string BILLING_CODE_GOOGLE;
        public string BILLING_CODE_APPLE;
        public string PRODUCT_TYPE;
        public float IAP_PRICE;
        public float IAP_PRICE_EN;
        public string IAP_ITEM1_TYPE;
        public int IAP_ITEM1_QTY;
        public string IAP_ITEM2_TYPE;
        public int IAP_ITEM2_QTY;
        public string IAP_ITEM3_TYPE;
        public int IAP_ITEM3_QTY;
    }

    private static List<Book> mBooks = new List<Book>();

    static PackageData()
    {
        GetBooks();
    }

    public static List<Book> GetBooks()
    {
        // The empty check is the only cache test, so a file that yields no rows is read again on
        // every call.
        if (mBooks.Count <= 0)
        {
            string data = DataManager.FileLoad(FILE_NAME);

            // Make List
            mBooks = CSVReader.MakeList<PackageData.Book>(data, 1);

            // Sorting
            mBooks.Sort((Book _a, Book _b) =>
            {
                if (_a.ORDER < _b.ORDER)
                {
                    return -1;
                }
                return 1;
            });
        }

        return mBooks;
    }

    public static Book GetBook(int _id)
    {
        List<Book> list = GetBooks();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].IAP_ID == _id)
            {
                return list[i];
            }
        }

        // If no package matches, the result is a default Book: IAP_ID 0, ORDER 0, null strings and
        // zero prices and quantities.
        return new Book();
    }

    public static string GetPID(Book _book)
    {
        // Only the Google code is returned, and BILLING_CODE_APPLE is not read anywhere here.
        return _book.BILLING_CODE_GOOGLE;
    }

    public static List<string> GetPIDs()
    {
        List<string> pidList = new List<string>();

        List<Book> list = GetBooks();
        for (int i = 0; i < list.Count; ++i)
        {
            string pid = list[i].BILLING_CODE_GOOGLE;
            // Rows with a null, empty or "0" code are skipped, so this list can be shorter than
            // the package table.
            if (string.IsNullOrEmpty(pid) || pid == "0")
            {
                continue;
            }

            pidList.Add(pid);
        }

        return pidList;
    }

    public static List<float> GetPrices()
    {
        List<float> priceList = new List<float>();

        List<Book> list = GetBooks();
        for (int i = 0; i < list.Count; ++i)
        {
            float price = list[i].IAP_PRICE;
            // Prices of zero or below are dropped, so an entry's position here need not match its
            // package's position in GetBooks.
            if (price <= 0.0f)
            {
                continue;
            }

            priceList.Add(price);
        }

        return priceList;
    }

    public static List<float> GetPricesEN()
    {
        List<float> priceList = new List<float>();

        List<Book> list = GetBooks();
        for (int i = 0; i < list.Count; ++i)
        {
            float price = list[i].IAP_PRICE_EN;
            if (price <= 0.0f)
            {
                continue;
            }

            priceList.Add(price);
        }

        return priceList;
    }
}
