/// <summary>
/// Serializable account details; RegistrationManager keeps the mobile number, password and social
/// id here while signing in, and sets IsOtpVerified on login.
/// </summary>
[System.Serializable]
public class PlayerPersonalDetails
{
    public string userName;
    public string emailId;
    public string mobileNo;
    public string password;
    public string countryName;
    public string socialId;
    public string referralCode;
    public string userProfileImageUrl;
    public string mainWallet;
    public string winWallet;
    public string[] gamePoints;
    public bool IsOtpVerified;
}
