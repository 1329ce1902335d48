/*
 * Checks formatting, hashing, language lookup, first-timestamp storage and one server entity
 * parser by calling each helper directly and comparing its result with fixed expected values. Some
 * tests touch process-wide state: the current culture, the language table and the saved timestamp.
 * The culture and language tests restore their state in finally blocks, so later tests see the
 * defaults.
 */
using System;
using System.Globalization;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void Money_FullBelowAMillion_ElseAbbreviated()
    {
        // The culture is switched to invariant so the group separators are fixed, whatever machine
        // runs the test. The finally block puts the caller's culture back.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Assert.Equal("999,999", TextUtils.FormatMoneyWithAbbreviateNumber(999999f));
            // FormatMoneySpace groups digits in threes with spaces instead of commas, even under
            // the invariant culture.
            Assert.Equal("1 234 567", TextUtils.FormatMoneySpace(1234567L));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    /// <summary>
    /// Each value is floored to the largest unit it reaches. For example, 1999 is 1.999K and shows
    /// 1K, and -1500 is -1.5K, which floors towards negative infinity to -2K. De-abbreviating
    /// multiplies back by the unit, so the dropped remainder is lost: 1999 comes back as 1000.
    /// </summary>
    [Theory]
    [InlineData(2500000f, "2M", "2000000")]
    [InlineData(1999f, "1K", "1000")]
    [InlineData(999f, "999", "999")]
    [InlineData(-1500f, "-2K", "-2000")]
    [InlineData(3000000000f, "3B", "3000000000")]
    public void Abbreviation_FloorsToLargestUnit_AndReverses(float number, string abbreviated, string reversed)
    {
        Assert.Equal(abbreviated, TextUtils.AbbreviateNumber(number));
        Assert.Equal(reversed, TextUtils.DeAbbreviateNumber(abbreviated));
    }

    /// <summary>
    /// FormatName keeps maxLength characters including the three dots ("Ale..." is six characters),
    /// while FormatNameInGame keeps maxLength - 2 letters before the dots ("Alex..."). A name short
    /// enough is returned unchanged, and a null name or a negative length gives an empty string.
    /// </summary>
    [Theory]
    [InlineData("Alexander", 6, "Ale...", "Alex...")]
    [InlineData("Bob", 6, "Bob", "Bob")]
    [InlineData(null, 6, "", "")]
    [InlineData("Bob", -1, "", "")]
    public void Names_CutWithEllipsis(string name, int maxLength, string shortName, string inGameName)
    {
        Assert.Equal(shortName, TextUtils.FormatName(name, maxLength));
        Assert.Equal(inGameName, TextUtils.FormatNameInGame(name, maxLength));
    }

    [Fact]
    public void MD5Hash_LowercaseHexOfAsciiBytes()
    {
        // The expected values are the lowercase hex digests of "abc" and of empty input.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncodeUtils.MD5Hash("abc"));
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", EncodeUtils.MD5Hash(""));
        // A non-ASCII character hashes the same as a question mark, which shows the text is
        // encoded as ASCII before hashing.
        Assert.Equal(EncodeUtils.MD5Hash("?"), EncodeUtils.MD5Hash("é"));
    }

    [Fact]
    public void FirstTimeStamp_SavedOnceAsEpochMilliseconds()
    {
        // The first call records the current Unix time in milliseconds, within a minute of the
        // clock here, and saves it under TVP.Timestamp.
        string first = CommonUtils.GetFirstTimeStamp();
        Assert.InRange(long.Parse(first) - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -60000, 60000);
        Assert.Equal(first, PlayerPrefs.GetString("TVP.Timestamp"));
        // Overwriting the saved value shows that later calls return the stored string rather than
        // reading the clock again.
        PlayerPrefs.SetString("TVP.Timestamp", "42");
        Assert.Equal("42", CommonUtils.GetFirstTimeStamp());
    }

    /// <summary>
    /// The language table is consulted only once IsInitialized is set; otherwise both getters
    /// return the given default. Without a default, GetText returns the key itself. Error texts are
    /// looked up under error_ followed by the code, here error_-1.
    /// </summary>
    [Theory]
    [InlineData(false, false, "Default", "Err default")]
    [InlineData(true, false, "Default", "Err default")]
    [InlineData(true, true, "Tiep tuc", "Khong du tien")]
    public void Language_EntryOnlyWhenInitialized_ElseDefault(bool initialized, bool entry, string text, string errText)
    {
        try
        {
            TextLanguageManager.IsInitialized = initialized;
            if (entry)
            {
                TextLanguageManager.MapText["continue"] = "Tiep tuc";
                TextLanguageManager.MapText["error_-1"] = "Khong du tien";
            }
            Assert.Equal(text, LanguageHelper.GetText("continue", "Default"));
            Assert.Equal(errText, LanguageHelper.GetErrText(-1, "Err default"));
            Assert.Equal(entry && initialized ? "Tiep tuc" : "continue", LanguageHelper.GetText("continue"));
        }
        finally
        {
            // Both are static, so they are reset for the tests that follow.
            TextLanguageManager.IsInitialized = false;
            TextLanguageManager.MapText.Clear();
        }
    }

    [Fact]
    public void EndInfo_MissingFieldIsAnError()
    {
        // Every field the entity reads is present except money, and that gap alone makes it report
        // an error.
        SFSObject info = new SFSObject();
        info.PutInt("playerId", 3);
        info.PutInt("total", 8);
        info.PutSFSArray("playerCards", new SFSArray());
        info.PutLong("bankMoney", 9000);
        info.PutInt("isPlayerWin", 1);
        info.PutInt("multipleWinTimes", 2);
        info.PutBool("isDealer", false);
        info.PutUtfString("playerCardsRank", "Pok");
        Assert.True(new PokdengPlayerEndInfoEntity(info).isError);
        info.PutLong("money", 1200);
        Assert.False(new PokdengPlayerEndInfoEntity(info).isError);
    }
}
