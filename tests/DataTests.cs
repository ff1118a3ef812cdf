/*
 * Tests the game's data side: CSVReader turning CSV text into a struct by reflection, the table
 * classes loaded from their CSV resources, the save surviving a simulated restart, and the text
 * table switching language. The restart is simulated with Host.Reset followed by a fresh
 * UserData.Data and UserData.Load. Tests that change the save or the current culture put it back
 * in a finally block, because these values are static and shared with the other test classes.
 */
using System.Collections.Generic;
using System.Globalization;
using SOLVITIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests
{
#pragma warning disable CS0649 // filled by CSVReader through reflection
    /// <summary>
    /// Field names match the header cells B, S, I, L and F, so the NOFIELD column has no field to
    /// fill; the five fields cover byte, string, int, long and float parsing.
    /// </summary>
    private struct Row
    {
        public byte B;
        public string S;
        public int I;
        public long L;
        public float F;
    }
#pragma warning restore CS0649

    [Fact]
    public void CsvReaderHandlesQuotesSkipsAndTypes()
    {
        // CurrentCulture belongs to the running thread, so it is saved here and restored in
        // finally before other tests run on that thread.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A decimal comma must not change how "1.5" reads.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // The text mixes \r\n, \n and a lone \r as line ends and holds blank lines, a quoted
            // cell with a comma, a value above int range (9000000000, hence the long field), an
            // empty cell between commas and a cell under NOFIELD.
            string text = "B,S,I,L,F,NOFIELD\r\nnote,\"a, b\"\r\nskipped\n\n7,\"x, y\",-3,9000000000,1.5,z\r\n\r255,,0,1,0.25,\n";
            // The assertions below expect only the lines starting with 7 and 255 to become rows:
            // the header, the note and skipped lines and every blank line give none.
            List<Row> rows = CSVReader.MakeList<Row>(text, 2);

            Assert.Equal(2, rows.Count);
            Assert.Equal(7, rows[0].B);
            Assert.Equal("x, y", rows[0].S);
            Assert.Equal(-3, rows[0].I);
            Assert.Equal(9000000000L, rows[0].L);
            Assert.Equal(1.5f, rows[0].F);
            Assert.Equal(255, rows[1].B);
            Assert.Equal(string.Empty, rows[1].S);
            Assert.Equal(0.25f, rows[1].F);
            // Empty input gives an empty list, not an exception.
            Assert.Empty(CSVReader.MakeList<Row>(string.Empty, 1));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TablesLoadFromCsv()
    {
        // These numbers are the contents of the CSV resources, so editing a table means editing
        // these expectations; the continue and item-price tests in MenuTests use the same 100 and
        // 50.
        Assert.Equal(100f, BalanceData.GetValue(BalanceData.eType.RETRY_GOLD));
        // The last row is kept too, so every row lines up with eType.
        Assert.Equal(50f, BalanceData.GetValue(BalanceData.eType.ITEM2_PRICE));

        Assert.Equal(28, BallData.GetBallSize(2));
        Assert.Equal(3, BallData.GetBallShapeNum(2));
        // The green channel is compared against 200/255, to 3 decimal places.
        Assert.Equal(200f / 255f, BallData.GetGuideColor(2).g, 3);

        List<PackageData.Book> packages = PackageData.GetBooks();
        Assert.Equal(new byte[] { 1, 2 }, packages.ConvertAll(_book => _book.ORDER));
        Assert.Equal("package_1", packages[0].BILLING_CODE_GOOGLE);
        Assert.Equal("ITEM2", packages[1].IAP_ITEM3_TYPE);

        int count = 0;
        Assert.Equal(7, DailyData.MAX_CNT);
        // The day's gift type is the return value and its amount comes back through the ref
        // argument.
        Assert.Equal(DailyData.eType.GOLD, DailyData.GetToday1(ref count, 6));
        Assert.Equal(100, count);
        Assert.Equal(DailyData.eType.ITEM2, DailyData.GetToday2(ref count, 1));
        Assert.Equal(1, count);

        Assert.Equal("Sound/brick_hit", SoundData.GetPath(SoundData.eType.BRICK_HIT));
        Assert.Equal("Sound/end_result", SoundData.GetPath(SoundData.eType.END_RESULT));

        Assert.Equal(new[] { "coin_1000", "coin_3000", "coin_10000" }, IAPData.GetPIDs());
        // The item type cell is kept as the raw text with its " | " separator; nothing splits it.
        Assert.Equal("NO_ADS | GOLD", IAPData.GetBook(1).IAP_ITEM_TYPE);
        Assert.Equal(0.99f, IAPData.GetBook(1).IAP_PRICE_EN);
        // An empty cell reads as string.Empty, not null.
        Assert.Equal(string.Empty, IAPData.GetBook(3).TAG_ICON);
    }

    [Fact]
    public void SaveDataPersistsAcrossRuns()
    {
        TestGame.Reset();
        try
        {
            UserData.GOLD = 1234;
            UserData.HIGHSCORE = 56;
            UserData.AddBallData(2);

            // A new run: PlayerPrefs read again from their file, then the game's load.
            Host.Reset();
            // A new Data object drops every value held in memory, so the asserts can only pass if
            // Load reads them back from PlayerPrefs.
            UserData.SAVE_DATA = new UserData.Data();
            UserData.Load();

            Assert.Equal(1234, UserData.GOLD);
            Assert.Equal(56, UserData.HIGHSCORE);
            // The list holds two entries after one AddBallData, so a ball is already in it before;
            // the call also makes ball 2 the one in use.
            Assert.Equal(2, UserData.LoadListBallData().Count);
            Assert.Equal(2, UserData.GetUseBallid());
        }
        finally
        {
            TestGame.Reset();
        }
    }

    [Fact]
    public void TextFollowsTheLanguagePopup()
    {
        TestGame.Reset();
        try
        {
            UserData.SAVE_DATA.LanguageType = SystemLanguage.English;
            TextData.Load(SystemLanguage.English);
            GameObject label = new GameObject("Label", typeof(Text), typeof(UITextFont));
            label.GetComponent<UITextFont>().ID = 59;
            // No frame runs between setting ID and this check, so assigning ID fills the Text at
            // once.
            Assert.Equal("Last save", label.GetComponent<Text>().text);
            // A quoted cell keeps its comma.
            Assert.Equal("Slide to aim, release to shoot.", TextData.GetText(49));

            GameObject popup = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Popup/PopupLanguage", typeof(GameObject)));
            popup.GetComponent<PopupLanguage>().ButtonSetLanguage(0);
            // The labels are expected to update within this frame; the Korean string below shows
            // that index 0 of the popup picks Korean.
            Host.Frame();

            Assert.Equal("마지막 저장", label.GetComponent<Text>().text);
            // An ID missing from the table gives an empty string and adds nothing to Host.Errors.
            Assert.Equal(string.Empty, TextData.GetText(999));
            Assert.Empty(Host.Errors);
        }
        finally
        {
            TestGame.Reset();
            // Reloads the table for the reset save's language, so later tests do not read the
            // Korean strings loaded above.
            TextData.Load(UserData.SAVE_DATA.LanguageType);
        }
    }
}
