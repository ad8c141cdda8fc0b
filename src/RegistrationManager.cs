/*
 * Drives sign-up and sign-in. Each button event reads InputFields, found by name on the matching
 * RegistrationScreens sub-screen, builds a JSON body and sends it through WebServices, and every
 * reply returns to OnServerResponseFound. That handler first stops on an error or a false status.
 * It then switches on the request type to move between sub-screens, and on an OTP check or login
 * it passes the result to OnLoginSuccessful. The mobile number kept in the personal details links
 * the steps: for example, FORGOT_PASSWORD stores it and SUBMIT later sends it.
 */
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The REGISTRATION screen: its sub-screens (indexed by RegistrationScreens) and their buttons. The
/// player's mobile number and password are kept in the personal details while signing in; a
/// successful login reply marks the player signed in.
/// </summary>
public class RegistrationManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake is the one kept.
    /// </summary>
    public static RegistrationManager instance;
    public GameObject[] screens;

    /// <summary>
    /// Set by SendLogin and read when a successful reply is saved; the OTP path resets it to
    /// Normal.
    /// </summary>
    private LoginType loginType = LoginType.Normal;

    private void Awake()
    {
        instance = this;
    }

    public void ShowScreen(string screenToShow)
    {
        // Takes the index as text, such as "3"; text that is not a number throws FormatException.
        // Only the matching screen stays active, and an index out of range hides them all.
        int screenIndex = int.Parse(screenToShow);
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(i == screenIndex);
        }
    }

    /// <summary>
    /// Hides the sub-screens; returns true when one was showing.
    /// </summary>
    public bool DestroyAllScreen()
    {
        // Each active screen is hidden and sets the flag; with none active, it stays false.
        bool isScreenDestroyed = false;
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i].activeSelf)
            {
                screens[i].SetActive(false);
                isScreenDestroyed = true;
            }
        }

        return isScreenDestroyed;
    }

    public void HandleUiEvents(RegistrationButtonEvents eventType)
    {
        SoundManager.instance.PlayClickSound();
        // Cases that need the mobile number read it from these details, where an earlier step
        // stored it.
        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        // Each case fills only the keys its own request needs.
        JsonData data = new JsonData();

        switch (eventType)
        {
            case RegistrationButtonEvents.ClOSE_POPUP:
                MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, false);
                break;

            case RegistrationButtonEvents.LOGIN_WITH_FACEBOOK:
                // Asks only for the public profile; the result goes to OnFacebookLogin.
                FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, OnFacebookLogin);
                break;

            case RegistrationButtonEvents.REGISTER:
                // Mobile and password are kept on the details, so a device-id mismatch reply can
                // later pass them to UpdateDeviceID.
                pDetails.mobileNo = GetInputText(RegistrationScreens.REGISTER, "Mobile");
                pDetails.password = GetInputText(RegistrationScreens.REGISTER, "Password");

                data["userName"] = GetInputText(RegistrationScreens.REGISTER, "UserName");
                data["mobile"] = pDetails.mobileNo;
                data["email"] = GetInputText(RegistrationScreens.REGISTER, "Email");
                data["password"] = pDetails.password;
                data["referralCode"] = GetInputText(RegistrationScreens.REGISTER, "ReferralCode");
                data["deviceId"] = GlobalGameManager.instance.GetDeviceId();
                SendRequest(RequestType.Registration, data.ToJson());
                break;

            case RegistrationButtonEvents.VERIFY_OTP:
                // Sends the number stored by REGISTER, SUBMIT_MOBILE, LOGIN or FORGOT_PASSWORD,
                // whichever ran last.
                data["mobile"] = pDetails.mobileNo;
                data["otp"] = GetInputText(RegistrationScreens.ENTER_OTP, "Otp");
                SendRequest(RequestType.OTP_Verification, data.ToJson());
                break;

            case RegistrationButtonEvents.RE_SEND_OTP:
                SendResendOtp(pDetails.mobileNo);
                break;

            case RegistrationButtonEvents.SUBMIT_MOBILE:
                // Stored first, so a later VERIFY_OTP sends the same number.
                pDetails.mobileNo = GetInputText(RegistrationScreens.ENTER_MOBILE, "Mobile");
                SendResendOtp(pDetails.mobileNo);
                break;

            case RegistrationButtonEvents.LOGIN:
                pDetails.mobileNo = GetInputText(RegistrationScreens.LOGIN, "Mobile");
                pDetails.password = GetInputText(RegistrationScreens.LOGIN, "Password");
                // The mobile number is passed as SendLogin's email argument.
                SendLogin(LoginType.Normal, pDetails.mobileNo, pDetails.password);
                break;

            case RegistrationButtonEvents.FORGOT_PASSWORD:
                pDetails.mobileNo = GetInputText(RegistrationScreens.FORGOT_PASSWORD, "Mobile");
                data["mobile"] = pDetails.mobileNo;
                SendRequest(RequestType.ForgotPassword, data.ToJson());
                break;

            case RegistrationButtonEvents.SUBMIT:
                // After forgot password the OTP that the server sent stands for the old password.
                string otp = GetInputText(RegistrationScreens.CHANGE_PASSWORD, "Otp");
                data["mobile"] = pDetails.mobileNo;
                // Sends exactly one of two keys. For example, Otp "1234" sends otp "1234", while
                // an empty Otp field sends oldPassword with the OldPassword field's text instead.
                data[otp.Length > 0 ? "otp" : "oldPassword"] = otp.Length > 0 ? otp : GetInputText(RegistrationScreens.CHANGE_PASSWORD, "OldPassword");
                data["newPassword"] = GetInputText(RegistrationScreens.CHANGE_PASSWORD, "NewPassword");
                SendRequest(RequestType.ChangePassword, data.ToJson());
                break;

            case RegistrationButtonEvents.CHANGE_EMAIL:
                data["email"] = GetInputText(RegistrationScreens.CHANGE_EMAIL, "Email");
                SendRequest(RequestType.ChangeEmail, data.ToJson());
                break;

            default:
                Debug.LogError("Unhandled Registration Event Found = " + eventType);
                break;
        }
    }

    string GetInputText(RegistrationScreens screen, string fieldName)
    {
        // Finds a direct child by name; a missing child throws NullReferenceException when
        // GetComponent is called on null.
        return screens[(int)screen].transform.Find(fieldName).GetComponent<InputField>().text;
    }

    void SendRequest(RequestType requestType, string data)
    {
        // Every request from this screen shares the one response handler, which tells requests
        // apart by requestType.
        WebServices.instance.SendRequest(requestType, data, true, true, OnServerResponseFound);
    }

    void SendResendOtp(string mobile)
    {
        // The body is built from ResendOtpData, so only that type's fields are sent.
        ResendOtpData resendOtpData = new ResendOtpData();
        resendOtpData.mobile = mobile;
        SendRequest(RequestType.ResendOTP, JsonMapper.ToJson(resendOtpData));
    }

    void SendLogin(LoginType type, string email, string password)
    {
        loginType = type;

        LoginData loginData = new LoginData();
        loginData.email = email;
        loginData.password = password;
        // A normal login is tagged "phone"; any other type uses the Facebook constant.
        loginData.LoginType = (type == LoginType.Normal) ? "phone" : GameConstants.FACEBOOK_LOGIN_TYPE;
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
        SendRequest(RequestType.Login, JsonMapper.ToJson(loginData));
    }

    void OnFacebookLogin(ILoginResult result)
    {
        // A cancel and an error both end here with the same cancelled message.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("Facebook login failed " + result.Error);
            MainMenuController.instance.ShowMessage("Facebook login cancelled.");
            return;
        }

        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        pDetails.socialId = result.AccessToken.UserId;
        // The Facebook user id fills both the email and password fields of the login.
        SendLogin(LoginType.Facebook, pDetails.socialId, pDetails.socialId);
    }

    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // An error message takes priority; an empty reply with no error shows the generic text.
        if (errorMessage.Length > 0 || serverResponse.Length <= 0)
        {
            MainMenuController.instance.ShowMessage(errorMessage.Length > 0 ? errorMessage : "Server is not responding please try again later.");
            return;
        }

        JsonData result = JsonMapper.ToObject(serverResponse);
        // The reply must carry message and status keys, which are read before any branch.
        string message = result["message"].ToString();
        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        // Any status other than true takes the failure path, for every request type.
        if (!result["status"].Equals(true))
        {
            // The takeover prompt moves the account to this device; the player then logs in again.
            if (message.Contains("Device Id not matched"))
            {
                // Returns without showing the message; the stored mobile number and password go to
                // the device takeover.
                MainMenuController.instance.UpdateDeviceID(pDetails.mobileNo, pDetails.password);
                return;
            }

            MainMenuController.instance.ShowMessage(message);
            if (message.Contains("User Not Verified"))
            {
                // After the message, an unverified account is sent to OTP entry.
                ShowScreen("" + (int)RegistrationScreens.ENTER_OTP);
            }
            return;
        }

        switch (requestType)
        {
            case RequestType.Registration:
            case RequestType.ResendOTP:
                // A successful registration and a resend both end on OTP entry, with the server's
                // message shown over it.
                ShowScreen("" + (int)RegistrationScreens.ENTER_OTP);
                MainMenuController.instance.ShowMessage(message);
                break;

            case RequestType.OTP_Verification:
                // Reset, so an account verified by OTP is saved as a normal login even after an
                // earlier Facebook attempt.
                loginType = LoginType.Normal;
                OnLoginSuccessful(result["result"]);
                break;

            case RequestType.Login:
                OnLoginSuccessful(result["result"]);
                break;

            case RequestType.ForgotPassword:
                ShowScreen("" + (int)RegistrationScreens.CHANGE_PASSWORD);
                MainMenuController.instance.ShowMessage(message);
                break;

            case RequestType.ChangePassword:
                // Read back from the form, since the request body is not kept.
                pDetails.password = GetInputText(RegistrationScreens.CHANGE_PASSWORD, "NewPassword");
                GlobalGameManager.instance.SetPlayerPersonalDetails(pDetails);
                // Verified players leave registration; others are sent to LOGIN to sign in with
                // the new password.
                if (pDetails.IsOtpVerified)
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, false);
                }
                else
                {
                    ShowScreen("" + (int)RegistrationScreens.LOGIN);
                }
                MainMenuController.instance.ShowMessage(message);
                break;

            case RequestType.ChangeEmail:
                // The account found by its e-mail address is signed in with its mobile number.
                ShowScreen("" + (int)RegistrationScreens.LOGIN);
                // The reply's result.mobile fills in the login screen's Mobile field.
                screens[(int)RegistrationScreens.LOGIN].transform.Find("Mobile").GetComponent<InputField>().text = result["result"]["mobile"].ToString();
                break;
        }
    }

    /// <summary>
    /// Saves the signed in player, closes registration and fetches the player's records.
    /// </summary>
    void OnLoginSuccessful(JsonData userData)
    {
        // IsOtpVerified is set true on every successful login or OTP check.
        PlayerPersonalDetails pDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        pDetails.IsOtpVerified = true;
        // userId is parsed from its JSON text; a non-numeric value throws FormatException.
        GlobalGameManager.USER_ID = int.Parse(userData["userId"].ToString());

        PlayerPrefsData.SaveData(PrefsKey.UserId, GlobalGameManager.USER_ID);
        GlobalGameManager.instance.SetLoginType(loginType);
        GlobalGameManager.instance.SetPlayerPersonalDetails(pDetails);
        // Flushes PlayerPrefs, including the UserId saved above, before the screens change.
        PlayerPrefsData.SaveAll();

        // Registration closes before the main menu opens, and the user records are fetched last.
        MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, false);
        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
        MainMenuController.instance.FetchUserRecords();
    }
}
