/*
 * Runs an in-app coin purchase from start to finish. OnClickOnPurchase checks the typed amount,
 * stores it in amountToAdd and snapshots the current coin balance in previousAmount, then opens
 * the payment page. When DestroyWebView is called with a non-zero amount, it logs in again to get
 * a fresh balance. The Login response writes the new coin value into the player details, and
 * CheckIfAmountAdded sends an AddBonus request only if that balance rose above the snapshot. Every
 * request raises the loading screen, and OnServerResponseFound removes it when the response
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using LitJson;

public class PaymentManager : MonoBehaviour
{
    /// <summary>
    /// Parsed as a whole number when the player buys, and its raw text is also placed in the
    /// payment URL.
    /// </summary>
    public InputField amountField;

    /// <summary>
    /// Stays zero until a purchase passes validation, and zero makes DestroyWebView go straight
    /// back to the main menu without logging in again.
    /// </summary>
    public float amountToAdd;

    /// <summary>
    /// Coin balance taken just before the payment page opens, so a later balance can be compared
    /// against it.
    /// </summary>
    public float previousAmount;

    /// <summary>
    /// Called from the Login branch of OnServerResponseFound with the refreshed coin balance.
    /// </summary>
    public void CheckIfAmountAdded(float newAmount)
    {
        // The rise must be strict. For example, a snapshot of 100 and a new balance of 100 sends
        // nothing.
        if (previousAmount < newAmount)
        {
            AddBonus addBonus = new AddBonus
            {
                userId = GlobalGameManager.USER_ID + "",
                amount = amountToAdd + ""
            };

            string D = LitJson.JsonMapper.ToJson(addBonus);

            // The loading screen goes up before the request, and the AddBonus branch of
            // OnServerResponseFound takes it down.
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING,true, true, "",false,true,null,null,null,"","");

            WebServices.instance.SendRequest(RequestType.AddBonus, D, true, true, this.OnServerResponseFound);
        }
    }

    /// <summary>
    /// Ends the payment session by refreshing the player's data in one of two ways, then closes the
    /// web view.
    /// </summary>
    public void DestroyWebView()
    {
        if (amountToAdd == 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "", false, true, null, null, null, "", "");
            MainMenuController.instance.FetchUserRecords(false, false);
        }
        else
        {
            // The same login credentials are rebuilt from the stored details so the server returns
            // the current wallet balance.
            PlayerPersonalDetails playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            LoginData loginData = new LoginData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();
            // Normal logins send the mobile number and password, and any other login type sends
            // the social id in both fields.
            loginData.email = (loginType == LoginType.Normal) ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
            loginData.password = ((loginType == LoginType.Normal) ? playerPersonalDetails.password : playerPersonalDetails.socialId);
            loginData.LoginType = ((loginType == LoginType.Normal) ? "phone" : "Facebook");
            loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
            string D = JsonMapper.ToJson(loginData);

            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");

            WebServices.instance.SendRequest(RequestType.Login, D, true, true, this.OnServerResponseFound);
        }

        // Runs on both branches, after any request has been queued.
        NativeFunctionalityIntegration.SharedInstance.CloseWebView();
    }

    #region Purchase Functions

    public void OnClickOnCancelPurchase()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.PAYMENT, false, true, "", false, true, null, null, null, "", "");
    }

    /// <summary>
    /// Checks the entered amount before anything is sent or opened.
    /// </summary>
    public void OnClickOnPurchase()
    {
        int amount;

        // TryParse into an int rejects decimal text, so "10.5" gets the same message as an empty
        // field.
        if (string.IsNullOrEmpty(amountField.text) || !int.TryParse(amountField.text, out amount))
        {
            MainMenuController.instance.ShowMessage("Please enter valid amount", null, "OK");

            return;
        }

        // For example, "9" shows the minimum-amount message, while "25" stores 25 and opens the
        // payment page.
        if (amount >= 10)
        {
            amountToAdd = amount;
            // The coin balance is stored as a string, so it is parsed here to be compared later.
            previousAmount = float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[(int)GamePoints.Coin]);
            ShowWebView();
        }
        else
        {
            MainMenuController.instance.ShowMessage("The amount should be at least 10", null, "OK");
        }
    }

    #endregion
    
#region Server Request Response

    void Update()
    {
    }

    /// <summary>
    /// Shared callback for the Login and AddBonus requests. An error message takes priority over
    /// the response body.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);

        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                    errorMessage = "Server response not found.";

                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            }

            // The loading screen is removed even when no message is shown.
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            return;
        }
        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            MainMenuController.instance.ShowMessage("Server response not found.", null, "OK");
            return;
        }
        // The Login response is used to refresh the coin balance after payment.
        if (requestCode == RequestType.Login)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);

            Debug.Log(serverResponse);

            JsonData jsonData = JsonMapper.ToObject(serverResponse);
            PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            if (jsonData["status"].Equals(true))
            {
                // A missing or empty mainWallet stores "000", which parses to 0 in
                // CheckIfAmountAdded.
                if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    playerDetails.gamePoints[(int)GamePoints.Coin] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                else
                    playerDetails.gamePoints[(int)GamePoints.Coin] = "000";

                GlobalGameManager.instance.SetPlayerPersonalDetails(playerDetails);

                // A bonus can only be sent when the login succeeds.
                CheckIfAmountAdded(float.Parse(playerDetails.gamePoints[(int)GamePoints.Coin]));
            }
            else
            {
                errorMessage = "";

                // The error text comes from "response" if that word appears anywhere in the body,
                // otherwise from "message".
                if (serverResponse.Contains("response"))
                    errorMessage = jsonData["response"].ToString();
                else
                    errorMessage = jsonData["message"].ToString();

                // An unverified user returns without any message.
                if (errorMessage.Contains("User Not Verified"))
                {
                    string emailId = jsonData["result"][0]["emailId"].ToString();
                    

                    return;
                }

                // A blocked user gets a two-button dialog, and "Contact Us" opens the portal URL.
                if (errorMessage.Contains("User is blocked by admin"))
                {
                    MainMenuController.instance.ShowMessage(errorMessage + " get in touch with us to unblock your record", delegate
                    {
                        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                    }, delegate
                    {
                        
                    }, "Contact Us", "Cancel");

                    return;
                }

                // Other messages are shown only when isShowErrorMessage is set, and "Device Id not
                // matched" returns with nothing shown.
                if (!errorMessage.Contains("Device Id not matched"))
                {
                    if (isShowErrorMessage && errorMessage.Length > 0)
                        MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
                    return;
                }
            }
            return;
        }
        // Whatever the AddBonus response contains, the player goes back to the main menu and their
        // records are fetched again.
        if (requestCode == RequestType.AddBonus)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);


            Debug.Log(serverResponse);

            JsonData jsonData = JsonMapper.ToObject(serverResponse);

            errorMessage = jsonData["message"].ToString();

            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "", false, true, null, null, null, "", "");
            MainMenuController.instance.FetchUserRecords(false, false);

            return;
        }
        Debug.LogError("Unhandled Server response " + requestCode);
    }

#endregion

    // Builds an order id from the prefix, the user id and random characters
    public static string GetOrderId(string    prefixName, int charLimit = -1)
    {
        string orderId = "";

        orderId = prefixName + GlobalGameManager.USER_ID;

        // The number of random characters needed to reach charLimit. For example, "ORD" with user
        // 42 gives "ORD42", so 9 - 5 = 4.
        int remainingCharCount = charLimit - orderId.Length;

        // If the prefix plus id is too long, it is cut to six characters. For example,
        // "ORD123456789" has length 12, and Substring(5, 6) gives "345678".
        if (remainingCharCount < -1)
        {
            orderId = orderId.Substring(orderId.Length - 7, 6);

            remainingCharCount = charLimit - orderId.Length;
        }

        // Two of the padding characters are digits and the rest are letters, so "ORD42" becomes
        // "ORD42", then two digits, then two letters.
        int numCount = remainingCharCount - 2;

        if (numCount > 0)
        {
            for (int i = 0; i < 2; i++)
                orderId += UnityEngine.Random.Range(0, 10) + "";

            for (int i = 0; i < numCount; i++)
                orderId += GetCharacterAtIndex(UnityEngine.Random.Range(0, 26));
        }
        else
        {
            // When only one or two characters remain, all of them are letters. When none remain,
            // nothing is added.
            for (int i = 0; i < remainingCharCount; i++)
                orderId += GetCharacterAtIndex(UnityEngine.Random.Range(0, 26));
        }

        return orderId;
    }
    /// <summary>
    /// Turns a random index from 0 to 25 into a lowercase letter, and any index not matched by a
    /// case falls through to 'z'.
    /// </summary>
    static char GetCharacterAtIndex(int index)
    {
        switch (index)
        {
            case 0:
                return 'a';
            case 1:
                return 'b';
            case 2:
                return 'c';
            case 3:
                return 'd';
            case 4:
                return 'e';
            case 5:
                return 'f';
            case 6:
                return 'g';
            case 7:
                return 'h';
            case 8:
                return 'i';
            case 9:
                return 'j';
            case 10:
                return 'k';
            case 11:
                return 'l';
            case 12:
                return 'm';
            case 13:
                return 'n';
            case 14:
                return 'o';
            case 15:
                return 'p';
            case 16:
                return 'q';
            case 17:
                return 'r';
            case 18:
                return 's';
            case 19:
                return 't';
            case 20:
                return 'u';
            case 21:
                return 'v';
            case 22:
                return 'x';
            case 23:
                return 'y';
            default:
                return 'z';
        }
    }

    /// <summary>
    /// Opens the payment page through Application.OpenURL. The path carries a 9-character order id,
    /// the user id and the amount text exactly as typed.
    /// </summary>
    public void ShowWebView()
    {
        Application.OpenURL("http://203.0.113.10/PhpApis/index.php/Register/payupi/" + GetOrderId("ORD", 9) + "/" + GlobalGameManager.USER_ID + "/0/" + amountField.text);
    }
}
