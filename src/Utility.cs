using System;
using UnityEngine;

public static class Utility
{
    public static bool IsValidAdharNo(string value) => default;
    public static bool IsValidPanNo(string value) => default;
    public static bool IsValidAccountNo(string value) => default;
    public static bool IsValidAccountHolderName(string value) => default;
    public static bool IsValidIFSC(string value) => default;
    public static bool IsValidBannkName(string value) => default;
    public static bool IsValidbankCity(string value) => default;
    public static bool IsValidEmailId(string value) => default;
    public static string DeleteDecimals(string value) => default;
    public static string ConvertAmountText(string value) => default;
    public static Texture2D DuplicateTexture(Texture2D source) => default;
    public static string GetOrderId() => default;
    public static DateTime ParseTime(string date, string time) => default;
    public static int[] GetUserLevel(PlayerProgressData progressData) => default;
}
