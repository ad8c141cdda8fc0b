/*
 * Runs the player profile screen. It shows one sub-screen at a time, sends profile, KYC, bank,
 * withdrawal, feedback and history requests through WebServices, and fills the UI from the
 * replies. Nearly every request names OnServerResponseFound as its callback, which switches on the
 * RequestType and often chains the next call: Start calls UpdateData, which sends Login; a
 * successful Login reply fills wallets and text fields and then asks for KYC details; a successful
 * KYC reply fills the KYC and bank forms. Picking an image takes two steps: a click stores a key
 * in imageName, and the later file-load callback routes the texture by that key. The profile
 * update is the one request posted as a form through WWW and polled by the WaitForFormData
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using System.Text.RegularExpressions;

public class PlayerProfileManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the enabled component. OnEnable sets it and OnDisable clears it, so it is
    /// null while the screen is inactive.
    /// </summary>
    public static PlayerProfileManager instance;

    /// <summary>
    /// Panels switched by index, with ActivateOnlyOneScreen keeping one active. The code reads
    /// positions 2 (KYC summary), 3 (bank form), 5 (transactions), 6 (game history) and 9
    /// (referrals) directly, so the array order set in the scene matters.
    /// </summary>
    public GameObject[] subScreens;

    public UnityEngine.UI.Image profileImage;

    [Header("Account Details.....")]
    public Text userNameText;
    public Text Account_id_txt;
    public Text Mobile_no_Text;

    /// <summary>
    /// Indexed by GamePoints values. The Login reply writes entry i from
    /// playerPersonalDetails.gamePoints[i] for every i below this array's length, so that array
    /// must be at least as long.
    /// </summary>
    public Text[] gamePointsText;
    public Text coinsText;
    public Text coinTextInRedeemScreen;
    /// <summary>
    /// Holds the winnings balance from the Login reply. OnClickRedeemAmount parses this text as the
    /// upper limit of a withdrawal.
    /// </summary>
    public Text winningCoinText;
    public Text withdrawableText;
    public Text totalReward;
    public Text totalCoinSpentText;
    public Text refferalCodeText;

    public Text headerText;

    public GameObject loadingScreen;
    public GameObject playerDetailsPanel;

    public InputField userNameInputField;
    public InputField emailIdInputField;
    public InputField mobileNoInputField;
    public InputField adhaarCardInputField;
    public InputField panCardInputField;
    public InputField feedBackField;
    public InputField redeemInputField;
    public InputField referalEmailAddressInputField;

    public Image progressBarImage;
    public Dropdown countrySelectionDropDown;

    /// <summary>
    /// Details object fetched from GlobalGameManager in Start and again in UpdateData. A successful
    /// Login reply or profile update writes into it and hands it back through
    /// SetPlayerPersonalDetails.
    /// </summary>
    private PlayerPersonalDetails playerPersonalDetails;
    /// <summary>
    /// Index into subScreens of the panel on show. It is -1 only during Start, before the first
    /// arrow step moves it up. It also picks the success wording after a KYC or bank submit, where
    /// 2 means the KYC page.
    /// </summary>
    public int currentScreenIndex;

    /// <summary>
    /// Filled only by a successful GetKycDetails reply. OnClickRedeemAmount requires its
    /// isKycVerified and isBankVerified strings to be exactly "Verified".
    /// </summary>
    public KYCStatus kycStatus;
    [Header("Screen Objects...")]
    public GameObject referalPointObj;
    public Transform referalPointContainer;
    public GameObject gameHistoryObj;
    public Transform gameHistoryContainer;
    public GameObject transactionDataObj;
    public Transform transactionDataContainer;
    /// <summary>
    /// Panel asking for the payout mobile number, shown and hidden by EnterPaytmNumber.
    /// </summary>
    public GameObject enterPaytmNumber;

    [Header("Temporary...")]
    public List<int> dummyDataIndices;

    /// <summary>
    /// KYC preview objects. OnClickUpdateKYC treats an inactive object as "image not chosen", and
    /// OnImageLoadedFromGallary(string) activates each one when its file is picked.
    /// </summary>
    public GameObject adhaarFrontImageObject;
    public GameObject adhaarBackImageObject;
    public GameObject PanImageObject;

    /// <summary>
    /// Key set by OnClickOnProfile or OnClickOnKycImage. OnImageLoadedFromGallary(string) reads it
    /// to decide which slot gets the next loaded image: "front", "back", "face" or "profileImage".
    /// </summary>
    public string imageName="";

    /// <summary>
    /// Amount chosen on the redeem screen. It is held while the mobile-number panel is open and
    /// then sent by OnSubmitPaytmMobile.
    /// </summary>
    float paytmRedeemAmount=0f;

    public bool isEditingAdhaar = true;

    /// <summary>
    /// Hides every sub-screen, then shows the one at currentScreenIndex; both callers range-check
    /// the index first. Three panels fetch their data each time they open (9 referral history, 6
    /// game history, 5 transactions), so reopening one re-sends its request.
    /// </summary>
    private void ActivateOnlyOneScreen()
    {
        for (int i = 0; i < subScreens.Length; i++)
        {
            subScreens[i].SetActive(false);
        }

        subScreens[currentScreenIndex].SetActive(true);

        if(currentScreenIndex == 9)
        {
            LoadReferalHistory();
        }
        else if(currentScreenIndex == 6)
        {
            LoadGameHistory();
        }

        else if (currentScreenIndex == 5)
        {
            GetTransactionData();
        }
    }

    /// <summary>
    /// Empties the address box on the referral share panel so the next share starts blank.
    /// </summary>
    public void ClearEmailField()
    {
        referalEmailAddressInputField.text = "";
    }

    //destroy all children of the given container
    void EmptyContainer(Transform parent)
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and each child is reached by its index. The old rows remain visible until the frame
        // ends.
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Only stores the flag in isEditingAdhaar; no other state changes.
    /// </summary>
    public void IsEditingAdhaar(bool value)
    {
        isEditingAdhaar = value;
    }

    //load and validate player KYC status
    void GetKYCStatus()
    {
        // The body is built by hand as {"userId":"<id>"}, with the numeric id quoted, so id 42
        // gives {"userId":"42"}. Called after a successful Login reply and from the message shown
        // after a KYC or bank submit.
        string json = "{\"userId\":" + "\""+GlobalGameManager.USER_ID+"\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        WebServices.instance.SendRequest(RequestType.GetKycDetails, json, true, true, OnServerResponseFound);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");
    }

    //get colour corresponding to kyc status by comparing string
    private Color GetKycStatusColor(string status)
    {
        // Maps the exact status strings of the KYC reply to colours. Matching is case-sensitive,
        // so "Verified" gives green, "Rejected" red, "Pending" yellow, and "verified", an empty
        // string or null give white.
        if(status == "Pending")
        {

            return Color.yellow;

        }
        else if(status == "Verified")
        {

            return Color.green;

        }
        else if(status == "Rejected")
        {

            return Color.red;

        }
        else
        {

            return Color.white;

        }
    }

    //Get Player Bank transaction data
    void GetTransactionData()
    {
        // Old rows are cleared before the request, so each visit shows only the newest reply. The
        // GetTransaction branch of OnServerResponseFound builds the new rows through
        // SpawnTransactionData and closes the loading screen.
        var data = new GetTransactionData
        {
            userId = "" + GlobalGameManager.USER_ID
        };

        string json = JsonMapper.ToJson(data);

        EmptyContainer(transactionDataContainer);

        WebServices.instance.SendRequest(RequestType.GetTransaction, json, true, true, OnServerResponseFound);
    }

    //apply already loaded KYC images to their UI objects
    void KycImageLoadAtStart()
    {
        // Restores textures held in GlobalGameManager's static fields onto the KYC image slots. It
        // skips any slot with no texture yet and does not change whether a slot is active.
        if(GlobalGameManager.AdhaarFront != null)
        {
            adhaarFrontImageObject.GetComponent<RawImage>().texture = GlobalGameManager.AdhaarFront;
        }
        if (GlobalGameManager.AdhaarBack != null)
        {
            adhaarBackImageObject.GetComponent<RawImage>().texture = GlobalGameManager.AdhaarBack;
        }
        if(GlobalGameManager.Pan != null)
        {
            PanImageObject.GetComponent<RawImage>().texture = GlobalGameManager.Pan;
        }
    }

    //Load player Game history
    void LoadGameHistory()
    {
        // Opens the loading screen and removes old rows. The GetGameHistory branch closes loading
        // and adds one row per result.
        string json = "{\"userId\":" + "\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        EmptyContainer(gameHistoryContainer);
        WebServices.instance.SendRequest(RequestType.GetGameHistory, json, true, true, OnServerResponseFound);
    }

    //Load player referral history
    void LoadReferalHistory()
    {
        // Works like LoadGameHistory. The GetReferalHistory branch closes loading and adds one row
        // per referred player.
        string json = "{\"userId\":" + "\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        EmptyContainer(referalPointContainer);
        WebServices.instance.SendRequest(RequestType.GetReferalHistory, json, true, true, OnServerResponseFound);
    }

    //On clicked bank detail update button
    public void OnBankDetailsSubmit()
    {
        // Collects the bank form from subScreens[3] by the child names "Number", "Name", "IFSC",
        // "BankName" and "City", so renaming those children in the scene breaks the lookups. The
        // user id and mobile number come from GlobalGameManager's details.
        UpdateKYCData data = new UpdateKYCData();

        data.userId = "" + GlobalGameManager.USER_ID;
        data.mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo;

        Transform bank = subScreens[3].transform;

        data.accno = bank.Find("Number").GetComponent<InputField>().text;

        data.accHolderName = bank.Find("Name").GetComponent<InputField>().text;

        data.ifsc = bank.Find("IFSC").GetComponent<InputField>().text;

        data.bankName = bank.Find("BankName").GetComponent<InputField>().text;

        data.bankCity = bank.Find("City").GetComponent<InputField>().text;

        // The five checks run in form order and stop at the first failure with its own message.
        // Nothing is sent unless all of them pass.
        if (!Utility.IsValidAccountNo(data.accno))
        {
            MainMenuController.instance.ShowMessage("Please enter valid account number.");
            return;
        }
        if(!Utility.IsValidAccountHolderName(data.accHolderName))
        {
            MainMenuController.instance.ShowMessage("Please enter valid account holder name.");
            return;
        }
        if (!Utility.IsValidIFSC(data.ifsc))
        {
            MainMenuController.instance.ShowMessage("Please enter valid IFSC code.");
            return;
        }
        if (!Utility.IsValidBannkName(data.bankName))
        {
            MainMenuController.instance.ShowMessage("Please enter valid bank name.");
            return;
        }
        if (!Utility.IsValidbankCity(data.bankCity))
        {
            MainMenuController.instance.ShowMessage("Please enter valid bank city.");
            return;
        }

        string json=JsonMapper.ToJson(data);

        // The reply reaches the SetKycDetails branch, which picks its wording from
        // currentScreenIndex. Submitted from the bank panel, the index is 3, not 2, so the player
        // sees the bank wording.
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");

        Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);
        WebServices.instance.SendRequest(RequestType.SetKycDetails, json, true, true, OnServerResponseFound);
    }

    //on clicked to open payment screen to deposit balance
    public void OnClickOnAddMoney()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.PAYMENT, true, true, "");
    }

    //just activate screens and deactivate other if called from up or down arrow buttons
    public void OnClickOnArrowButtons(int screenid)
    {
        // Any child under layer 7 of the menu controller counts as an open loading screen and
        // blocks switching.
        if(MainMenuController.instance.screenLayer[(int)UIScreenLayers.LAYER_7].childCount > 0)
        {
            Debug.LogError("loading screen is active cannot change screen");
            return;
        }

        // Unlike the bool overload, this takes the index as given, with no wrapping and no dummy
        // skip. An out-of-range value is only logged, and the header below is still set.
        currentScreenIndex = screenid;

        if (currentScreenIndex < 0 || currentScreenIndex > subScreens.Length - 1)
        {
            Debug.LogError("Index out of range exception found currentScreenIndex is not valid = " + currentScreenIndex);
        }
        else
        {
            ActivateOnlyOneScreen();
        }

        // Index 1 gets the "Profile Details" header; every other index gets "Account Details".
        switch (currentScreenIndex)
        {
            case 1:
                headerText.text = "Profile Details";
                break;
            default:
                headerText.text = "Account Details";
                break;
        }
    }

    //Just activate only one screen from total number of subscreens
    public void OnClickOnArrowButtons(bool isClickOnLeftArrow)
    {
        if (MainMenuController.instance.screenLayer[(int)UIScreenLayers.LAYER_7].childCount > 0)
        {
            Debug.LogError("loading screen is active cannot change screen");
            return;
        }

        // Steps one place and wraps at both ends. With ten screens, left from 0 gives 9 and right
        // from 9 gives 0.
        if (isClickOnLeftArrow)
        {
            currentScreenIndex--;

            if (currentScreenIndex < 0)
            {
                currentScreenIndex = subScreens.Length - 1;
            }
        }
        else
        {
            currentScreenIndex ++;

            if(currentScreenIndex > subScreens.Length -1)
            {
                currentScreenIndex = 0;
            }
        }

        // Wrapping handles only one step past either end. This check still catches an index left
        // far out of range by the int overload: with ten screens, 15 stepped left becomes 14 and
        // is only logged.
        if (currentScreenIndex < 0 || currentScreenIndex > subScreens.Length - 1)
        {
            Debug.LogError("Index out of range exception found currentScreenIndex is not valid = " + currentScreenIndex);
        }
        else
        {
            ActivateOnlyOneScreen();
        }

        // The dummy panel has already been activated when this check runs. The method then calls
        // itself in the same direction, so with dummy indexes [4], going right from 3 activates 4
        // and then 5, and the inner call sets the header.
        if(dummyDataIndices.Contains(currentScreenIndex))
        {
            Debug.Log("Dummy Data found    "+currentScreenIndex);
            OnClickOnArrowButtons(isClickOnLeftArrow);
            return;
        }

        switch (currentScreenIndex)
        {
            case 1:
                headerText.text = "Profile Details";
                break;
            default:
                headerText.text = "Account Details";
                break;
        }
    }
    
    //On clicked to jump to change password screen
    public void OnClickOnChangePassword()
    {
        SoundManager.instance.PlayClickSound();
        // Opens the registration screen on its change-password sub-screen, passing that enum value
        // as a number in string form.
        MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, true, ((int)RegistrationScreens.CHANGE_PASSWORD).ToString());
    }

    //On clicked on logout button and waiting for confirmation of it
    public void OnClickOnLogOut()
    {
        SoundManager.instance.PlayClickSound();

        // The "Yes" button runs OnLogoutConfirmed; "No" gets a null callback.
        MainMenuController.instance.ShowMessage("Are you sure you want to logout?", OnLogoutConfirmed, null, "Yes", "No");
    }

    //on clicked on player profile image and waiting for external loaded image to assign in UI
    public void OnClickOnProfile()
    {
        // Only stores the key. The picked picture arrives later through
        // OnImageLoadedFromGallary(string), which puts it in both profile photo slots.
        imageName = "profileImage";
    }

    //on clicked on a KYC image of the KYC page: "front" or "back" of the Adhaar card, "face" for the Pan card
    public void OnClickOnKycImage(string name)
    {
        // The name must match a case in OnImageLoadedFromGallary(string); any other value ends in
        // that method's default log and the image is not kept.
        imageName = name;
    }

    //on clicked button to share referal code by email
    public void OnClickOnShareReferralCode()
    {
        // Checks run in this order: network, a non-negative user id (a negative id returns with no
        // message), a non-empty field, Utility's email check, then a case-insensitive regex. The
        // first failure stops the share.
        if (!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine");
            return;
        }
        if (GlobalGameManager.USER_ID<0)
        {
            return;
        }

        string emailId = referalEmailAddressInputField.text;
        if(emailId.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please fill Email field");
            Debug.LogError("empty email");
            return;
        }
        if (!Utility.IsValidEmailId(referalEmailAddressInputField.text))
        {
            MainMenuController.instance.ShowMessage("Please enter valid email id");
            Debug.LogError("invalid Email");
            return;
        }
        bool isemail = Regex.IsMatch(referalEmailAddressInputField.text, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
        if (!isemail)
        {
            Debug.LogError("regex validated = " + isemail);
            MainMenuController.instance.ShowMessage("email address is not valid.");
            return;
        }
        string referalCode = playerPersonalDetails.referralCode;
        // The body holds the referral code and the portal link. Uri.EscapeDataString
        // percent-encodes the spaces and newline so the mailto URI stays valid, and OpenURL hands
        // it to the device's mail handler with the address filled in.
        string msg = "referal code:"+referalCode+"\nDownload the Thunder Rummy from  "+GlobalGameManager.instance.GetPortalURL();
        Application.OpenURL("mailto:" + emailId + "?body=" + Uri.EscapeDataString(msg));
    }

    //on clicked on update proile button to update player details in his database
    public void OnClickOnUpdateProfile()
    {
        if (!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine");
            return;
        }

        Debug.LogError("Yet to manage update profile");

        if (GlobalGameManager.USER_ID < 0)
        {
            return;
        }

        // All three fields must be non-empty and the mobile number exactly 10 characters long.
        // Whether those characters are digits is not checked here.
        if(userNameInputField.text.Length <= 0 || emailIdInputField.text.Length <= 0 || mobileNoInputField.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please fill all the field");
            return;
        }

        if (!Utility.IsValidEmailId(emailIdInputField.text))
        {
            MainMenuController.instance.ShowMessage("Please enter valid email id");
            return;
        }
        if(mobileNoInputField.text.Length != 10)
        {
            MainMenuController.instance.ShowMessage("Mobile number not valid.");
            return;
        }

        // Posted as a form through WWW rather than WebServices, so the reply skips
        // OnServerResponseFound and is read in WaitForFormData. The country sent is the dropdown's
        // caption text, not its index.
        WWWForm form = new WWWForm();

        form.AddField("userId", GlobalGameManager.USER_ID + "");
        form.AddField("user_name", userNameInputField.text);
        form.AddField("email", emailIdInputField.text);
        form.AddField("mobile", mobileNoInputField.text);
        form.AddField("country_name", countrySelectionDropDown.captionText.text);

        // When a profile texture is loaded, a copy made by Utility.DuplicateTexture is encoded as
        // PNG and attached under "profileImage".
        if (GlobalGameManager.playerProfileImage != null)
        {

            byte[] bytes = Utility.DuplicateTexture(GlobalGameManager.playerProfileImage).EncodeToPNG();

            if (bytes == null)
            {
                Debug.LogError("image is null ");
            }

            form.AddBinaryData("profileImage", bytes);
        }

        Debug.LogError("form data " + form.data);

        WWW www = new WWW(GameConstants.GAME_URLS[(int)RequestType.UpdateUserProfile], form);

        // WaitForFormData closes this loading screen on both its failure and success paths.
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        StartCoroutine(WaitForFormData(www, RequestType.UpdateUserProfile));
    }

    //on clicked on visit site button to redirect you to our main website
    public void OnClickOnVisitSite()
    {
        // Opens the portal address supplied by GlobalGameManager through the system URL handler.
        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
    }

    //on clicked redeem amount button to withdraw
    public void OnClickRedeemAmount()
    {
        if (!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine");
            return;
        }

        // Both the KYC state and the bank state from the last GetKycDetails reply must read
        // exactly "Verified". Until that reply arrives, kycStatus holds whatever the inspector
        // gave it.
        if (kycStatus.isKycVerified != "Verified" || kycStatus.isBankVerified != "Verified")
        {
            MainMenuController.instance.ShowMessage("Please verify your KYC and Bank Details first.");
            return;
        }

        if (GlobalGameManager.USER_ID < 0)
        {
            return;
        }
        if (redeemInputField.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please enter redeem amount ");
            return;
        }

        // float.Parse throws a FormatException on non-numeric text, so the field must hold a
        // number. The amount must be at least 100 and no more than the parsed winnings text: 250
        // against "300" passes, while 99.5 is refused.
        float redeemAmount = float.Parse(redeemInputField.text);
        Debug.LogError("redeemAmountInt = " + redeemAmount);

        if (redeemAmount < 100)
        {
            MainMenuController.instance.ShowMessage("Please enter redeem amount more than 100Rs");
            return;
        }
        if (redeemAmount > float.Parse(winningCoinText.text))
        {
            MainMenuController.instance.ShowMessage("You do not have enough redeemable balance.");
            return;
        }
        // The dialog's two buttons pick the payout path. The first opens the mobile-number panel
        // and stores the amount for OnSubmitPaytmMobile. The second sends a bank withdrawal at
        // once, using the mobile number saved in the profile.
        MainMenuController.instance.ShowMessage("Please choose your withdraw method.",
        //Paytm button On click callback
        delegate{
            EnterPaytmNumber(true,redeemAmount);
        },
        //Bank Button onclick callback
        delegate{
            // The amount is sent as a string and the order id comes from Utility.GetOrderId. The
            // reply goes to the WithdrawAmount branch, and OnProgressBarUpdated drives the bar
            // meanwhile.
            string json = JsonMapper.ToJson(new WithdrawData { userId = "" + GlobalGameManager.USER_ID,
                userMobileNo = playerPersonalDetails.mobileNo,
                orderId = Utility.GetOrderId(),
                paymentType = "bank",
                withdrawAmount = "" + redeemAmount });

            redeemInputField.text = "";

            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");

            WebServices.instance.SendRequest(RequestType.WithdrawAmount, json, true, true, OnServerResponseFound, OnProgressBarUpdated);
        }, "Paytm",
        "Bank Transfer");
    }

    //on clicked submit to submit feedback form
    public void OnClickSubmitFeddBack()
    {
        if (!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine");
            return;
        }
        if (GlobalGameManager.USER_ID < 0)
        {
            return;
        }
        if (feedBackField.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please fill  the field");
            return;
        }

        // Newtonsoft serialises the anonymous object as {"userId":"...","message":"..."}. The
        // field is cleared only in the SendSupportMessage branch, so a failed send keeps the typed
        // text.
        string json = JsonConvert.SerializeObject(new { userId = "" + GlobalGameManager.USER_ID, message = feedBackField.text });
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        WebServices.instance.SendRequest(RequestType.SendSupportMessage, json, true, true, OnServerResponseFound);
    }

    //on clicked update button to update KYC
    public void OnClickUpdateKYC(string kyc)
    {
        if(!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine");
            return;
        }
        if (GlobalGameManager.USER_ID < 0)
        {
            return;
        }

        // Both documents share the user id and the profile mobile number. The kyc argument picks
        // which document fields are added, and any value other than "adhaar" or "pan" returns
        // without sending.
        UpdateKYCData data = new UpdateKYCData { userId = "" + GlobalGameManager.USER_ID, mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo };

        if (kyc == "adhaar")
        {
            if (adhaarCardInputField.text.Length <= 0)
            {
                MainMenuController.instance.ShowMessage("Please fill Adhaar Number");
                return;
            }
            // The number must be exactly 12 characters; digits are not checked here. Each image
            // needs both a texture in GlobalGameManager and an active preview object, and picking
            // a file sets both.
            if (adhaarCardInputField.text.Length != 12)
            {
                MainMenuController.instance.ShowMessage("Adhaar number is not valid.");
                return;
            }
            if (GlobalGameManager.AdhaarFront == null || adhaarFrontImageObject.activeSelf == false)
            {
                MainMenuController.instance.ShowMessage("Please select Adhaar card front image");
                return;
            }
            if (adhaarBackImageObject.activeSelf == false || GlobalGameManager.AdhaarBack == null)
            {
                MainMenuController.instance.ShowMessage("Please select Adhaar card back image");
                return;
            }

            data.aadharNo = adhaarCardInputField.text;
            // Each image is re-encoded as PNG and embedded as Base64 text inside the JSON body, so
            // large photos make a large request.
            data.aadharFrontImg = Convert.ToBase64String(GlobalGameManager.AdhaarFront.EncodeToPNG());
            data.aadharBackImg = Convert.ToBase64String(GlobalGameManager.AdhaarBack.EncodeToPNG());
        }
        else if (kyc == "pan")
        {


            if (panCardInputField.text.Length <= 0)
            {
                MainMenuController.instance.ShowMessage("Please fill the Pan Number");
                return;
            }
            if (panCardInputField.text.Length != 10)
            {
                MainMenuController.instance.ShowMessage("pan number is not valid.");
                return;
            }
            // Besides the length check, the PAN must be five letters, four digits and one letter,
            // in either case, as in "ABCDE1234F".
            Match re = new Regex(@"^[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}$").Match(panCardInputField.text);
            if (re.Success == false)
            {
                MainMenuController.instance.ShowMessage("pan  number is not valid.");
                return;
            }

            Debug.LogError("success");

            if (GlobalGameManager.Pan == null || PanImageObject.activeSelf == false)
            {
                MainMenuController.instance.ShowMessage("Please select Pan card image");
                return;
            }

            data.panNo = panCardInputField.text;
            data.panImg = Convert.ToBase64String(GlobalGameManager.Pan.EncodeToPNG());
        }
        else
        {
            return;
        }

        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");
        // One request carries whichever document was filled. The SetKycDetails reply uses the KYC
        // wording while currentScreenIndex is 2.
        WebServices.instance.SendRequest(RequestType.SetKycDetails, JsonMapper.ToJson(data), true, true, OnServerResponseFound);
    }

    //on script disable
    private void OnDisable()
    {
        instance = null;
    }

    //on script enable
    private void OnEnable()
    {
        instance = this;
    }

    //on image loaded from file browser and assigning it to profile photo Image UI
    void OnImageLoadedFromGallary(Sprite image)
    {
        // Sets only the header photo from the sprite's texture and stores it globally. Unlike the
        // string overload, it does not touch playerDetailsPanel.
        Texture2D texture = image.texture;

        profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = texture;

        GlobalGameManager.playerProfileImage = texture;
    }

    //on image loaded from file browser
    public void OnImageLoadedFromGallary(string imagePath)
    {
        Debug.LogError("0");
        // The 2x2 size is only a start value, because LoadImage replaces the size and pixels with
        // those of the decoded file. ReadAllBytes throws if the path cannot be read.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(System.IO.File.ReadAllBytes(imagePath));
        // The sprite spans the whole texture with a centred pivot. Only its texture, the same
        // Texture2D, is used below.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
        Debug.LogError("1");
        // Routes by imageName. Each KYC case also activates its preview object, which
        // OnClickUpdateKYC needs before it will send. The profile case updates both the header
        // photo and the playerDetailsPanel photo.
        switch (imageName)
        {
            case "front":
                Debug.LogError("2");
                adhaarFrontImageObject.GetComponent<RawImage>().texture = sprite.texture;
                GlobalGameManager.AdhaarFront = sprite.texture;
                adhaarFrontImageObject.SetActive(true);
                Debug.LogError("3");
                break;

            case "back":
                Debug.LogError("2");
                adhaarBackImageObject.GetComponent<RawImage>().texture = sprite.texture;
                GlobalGameManager.AdhaarBack = sprite.texture;
                adhaarBackImageObject.SetActive(true);
                Debug.LogError("3");
                break;

            case "face":
                Debug.LogError("4");
                PanImageObject.GetComponent<RawImage>().texture = sprite.texture;
                GlobalGameManager.Pan = sprite.texture;
                PanImageObject.SetActive(true);
                Debug.LogError("5");
                break;

            case "profileImage":
                Debug.LogError("6");
                profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = sprite.texture;
                playerDetailsPanel.transform.Find("PlayerProfile/Mask/Photo").GetComponent<RawImage>().texture = sprite.texture;
                GlobalGameManager.playerProfileImage = sprite.texture;
                Debug.LogError("7");
                break;

            default:
                Debug.LogError("Un hnadled image name   --->  " + imageName);
                break;
        }
    }

    //on player clicked Yes to confirm to log out
    public void OnLogoutConfirmed()
    {
        // Logs out through GlobalGameManager first, then opens the main menu and refreshes its
        // texts.
        GlobalGameManager.instance.LogOut();

        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "");
        MainMenuController.instance.UpdateAllText();

    }

    //on player profile downloaded from portal
    public void OnProfileDownloaded()
    {
        Debug.Log("Applying Profile photo");
        // Copies the global profile texture into both photo slots and hides the "Loading" child.
        // Start calls this only when that texture already exists.
        profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
        playerDetailsPanel.transform.Find("PlayerProfile/Mask/Photo").GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
        profileImage.transform.Find("Loading").gameObject.SetActive(false);
    }

    //Callback to progress bar continuously update to display loading it
    public void OnProgressBarUpdated(float progress, RequestType requestType)
    {
        // Moves the fill in short DOTween steps instead of setting the real value. At 0.8 or more
        // it tweens to progress + 0.1 over 0.1 seconds, so 0.85 goes to 0.95. Below 0.8 it adds
        // 0.1 to the current fill only while that fill is at most 0.8, so 0.75 goes to 0.85 and
        // 0.85 stays.
        if (progressBarImage != null)
        {
            if (progress >= 0.8f)
            {
                progressBarImage.DOFillAmount(progress + 0.1f, 0.1f);
            }
            else
            {
                float fillAmount = progressBarImage.fillAmount;
                if (fillAmount <= 0.8f)
                {
                    progressBarImage.DOFillAmount(fillAmount + 0.1f, 0.1f);
                }
            }
        }
    }

    //callback to feel transaction data in player history screen in player profile screen
    void SpawnTransactionData(List<List<transaction>> data)
    {
        // Flattens the per-category lists, sorts them newest first by created, and spawns one row
        // per transaction, numbered from 1.
        Debug.Log("transaction lenth  =  " + data.Count);
        

        List<transaction> transactions = new List<transaction>();

        foreach (List<transaction> sublist in data)
        {
            if(sublist.Count > 0)
            {
                transactions.AddRange(sublist);
            }
        }

        transactions = transactions.OrderByDescending(x => x.created).ToList();

        Debug.Log("all data count  = "+transactions.Count);

        for (int srNo = 0; srNo < transactions.Count; srNo++)
        {
            transaction tdata = transactions[srNo];

            // The derived winWallet is betvalue + coins, so 20 and 5 give 25. It is stored on the
            // record only.
            tdata.winWallet = tdata.betvalue + tdata.coins;

            GameObject obj = Instantiate(transactionDataObj, transactionDataContainer);

            string type = "";
            string status= "";
            string amount = "";
            string orderId = "";

            // The kind is decided in this order: a non-null Iswin marks a game result, then a
            // non-null fromUserId marks a bonus, then type "Deposit". Anything else is shown as a
            // withdrawal.
            if (tdata.Iswin != null)
            {
                Debug.Log("Win datat = "+Newtonsoft.Json.JsonConvert.SerializeObject(tdata));

                if(tdata.Iswin == 1)
                {
                    type = tdata.gameType;
                    amount = tdata.winnigAmount;
                    status = "Win";
                    // The order id is built on the client from tableId, "01", the row index and a
                    // random number from 10 to 98, since the upper bound of Random.Range is
                    // exclusive. It differs on every load: table 57, row 3 and random 42 give
                    // "5701342".
                    orderId = tdata.tableId.ToString() + "01" + srNo + "" + UnityEngine.Random.Range(10, 99).ToString();
                }
                else
                {
                    type = tdata.gameType;
                    amount = tdata.winnigAmount;
                    status = "Loss";
                    orderId = tdata.tableId.ToString() + "01" + srNo + "" + UnityEngine.Random.Range(10, 99).ToString();
                }
            }
            else if(tdata.fromUserId != null)
            {
                // Spin-wheel rows write to other child names ("Amount", "Header_", "Date") and
                // load a "win" sprite from Resources. A zero spin amount destroys the row. Their
                // type, amount, status and order id strings stay empty.
                if(tdata.referalAmountBy == "SpinWheel")
                {
                    if(tdata.referalAmount != 0)
                    {
                        obj.transform.Find("Amount").GetComponent<Text>().text ="+"+tdata.referalAmount.ToString();
                        obj.transform.Find("Amount").GetComponent<Text>().color = Color.green;

                        obj.transform.Find("Header_").GetComponent<Text>().text = "Received from ";
                        obj.transform.Find("Header_small").GetComponent<Text>().text = "Spin Wheel";
                        obj.transform.Find("status").GetComponentInChildren<Image>(true).sprite= Resources.Load<Sprite>("win");
                        // DateTime.MinValue, the default when no date was set, shows as a blank
                        // date.
                        if (tdata.created != DateTime.MinValue)
                        {
                            obj.transform.Find("Date").GetComponent<Text>().text = tdata.created.ToString("MM/dd/yyyy HH:mm");
                        }
                        else
                        {
                            obj.transform.Find("Date").GetComponent<Text>().text = "";
                        }
                    }
                    else
                    {
                        Destroy(obj);
                    }
                    
                }
                else if(tdata.referalAmountBy == "Signup")
                {
                    amount = tdata.referalAmount.ToString();
                    type = "Welcome bonus";
                    status = "Success";
                    // The order id is "Order", the row index, "A0", then the profile mobile number
                    // without its first four characters: row 2 and "0123456789" give
                    // "Order2A0456789". Remove throws if the number is shorter than four
                    // characters.
                    orderId = "Order" + srNo + "A0" + GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo.Remove(0, 4);
                }
                else
                {
                    amount = tdata.referalAmount.ToString();
                    type = "Referal bonus";
                    status = "Success";
                    orderId = "Order" + srNo + "A0" + GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo.Remove(0, 4);
                }
            }
            else if(tdata.type =="Deposit")
            {
                // Pending and failed deposits still get a row, but its type, amount, status and
                // order id stay empty.
                if(tdata.status != "Pending" && tdata.status!="Failed")
                {
                    amount = tdata.amount.ToString();
                    type = "Deposit";
                    status = tdata.status;
                    orderId = tdata.orderId;
                }
            }
            else
            {
                // Everything not matched above is shown as a withdrawal, with its server status
                // and order id.
                amount = tdata.amount.ToString();
                type = "Withdrawal";
                status = tdata.status;
                orderId = tdata.orderId;
            }

            Debug.LogError("Adding Data = " + (srNo + 1) + "  type= " + type+ "  amount = "+ amount+ "   orderid= "+ orderId+ "   stutus = "+ status);

            // These shared fields are written for every row, with the serial number srNo + 1.
            obj.transform.Find("srno").GetComponent<Text>().text = "" + (srNo + 1);
            obj.transform.Find("type").GetComponent<Text>().text = type;
            obj.transform.Find("amount").GetComponent<Text>().text = amount;
            obj.transform.Find("orderId").GetComponent<Text>().text = orderId;
            obj.transform.Find("status").GetComponent<Text>().text = status;

            DateTime date = tdata.created;
            Debug.Log(date);
            obj.transform.Find("time").GetComponent<Text>().text = date.Day+":"+ date.Month+":"+date.Year;

            // This second assignment replaces the day:month:year text, so the row shows the
            // DateTime's full default string.
            obj.transform.Find("time").GetComponent<Text>().text = "" + date;

        }
    }

    //common call back for all request type
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // A flagged error and an empty reply are handled alike: close loading, show a message,
        // then switch to the main menu screen. The per-request cases below are skipped.
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");
            MainMenuController.instance.ShowMessage(errorMessage);

            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "");
            return;
        }
        else
        {
            if (serverResponse.Length <= 0)
            {
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");
                MainMenuController.instance.ShowMessage("Server is not responding please try again later.");

                MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "");
                return;
            }           

            // Each case parses the reply for its own request and closes loading itself, with
            // DestroyOldScreens or ToggleScreen.
            switch (requestType)
            {

                case RequestType.SetKycDetails:

                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);

                    JsonData kycSaveResponse = JsonMapper.ToObject(serverResponse);

                    string message = kycSaveResponse["message"].ToString();

                    // The server's success text is replaced with a player-facing sentence (the KYC
                    // page's or the bank form's); other messages are shown unchanged.
                    if (message.Contains("kyc added succesfully"))
                    {
                        message = currentScreenIndex == 2 ? "KYC details submitted successfully" : "Bank details submitted successfully";
                    }

                    // The callback given to the message box reloads KYC status through
                    // GetKYCStatus, so the KYC and bank forms pick up the new state.
                    MainMenuController.instance.ShowMessage(message,()=> { GetKYCStatus(); });

                    break;

                case RequestType.SendSupportMessage:

                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
                    MainMenuController.instance.ShowMessage(JsonMapper.ToObject(serverResponse)["message"].ToString());
                    feedBackField.text = "";

                    break;

                case RequestType.GetKycDetails:

                    JsonData kyc = JsonMapper.ToObject(serverResponse);

                    MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");

                    // Success is read from the text of "success" containing "1", so both the
                    // number 1 and the string "1" count.
                    if (kyc["success"].ToString().Contains("1"))
                    {

                        // The four document fields are read straight into kycStatus. The bank and
                        // overall-status fields fall back to "" when their value is null.
                        kycStatus = new KYCStatus
                        {
                            adharNumber = kyc["data"]["adharCard_no"].ToString(),
                            adharStatus = kyc["data"]["is_aadharVerified"].ToString(),
                            panNumber = kyc["data"]["panCard_no"].ToString(),
                            panStatus = kyc["data"]["is_panVerified"].ToString()
                        };

                        var bankAcNumber = kyc["data"]["accno"];
                        var bankAcName = kyc["data"]["acc_holderName"];
                        var bankIfsc = kyc["data"]["ifsc"];
                        var bankName = kyc["data"]["bank_name"];
                        var bankCity = kyc["data"]["bank_city"];
                        var isBankVerified = kyc["data"]["is_bankVerified"];
                        var kycVerificationState = kyc["data"]["kyc_status"];

                        kycStatus.bankAcNumber = bankAcNumber != null ? bankAcNumber.ToString() : "";
                        kycStatus.bankAcName = bankAcName != null ? bankAcName.ToString() : "";
                        kycStatus.bankIfsc = bankIfsc != null ? bankIfsc.ToString() : "";
                        kycStatus.bankName = bankName != null ? bankName.ToString() : "";
                        kycStatus.bankCity = bankCity != null ? bankCity.ToString() : "";
                        kycStatus.isBankVerified = isBankVerified != null ? isBankVerified.ToString() : "";
                        kycStatus.isKycVerified = kycVerificationState != null ? kycVerificationState.ToString() : "";

                        UpdateKYCUI();
                    }

                    break;

                case RequestType.GetReferalHistory:

                    JsonData referralHistory = JsonMapper.ToObject(serverResponse);

                    MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");

                    // Each referral row shows its serial number, the referred user, the signup
                    // amount, and the date as day:month:year without zero padding.
                    if (referralHistory["success"].ToString().Contains("1"))
                    {
                        for (int i = 0; i < referralHistory["result"].Count; i++)
                        {
                            GameObject obj = Instantiate(this.referalPointObj, this.referalPointContainer);
                            obj.transform.Find("sr").GetComponent<Text>().text = "" + (i + 1);
                            obj.transform.Find("username").GetComponent<Text>().text = referralHistory["result"][i]["referralUser"].ToString();

                            obj.transform.Find("rewardPoint").GetComponent<Text>().text = referralHistory["result"][i]["singupAmt"].ToString();

                            string dateandtime = referralHistory["result"][i]["date"].ToString();
                            // DateTime.Parse uses the device culture, so a reply date in a format
                            // that culture cannot read throws.
                            DateTime date = DateTime.Parse(dateandtime);
                            Debug.Log(date);
                            obj.transform.Find("date").GetComponent<Text>().text = date.Day + ":" + date.Month + ":" + date.Year;
                        }
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage(referralHistory["message"].ToString());
                    }

                    break;


                case RequestType.GetGameHistory:

                    JsonData gameHistory = JsonMapper.ToObject(serverResponse);

                    MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");

                    if (gameHistory["success"].ToString().Contains("1"))
                    {
                        for (int i = 0; i < gameHistory["result"].Count; i++)
                        {
                            GameObject obj = Instantiate(gameHistoryObj, gameHistoryContainer);
                            obj.transform.Find("sr").GetComponent<Text>().text = "" + (i + 1);
                            obj.transform.Find("tableid").GetComponent<Text>().text = gameHistory["result"][i]["tableId"].ToString();
                            obj.transform.Find("gametype").GetComponent<Text>().text = gameHistory["result"][i]["gameType"].ToString();
                            obj.transform.Find("betvalue").GetComponent<Text>().text = gameHistory["result"][i]["betValue"].ToString();
                            // The win/loss cell shows the isWin text, a line break and the amount
                            // in brackets. The sign is "+" only when isWin is exactly "Win": "Win"
                            // with 50 gives "Win\n(+50)" and "Loss" gives "Loss\n(-50)".
                            obj.transform.Find("winloss").GetComponent<Text>().text = gameHistory["result"][i]["isWin"].ToString()+"\n"+"("+ (gameHistory["result"][i]["isWin"].ToString() == "Win"? "+":"-") + gameHistory["result"][i]["winOrLossAmount"].ToString()+ ")";

                            string dateandtime = gameHistory["result"][i]["dateAndTime"].ToString();
                            DateTime date = DateTime.Parse(dateandtime);
                            Debug.Log(date);
                            obj.transform.Find("date").GetComponent<Text>().text = date.Day + ":" + date.Month + ":" + date.Year;
                        }

                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage(gameHistory["message"].ToString());
                    }

                    break;

                case RequestType.WithdrawAmount:

                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);

                    JsonData withdrawResponse = JsonMapper.ToObject(serverResponse);

                    string msg = withdrawResponse["msg"].ToString();

                    // "status" must be the JSON boolean true; otherwise the server's msg is shown.
                    // On true, only a msg containing "Withdraw amount successfully" shows a
                    // message, and its callback re-runs UpdateData to refresh the wallet balances.
                    if (!withdrawResponse["status"].Equals(true))
                    {

                        MainMenuController.instance.ShowMessage(msg);

                    }
                    else
                    {
                        if (msg.Contains("Withdraw amount successfully"))
                        {
                            MainMenuController.instance.ShowMessage("Withdraw request submitted successfully.",()=> { 
                            UpdateData();
                            }
                            );
                        }
                    }

                    break;

                case RequestType.GetTransaction:

                    Transaction_data transactionData = JsonConvert.DeserializeObject<Transaction_data>(serverResponse);

                    // Here success is compared as a number, unlike the LitJson cases that test its
                    // text.
                    if (transactionData.success == 1)
                    {
                        if (transactionData.data.Count > 0)
                        {

                            foreach (List<transaction> list in transactionData.data)
                            {
                                // Each sublist is reversed before merging. OrderByDescending in
                                // SpawnTransactionData is a stable sort, so rows with equal created
                                // times keep this reversed order.
                                list.Reverse();
                            }
                          
                            SpawnTransactionData(transactionData.data);
                        }
                        else
                        {
                            MainMenuController.instance.ShowMessage("No record found");
                        }
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage("Server response not found.");
                    }

                // Loading is closed after the rows are built, whatever the outcome.
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");
                break;

            case RequestType.UpdateReferredAmount:
                JsonData referredAmountResponse = JsonMapper.ToObject(serverResponse);

                // Builds the same Login request as UpdateData, but without opening loading or
                // resetting the progress bar. The Login branch then refreshes the shown amounts.
                LoginData loginData = new LoginData();

                LoginType loginType = GlobalGameManager.instance.GetLoginType();

                // A Normal login sends the mobile number and password. Any other type sends
                // socialId as both email and password, with the type string "Facebook".
                loginData.email = (loginType == LoginType.Normal) ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
                loginData.password = (loginType == LoginType.Normal) ? playerPersonalDetails.password : playerPersonalDetails.socialId;
                loginData.LoginType = (loginType == LoginType.Normal) ? "phone" : "Facebook";
                loginData.deviceId = GlobalGameManager.instance.GetDeviceId();

                string json = JsonMapper.ToJson(loginData);
                
                WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound, OnProgressBarUpdated);


                break;

                case RequestType.Login:

                    if (serverResponse.Length > 0)
                    {

                        JsonData jsonData = JsonMapper.ToObject(serverResponse);

                        if (jsonData["status"].Equals(true))
                        {
                            playerPersonalDetails.userName = jsonData["result"]["userName"].ToString();
                            playerPersonalDetails.emailId = jsonData["result"]["emailId"].ToString();
                            playerPersonalDetails.mobileNo = jsonData["result"]["mobile"].ToString();
                            playerPersonalDetails.countryName = jsonData["result"]["countryName"].ToString();
                            playerPersonalDetails.socialId = jsonData["result"]["socialId"].ToString();

                            // A userProfile value longer than 69 characters is used as the image
                            // URL. Otherwise a non-empty socialId gives the URL through
                            // GetFacebookImageURL. Otherwise the stored URL is kept.
                            if (jsonData["result"]["userProfile"] != null && jsonData["result"]["userProfile"].ToString().Length > 69)
                            {
                                playerPersonalDetails.userProfileImageUrl = jsonData["result"]["userProfile"].ToString();
                            }
                            else if (jsonData["result"]["socialId"] != null && jsonData["result"]["socialId"].ToString().Length > 0)
                            {

                                playerPersonalDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(jsonData["result"]["socialId"].ToString());
                            }
                            // An empty or missing referalCode leaves the stored referral code
                            // unchanged.
                            if (jsonData["result"]["referalCode"] != null && jsonData["result"]["referalCode"].ToString().Length > 0)
                            {
                                playerPersonalDetails.referralCode = jsonData["result"]["referalCode"].ToString();
                            }

                            // The Coin, AvailablePoints, Bonus and TotalCoinSpent slots are all taken
                            // from mainWallet with decimals removed; Wallet and Reward are not written
                            // here. A missing value gives "000" for Coin and AvailablePoints but "0"
                            // for the others.
                            playerPersonalDetails.gamePoints[(int)GamePoints.Coin] = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "000";
                            playerPersonalDetails.gamePoints[(int)GamePoints.AvailablePoints] = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "000";
                            
                            // The winnings texts change only when the raw reply contains
                            // "winWallet", and a null or empty value shows "0". These texts keep
                            // the server's decimals, while playerPersonalDetails.winWallet below
                            // has them removed.
                            if (serverResponse.Contains("winWallet"))
                            {

                                if (jsonData["result"]["winWallet"] != null && jsonData["result"]["winWallet"].ToString().Length > 0)
                                {
                                    withdrawableText.text = winningCoinText.text = jsonData["result"]["winWallet"].ToString();
                                }
                                else
                                {
                                    withdrawableText.text = "0";
                                    winningCoinText.text = "0";
                                }

                            }
                            playerPersonalDetails.gamePoints[(int)GamePoints.Bonus] = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "0";
                            playerPersonalDetails.gamePoints[(int)GamePoints.Bonus] = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "0";
                            playerPersonalDetails.gamePoints[(int)GamePoints.TotalCoinSpent] = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "0";
                            // Both wallets are stored with decimals removed, and "0" when missing
                            // or empty.
                            playerPersonalDetails.mainWallet = jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString()) : "0";
                            playerPersonalDetails.winWallet = jsonData["result"]["winWallet"] != null && jsonData["result"]["winWallet"].ToString().Length > 0 ? Utility.DeleteDecimals(jsonData["result"]["winWallet"].ToString()) : "0";

                            // Each gamePointsText entry gets the formatted amount, and the Coin
                            // entry also feeds coinsText and the redeem screen's coin text. A null
                            // entry is formatted as "".
                            for (int i = 0; i < gamePointsText.Length; i++)
                            {
                                if (i == (int)GamePoints.Coin)
                                {
                                    string value = Utility.ConvertAmountText(playerPersonalDetails.gamePoints[i] ?? "");
                                    coinsText.text = value;
                                    coinTextInRedeemScreen.text = value;
                                }
                                gamePointsText[i].text = Utility.ConvertAmountText(playerPersonalDetails.gamePoints[i] ?? "");
                            }

                            // Shows mainWallet as the server sent it, decimals included. Unlike
                            // the lines above, this has no null check.
                            totalReward.text = jsonData["result"]["mainWallet"].ToString();

                            refferalCodeText.text = playerPersonalDetails.referralCode;
                            userNameInputField.text = userNameText.text = playerPersonalDetails.userName;
                            Account_id_txt.text = GlobalGameManager.USER_ID.ToString();
                            Mobile_no_Text.text = playerPersonalDetails.mobileNo;

                            emailIdInputField.text = playerPersonalDetails.emailId;
                            mobileNoInputField.text = playerPersonalDetails.mobileNo;
                            countrySelectionDropDown.captionText.text = playerPersonalDetails.countryName;
                            totalCoinSpentText.text = playerPersonalDetails.gamePoints[(int)GamePoints.TotalCoinSpent];

                            // The details are saved globally, the menu texts refreshed, and then
                            // KYC status is requested, so on this path KYC loads after the
                            // profile.
                            GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);

                            MainMenuController.instance.UpdateAllText();

                            GetKYCStatus();
                        
                        }
                        else
                        {
                            // Only the blocked-user reply gets a message. Its first button opens
                            // the portal and the second does nothing. Other failed logins show
                            // nothing here.
                            if (serverResponse.Contains("User is blocked by admin"))
                            {
                                MainMenuController.instance.ShowMessage(
                                "Your record is obstructed by administrator please reach us to unblock your account.",
                                //OK button on click
                                delegate
                                {

                                    Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                                },
                                //Cancel button on click
                                delegate
                                {
                                },
                                "Contact Us",
                                "Cancel");

                            }

                        }
                    }

                    break;

                default:
                    // Any other request type is only logged.
                    Debug.LogError("Unexpected Request type found = " + requestType + "  expecting login ... ");
                    break;
            }
        }
        



        // Reached after every reply that got past the error and empty checks.
        Debug.Log("Enter in PlayerProfileManager");
    }

    //On clicked submit button after entering paytm number
    public void OnSubmitPaytmMobile(InputField field)
    {

        // Needs at least 10 characters; longer input is accepted and nothing checks for digits.
        if(field.text.Length < 10)
        {
            MainMenuController.instance.ShowMessage("Please enter valid mobile number");
            return;
        }

        // The amount is the one EnterPaytmNumber(true, amount) stored. The payout number is the
        // one typed here, not the profile mobile.
        string json = JsonMapper.ToJson(new WithdrawData
        {
            userId = "" + GlobalGameManager.USER_ID,
            userMobileNo = field.text,
            orderId = Utility.GetOrderId(),
            paymentType = "paytm",
            withdrawAmount = "" + paytmRedeemAmount
        });

        redeemInputField.text = "";

        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");

        WebServices.instance.SendRequest(RequestType.WithdrawAmount, json, true, true, OnServerResponseFound, OnProgressBarUpdated);

        // Hiding with the default amount leaves paytmRedeemAmount unchanged.
        EnterPaytmNumber(false);
    }

    /// <summary>
    /// Shows or hides the mobile-number panel. The amount is stored only when showing, so
    /// EnterPaytmNumber(true, 250) keeps 250 for the next submit.
    /// </summary>
    public void EnterPaytmNumber(bool isShow, float amount=0)
    {
        if (isShow)
        {
            paytmRedeemAmount = amount;
        }
        enterPaytmNumber.SetActive(isShow);
    }

    //On start
    private void Start()
    {
        playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        // -1 sits one before the first screen, because the OnClickOnArrowButtons(false) call below
        // steps right once. With no preset, screen 0 opens. Each preset is one less than the
        // screen shown: kyc 1 opens 2, withdraw 3 opens 4, transaction 4 opens 5, and support 9
        // opens 10, or 0 when there are exactly ten screens.
        currentScreenIndex = -1;


        // Each recognised preset also sets isSupportProfile to false on the menu controller.
        if (MainMenuController.instance.profile_screen_type == profile_screens_enums.support)
        {
            MainMenuController.instance.isSupportProfile = false;
            currentScreenIndex = 9;

        }
        else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.withdraw)
        {
            MainMenuController.instance.isSupportProfile = false;
            currentScreenIndex = 3;
        }
        else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.transaction)
        {
            MainMenuController.instance.isSupportProfile = false;
            currentScreenIndex = 4;
        }
        else if (MainMenuController.instance.profile_screen_type == profile_screens_enums.kyc)
        {
            MainMenuController.instance.isSupportProfile = false;
            currentScreenIndex = 1;
        }

        OnClickOnArrowButtons(false);

        // Sends Login to refresh the screen. A successful reply fills the text fields and chains
        // GetKYCStatus.
        UpdateData();       

        // If the photo was downloaded before this screen opened, it is applied now. Otherwise
        // OnProfileDownloaded must be called once the download finishes.
        if (GlobalGameManager.playerProfileImage != null)
        {
            OnProfileDownloaded();
        }
    }

    //update player personal details data from player portal
    private void UpdateData()
    {

        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "");

        // Re-reads the global details so the credentials sent are the current ones.
        playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        LoginData loginData = new LoginData();

        LoginType loginType = GlobalGameManager.instance.GetLoginType();

        loginData.email = (loginType == LoginType.Normal) ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
        loginData.password = (loginType == LoginType.Normal) ? playerPersonalDetails.password : playerPersonalDetails.socialId;
        loginData.LoginType = (loginType == LoginType.Normal) ? "phone" : "Facebook";
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();

        if (this.progressBarImage != null)
        {
            // The fill is reset to 0 so OnProgressBarUpdated starts from an empty bar.
            this.progressBarImage.fillAmount = 0;
        }

        string json = JsonMapper.ToJson(loginData);

        WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound, OnProgressBarUpdated);

    }

    //update kyc UI
    void UpdateKYCUI()
    {
        // Writes the KYC summary into subScreens[2] by child path and fills the bank form on
        // subScreens[3] with the saved values. Each status text is coloured with
        // GetKycStatusColor.
        Transform kyc = subScreens[2].transform;
        kyc.Find("Adhar/Text").GetComponent<Text>().text = kycStatus.adharNumber;
        kyc.Find("Pan/Text").GetComponent<Text>().text = kycStatus.panNumber;
        kyc.Find("Adhar/Status").GetComponent<Text>().text = kycStatus.adharStatus;
        kyc.Find("Pan/Status").GetComponent<Text>().text = kycStatus.panStatus;

        kyc.Find("Adhar/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.adharStatus);
        kyc.Find("Pan/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.panStatus);

        kyc.Find("BankDetails/Text").GetComponent<Text>().text = kycStatus.bankAcNumber;
        kyc.Find("BankDetails/Status").GetComponent<Text>().text = kycStatus.isBankVerified;
        kyc.Find("BankDetails/Status").GetComponent<Text>().color = GetKycStatusColor(kycStatus.isBankVerified);


        Transform bankDetails = subScreens[3].transform;

        bankDetails.Find("Number").GetComponent<InputField>().text = kycStatus.bankAcNumber;
        bankDetails.Find("Name").GetComponent<InputField>().text = kycStatus.bankAcName;
        bankDetails.Find("IFSC").GetComponent<InputField>().text = kycStatus.bankIfsc;
        bankDetails.Find("BankName").GetComponent<InputField>().text = kycStatus.bankName;
        bankDetails.Find("City").GetComponent<InputField>().text = kycStatus.bankCity;
        // The bank button reads "Update" once the bank status is exactly "Verified", and "Submit"
        // otherwise.
        bankDetails.Find("Submit/Text").GetComponent<Text>().text = kycStatus.isBankVerified == "Verified" ? "Update" : "Submit";
    }

    //send request to update user refferal amount after reffering new player
    void UpdateUserReferrAmount()
    {
        Debug.Log("Updating Referal Amount");
        string json = "{\"userId\":" + "\"" + GlobalGameManager.USER_ID + "\"}";
        // No loading screen is opened. The UpdateReferredAmount branch answers by sending Login
        // again.
        WebServices.instance.SendRequest(RequestType.UpdateReferredAmount, json, true, true, OnServerResponseFound);
    }

    //update form data
    IEnumerator WaitForFormData(WWW www, RequestType request)
    {
        int timeOutCount = 0;
        const int timeOutLimit = 120;

        if (this.progressBarImage != null)
        {
            this.progressBarImage.fillAmount = 0;
        }

        // The wait gives up after 120 steps of 0.1 seconds, so about 12 seconds, plus frame time.
        // The response text is parsed only when the request finished without an error.
        while (www.progress < 1 && timeOutCount < timeOutLimit)
        {
            OnProgressBarUpdated(www.progress, request);

            yield return new WaitForSeconds(0.1f);

            timeOutCount++;
        }

        // One last update after the loop moves the bar for the final progress, including after a
        // timeout.
        OnProgressBarUpdated(www.progress, request);

        Debug.Log("update profile response found = " + www.text);

        // A request that timed out is still not done, so it takes the same path as an error and
        // stops without parsing.
        if (!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");
            MainMenuController.instance.ShowMessage("Server is not responding please try again later.");
            yield break;
        }

        // The reply's message is always shown. On success the form values are copied into
        // playerPersonalDetails, and the photo is read back from the header RawImage and cast to
        // Texture2D.
        JsonData data = JsonMapper.ToObject(www.text);

        
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "");

        MainMenuController.instance.ShowMessage(data["message"].ToString());

        if (!data["message"].ToString().Contains("Profile updated successfully"))
        {

            Debug.LogError("Cannot update profile");
        }
        else
        {
            playerPersonalDetails.userName = userNameInputField.text;
            playerPersonalDetails.emailId = emailIdInputField.text;
            playerPersonalDetails.mobileNo = mobileNoInputField.text;
            playerPersonalDetails.countryName = countrySelectionDropDown.captionText.text;

            GlobalGameManager.playerProfileImage = (Texture2D)profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture;

            GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);

            

            // Runs after the details are saved globally, so the menu shows the updated profile and
            // texts.
            MainMenuController.instance.UpdateUserProfile();
            MainMenuController.instance.UpdateAllText();
        }
    }
}
