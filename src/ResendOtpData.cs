/// <summary>
/// Single-field record carrying a mobile number as a string.
/// </summary>
public class ResendOtpData
{
    public string mobile;
}
