/*
 * Table-driven checks of the static Utility helpers: format validators for identity, bank and
 * contact fields, amount text formatting, level computation from stored progress, and date-time
 * parsing. Each row pairs an input with the result the helper must return, so a new case is one
 * more InlineData line.
 */
using System;
using Xunit;

public class UtilityTests
{
    [Theory]
    [InlineData("123456789012", true)]
    [InlineData("12345678901", false)]
    [InlineData("1234567890123", false)]
    [InlineData("1234 5678 901", false)]
    [InlineData("", false)]
    public void AdharNoIsTwelveDigits(string value, bool valid) => Assert.Equal(valid, Utility.IsValidAdharNo(value));

    [Theory]
    [InlineData("ABCDE1234F", true)]
    [InlineData("abcde1234f", true)]
    [InlineData("ABCD12345F", false)]
    [InlineData("ABCDE1234", false)]
    [InlineData("ABCDE12345", false)]
    public void PanNoIsFiveLettersFourDigitsOneLetter(string value, bool valid) => Assert.Equal(valid, Utility.IsValidPanNo(value));

    [Theory]
    [InlineData("SBIN0001234", true)]
    [InlineData("HDFC0ABC12D", true)]
    [InlineData("SBIN1001234", false)]
    [InlineData("SBI00012345", false)]
    [InlineData("SBIN000123", false)]
    public void IfscIsFourLettersZeroSixLettersOrDigits(string value, bool valid) => Assert.Equal(valid, Utility.IsValidIFSC(value));

    [Theory]
    [InlineData("123456789", true)]
    [InlineData("123456789012345678", true)]
    [InlineData("12345678", false)]
    [InlineData("1234567890123456789", false)]
    [InlineData("12345678A9", false)]
    public void AccountNoIsNineToEighteenDigits(string value, bool valid) => Assert.Equal(valid, Utility.IsValidAccountNo(value));

    [Theory]
    [InlineData("Asha Rao", true)]
    [InlineData("Pune", true)]
    [InlineData("", false)]
    [InlineData("   ", false)]
    [InlineData("Asha2", false)]
    [InlineData("Bank-Ltd.", false)]
    public void NamesAreLettersAndSpaces(string value, bool valid)
    {
        Assert.Equal(valid, Utility.IsValidAccountHolderName(value));
        Assert.Equal(valid, Utility.IsValidBannkName(value));
        Assert.Equal(valid, Utility.IsValidbankCity(value));
    }

    [Theory]
    [InlineData("asha.rao@mail.example.com", true)]
    [InlineData("a+b@host.in", true)]
    [InlineData("asha@", false)]
    [InlineData("asha.mail.com", false)]
    [InlineData("asha@host", false)]
    [InlineData("as ha@host.com", false)]
    public void EmailIdNeedsNameAtDomain(string value, bool valid) => Assert.Equal(valid, Utility.IsValidEmailId(value));

    [Theory]
    [InlineData("1250.75", "1250")]
    [InlineData("300", "300")]
    [InlineData("0.5", "0")]
    public void DeleteDecimalsDropsTheFraction(string value, string shown) => Assert.Equal(shown, Utility.DeleteDecimals(value));

    [Theory]
    [InlineData("000", "0")]
    [InlineData("", "0")]
    [InlineData("1500", "1,500")]
    [InlineData("1250000.5", "1,250,000.5")]
    [InlineData("99.999", "100")]
    public void ConvertAmountTextGroupsThousands(string value, string shown) => Assert.Equal(shown, Utility.ConvertAmountText(value));

    [Theory]
    [InlineData("{\"totalMatches\":[3,2,0],\"winMatches\":[3,1,0]}", 1, 9, 10)]
    [InlineData("{\"totalMatches\":[4,2,0],\"winMatches\":[3,1,0]}", 2, 0, 20)]
    [InlineData("{\"totalMatches\":[10,2,3],\"winMatches\":[9,4,2]}", 3, 0, 30)]
    [InlineData("", 1, 0, 10)]
    [InlineData("not json", 1, 0, 10)]
    public void UserLevelStepsAtTheTarget(string progress, int level, int points, int target)
    {
        PlayerProgressData data = PlayerPrefsData.GetPlayerProgressData(progress);
        // Even for empty or unparseable text, the parsed arrays must have one slot per GameType
        // member, and the win array must be as long as the totals.
        Assert.Equal(Enum.GetNames(typeof(GameType)).Length, data.totalMatches.Length);
        Assert.Equal(data.totalMatches.Length, data.winMatches.Length);
        Assert.Equal(new[] { level, points, target }, Utility.GetUserLevel(data));
    }

    [Theory]
    [InlineData("2024-03-15", "18:30", "2024-03-15 18:30:00")]
    [InlineData("2024-03-15T00:00:00.000Z", "06:30 PM", "2024-03-15 18:30:00")]
    [InlineData("2024-12-01", "09:05:30", "2024-12-01 09:05:30")]
    public void ParseTimeJoinsDateAndTime(string date, string time, string expected)
    {
        Assert.Equal(DateTime.Parse(expected, System.Globalization.CultureInfo.InvariantCulture), Utility.ParseTime(date, time));
    }
}
