using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Utility
{
    #region VALIDATION
    const string LETTERS = "^ *[A-Z][A-Z ]*$";

    public static bool IsValidAdharNo(string value) => IsMatch(value, "^[0-9]{12}$");
    public static bool IsValidPanNo(string value) => IsMatch(value, "^[A-Z]{5}[0-9]{4}[A-Z]$");
    public static bool IsValidAccountNo(string value) => IsMatch(value, "^[0-9]{9,18}$");
    public static bool IsValidAccountHolderName(string value) => IsMatch(value, LETTERS);
    public static bool IsValidIFSC(string value) => IsMatch(value, "^[A-Z]{4}0[A-Z0-9]{6}$");
    public static bool IsValidBannkName(string value) => IsMatch(value, LETTERS);
    public static bool IsValidbankCity(string value) => IsMatch(value, LETTERS);
    public static bool IsValidEmailId(string value) => IsMatch(value, @"^[A-Z0-9._%+-]+@[A-Z0-9-]+(\.[A-Z0-9-]+)*\.[A-Z]{2,}$");

    static bool IsMatch(string value, string pattern)
    {
        return value != null && Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
    #endregion

    /// <summary>
    /// "1250.75" gives "1250"; text without a point is kept.
    /// </summary>
    public static string DeleteDecimals(string value)
    {
        int point = value.IndexOf('.');
        return point < 0 ? value : value.Substring(0, point);
    }

    /// <summary>
    /// Groups thousands and keeps at most two decimals: "1250000.5" gives "1,250,000.5", "000" gives "0";
    /// empty or unreadable text shows "0".
    /// </summary>
    public static string ConvertAmountText(string value)
    {
        decimal amount;
        if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
        {
            return "0";
        }
        return amount.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A readable copy of the texture (PNG bytes loaded into a new one).
    /// </summary>
    public static Texture2D DuplicateTexture(Texture2D source)
    {
        Texture2D copy = new Texture2D(source.width, source.height);
        copy.LoadImage(source.EncodeToPNG());
        return copy;
    }

    public static string GetOrderId()
    {
        return "ORDS" + DateTime.Now.ToString("yyyyMMddHHmmss") + UnityEngine.Random.Range(1000, 10000);
    }

    /// <summary>
    /// The server's tournamentDate ("yyyy-MM-dd", a time part after 'T' is ignored) and
    /// tournamentTime ("HH:mm", "HH:mm:ss" or "hh:mm tt") as one local DateTime.
    /// </summary>
    public static DateTime ParseTime(string date, string time)
    {
        return DateTime.ParseExact(date.Split('T')[0] + " " + time, new[] { "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd hh:mm tt" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
    }

    /// <summary>
    /// Experience is every match played plus every match won, over all game types. Level 1 needs
    /// 10 points, each next level 10 more (10, 20, 30 ...). Returns {level, points into it, its target}.
    /// </summary>
    public static int[] GetUserLevel(PlayerProgressData progressData)
    {
        int points = progressData.totalMatches.Sum() + progressData.winMatches.Sum();
        int level = 1;
        int target = 10;
        while (points >= target)
        {
            points -= target;
            level++;
            target += 10;
        }
        return new int[] { level, points, target };
    }
}
