/*
 * Plain serializable data types. UIObjects pairs an InputField with a Dropdown. The JsonClass
 * region holds flat public-field records for device-ID updates, KYC details, session-table updates
 * and a user's cards. The [System.Serializable] attribute lets Unity serialize their public
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIObjects
{
    public InputField inputField;
    public Dropdown dropDown;

}

#region JsonClass

[System.Serializable]
public class UpdateDeviceIdData
{
    public string email;
    public string password;
    public string LoginType;
    public string playerId;
    public string deviceId;
    public string deviceName;
    public string deviceOs;
    public string deviceRam;
    public string deviceModel;
    public string deviceProcessor;
}

[System.Serializable]
public class UpdateKYCData
{
    public string userId;
    public string mobile;
    public string aadharUserName;
    public string panUserName;
    public string aadharNo;
    public string panNo;
    public string aadharFrontImg;
    public string aadharBackImg;
    public string panImg;
    public string accno;
    public string accHolderName;
    public string ifsc;
    public string bankName;
    public string bankCity;

}



public class Updates
{
    public string type;

}

[System.Serializable]
public class UpdateSessionTableData
{

    public string[] lastGameTableId;
    public string userId;
}

[System.Serializable]
public class UsersCards
{
    /// <summary>
    /// userId is an int here, while UpdateKYCData and UpdateSessionTableData hold it as a string.
    /// </summary>
    public int userId;
    public System.Collections.Generic.List<CardData> cardData;
}

#endregion
