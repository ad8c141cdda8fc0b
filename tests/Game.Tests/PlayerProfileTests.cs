/*
 * Drives the player profile screen end to end. Each test boots the game signed in with one account
 * and opens the profile through the main menu's button events. It then calls the profile manager's
 * click handlers directly, as the screen's buttons would. Checks read the texts of named child
 * objects, the popups raised (checked with Says and closed with Answer), and the details kept by
 * GlobalGameManager. After any call that reaches the test server, tests wait with Settle until the
 * loading layers clear. Some tests feed replies straight into OnServerResponseFound to reach the
 * error and empty cases.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The PLAYER_PROFILE screen and its sub-screens through GameStart's scene and the server stand-in, signed in as Asha.
public class PlayerProfileTests
{
    /// <summary>
    /// The UI counts as idle when LAYER_7 of the menu's screen layers has no children and the
    /// FETCHING_DATA screen is not shown; both must hold, so a reply that is still loading or a
    /// screen still stacked on that layer keeps it false.
    /// </summary>
    static bool Settled() => Menu.screenLayer[(int)UIScreenLayers.LAYER_7].childCount == 0 && !Showing(ScreenType.FETCHING_DATA);

    /// <summary>
    /// Fails the test if the idle state is not reached within Until's limit, so later asserts never
    /// read half-loaded data.
    /// </summary>
    static void Settle() => Assert.True(Until(Settled));

    /// <summary>
    /// Opens the profile through the same main-menu event a button would send; PLAYER_PROFILE is
    /// the default, and Withdrawl and Transaction open the same manager on other sub-screens, as
    /// the theory below shows.
    /// </summary>
    static PlayerProfileManager Open(MainMenuButtonEvent button = MainMenuButtonEvent.PLAYER_PROFILE)
    {
        // The event is sent only once IsButtonLock reports false and the UI is idle, so the click
        // is never issued while the menu says it is locked.
        Assert.True(Until(() => !Menu.IsButtonLock() && Settled()));
        Menu.HandleUiEvents(button);
        // Waiting for kycStatus.isKycVerified to be set, and not just for the instance, keeps the
        // KYC and bank asserts from running before that data has arrived.
        Assert.True(Until(() => PlayerProfileManager.instance != null && PlayerProfileManager.instance.kycStatus.isKycVerified != null && Settled()));
        return PlayerProfileManager.instance;
    }

    /// <summary>
    /// Boots the game signed in with fixed credentials; the account's data (id 1001, coins 500,
    /// winnings 250, referral code RUM1001) is what the asserts in this class expect.
    /// </summary>
    static TestGame Asha()
    {
        TestGame game = new TestGame().Boot("9876500001", "asha1234");
        Assert.True(Until(() => Menu != null) && SignedInAs("Asha Verma"));
        return game;
    }

    /// <summary>
    /// Finds a child by its relative path and reads its Text; a wrong path makes Find return null
    /// and the call fails with a NullReferenceException.
    /// </summary>
    static string TextAt(GameObject screen, string path) => screen.transform.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Writes a fixed image to a new temp file and returns its path; the file is left in place, so
    /// its bytes can later be compared with what the server hands back.
    /// </summary>
    static string Photo()
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg=="));
        return file;
    }

    /// <summary>
    /// Children are returned in sibling order, which is the order the rows were added to the
    /// container.
    /// </summary>
    static Transform[] Rows(Transform container) => Enumerable.Range(0, container.childCount).Select(container.GetChild).ToArray();

    /// <summary>
    /// Index of the first active sub-screen, or -1 when none is active.
    /// </summary>
    static int Shown(PlayerProfileManager profile) => Array.FindIndex(profile.subScreens, s => s.activeSelf);

    [Theory]
    [InlineData(MainMenuButtonEvent.PLAYER_PROFILE, 0)]
    [InlineData(MainMenuButtonEvent.Withdrawl, 4)]
    [InlineData(MainMenuButtonEvent.Transaction, 5)]
    public void OpeningTheProfileShowsAccountKycAndPrefilledBankForm(MainMenuButtonEvent button, int subScreen)
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open(button);
        // The three buttons land on sub-screens 0, 4 and 5; sub-screen 2 carries the KYC statuses
        // and sub-screen 3 the bank form, checked below whichever one is shown.
        Assert.Equal(subScreen, Shown(profile));
        // Order is name, account id, mobile, coins, winnings, total reward, referral code.
        Assert.Equal(new[] { "Asha Verma", "1001", "9876500001", "500", "250", "500", "RUM1001" },
            new[] { profile.userNameText, profile.Account_id_txt, profile.Mobile_no_Text, profile.coinsText, profile.winningCoinText, profile.totalReward, profile.refferalCodeText }.Select(t => t.text));
        Assert.Equal("ABCDE1234F", TextAt(profile.subScreens[2], "Pan/Text"));
        Assert.Equal("Verified", TextAt(profile.subScreens[2], "BankDetails/Status"));
        // A verified status is coloured green; after a bank submission the same kind of label
        // turns yellow with "Pending".
        Assert.Equal(Color.green, profile.subScreens[2].transform.Find("Adhar/Status").GetComponent<Text>().color);
        // With bank details already on the server, the form is prefilled and its button reads
        // "Update" and not "Submit".
        Assert.Equal("SBIN0001234", profile.subScreens[3].transform.Find("IFSC").GetComponent<InputField>().text);
        Assert.Equal("Update", TextAt(profile.subScreens[3], "Submit/Text"));
    }

    [Fact]
    public void ArrowsStepWrapSkipDummyScreensJumpAndWaitForLoading()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        // Jumping to 6 starts a fetch, and the forward step sent at once is expected to be ignored
        // while it loads, so 6 stays shown.
        profile.OnClickOnArrowButtons(6);
        profile.OnClickOnArrowButtons(false);
        Assert.Equal(6, Shown(profile));
        Settle();
        // Once idle, a forward step from 6 lands on 9, so sub-screens 7 and 8 are passed over.
        profile.OnClickOnArrowButtons(false);
        Assert.Equal(9, Shown(profile));
        Settle();
        // Closes the popup raised by sub-screen 9's reply; the histories test shows that this
        // account's referral list is empty and says "No record found".
        Answer("ok");
        // false steps forward, and from the last index 9 it wraps to 0.
        profile.OnClickOnArrowButtons(false);
        Assert.Equal(0, Shown(profile));
        // true steps backward, wrapping from 0 to 9.
        profile.OnClickOnArrowButtons(true);
        Assert.Equal(9, Shown(profile));
        Settle();
        Answer("ok");
        // The header text follows the sub-screen that is shown; index 1 reads "Profile Details".
        profile.OnClickOnArrowButtons(1);
        Assert.Equal("Profile Details", profile.headerText.text);
    }

    [Fact]
    public void BankDetailsAreCheckedThenSubmittedAndKycIsReadAgain()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        Transform bank = profile.subScreens[3].transform;
        // Each case breaks one field while the rest keep their prefilled values, so the message
        // shows which check fired: account number too short, holder name with a digit, an IFSC
        // code of the wrong shape, an empty bank name, a city with a digit.
        foreach ((string field, string bad, string message) in new[] { ("Number", "12", "Please enter valid account number."), ("Name", "Asha 9", "Please enter valid account holder name."),
            ("IFSC", "SBIN1", "Please enter valid IFSC code."), ("BankName", "", "Please enter valid bank name."), ("City", "P1", "Please enter valid bank city.") })
        {
            InputField input = bank.Find(field).GetComponent<InputField>();
            // The prefilled value is kept and put back at the end of the loop, so the next case
            // has only its own field wrong.
            string good = input.text;
            input.text = bad;
            profile.OnBankDetailsSubmit();
            Assert.True(Says(message), message);
            Answer("ok");
            input.text = good;
        }
        // A different but well-formed IFSC code lets the form pass every check, so this submit
        // reaches the server.
        bank.Find("IFSC").GetComponent<InputField>().text = "HDFC0000123";
        profile.OnBankDetailsSubmit();
        Settle();
        Assert.True(Says("Bank details submitted successfully"));
        Answer("ok");
        // The second wait covers the KYC data being read again after the popup; only then do the
        // status and button label change.
        Settle();
        // After a submission the bank status reads "Pending" in yellow, and the form button goes
        // back to "Submit".
        Assert.Equal("Pending", TextAt(profile.subScreens[2], "BankDetails/Status"));
        Assert.Equal(Color.yellow, profile.subScreens[2].transform.Find("BankDetails/Status").GetComponent<Text>().color);
        Assert.Equal("Submit", TextAt(profile.subScreens[3], "Submit/Text"));
        // Redeem is refused while bank details are pending, before any amount check gives a reason
        // of its own.
        profile.redeemInputField.text = "120";
        profile.OnClickRedeemAmount();
        Assert.True(Says("Please verify your KYC and Bank Details first."));
    }

    [Fact]
    public void RedeemIsCheckedThenWithdrawnByPaytmOrBankAndReloaded()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open(MainMenuButtonEvent.Withdrawl);
        // Empty input, an amount under 100 (99.5), and 251 against winnings of 250 each stop
        // before the withdraw-method question.
        foreach ((string amount, string message) in new[] { ("", "Please enter redeem amount "), ("99.5", "Please enter redeem amount more than 100Rs"), ("251", "You do not have enough redeemable balance.") })
        {
            profile.redeemInputField.text = amount;
            profile.OnClickRedeemAmount();
            Assert.True(Says(message), message);
            Answer("ok");
        }
        // 100 passes, so the minimum is inclusive.
        profile.redeemInputField.text = "100";
        profile.OnClickRedeemAmount();
        Assert.True(Says("Please choose your withdraw method."));
        // "yes" on the method question opens the enterPaytmNumber panel; "no" (further down) sends
        // the request with no number panel.
        Answer("yes");
        Assert.True(profile.enterPaytmNumber.activeSelf);
        InputField number = profile.enterPaytmNumber.transform.Find("Number").GetComponent<InputField>();
        // A five-digit number is refused; the ten-digit one that follows is accepted and the panel
        // closes.
        number.text = "98765";
        profile.OnSubmitPaytmMobile(number);
        Assert.True(Says("Please enter valid mobile number"));
        Answer("ok");
        number.text = "9876543210";
        profile.OnSubmitPaytmMobile(number);
        Assert.False(profile.enterPaytmNumber.activeSelf);
        Settle();
        Assert.True(Says("Withdraw request submitted successfully."));
        Answer("ok");
        Settle();
        // 250 - 100 = 150, which shows that the winnings are read again after the request.
        Assert.Equal("150", profile.winningCoinText.text);

        profile.redeemInputField.text = "150";
        profile.OnClickRedeemAmount();
        // The "no" path needs no further input; one popup follows, and winnings drop to 150 - 150
        // = 0.
        Answer("no");
        Settle();
        Answer("ok");
        Settle();
        Assert.Equal("0", profile.winningCoinText.text);
    }

    [Fact]
    public void ProfileUpdateIsCheckedThenPostedWithThePictureAndSaved()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        // Cases: an empty name (all fields are required), an email without a dot in the domain,
        // and a five-digit mobile number.
        foreach ((string name, string email, string mobile, string message) in new[] { ("", "a@mail.example", "9876500011", "Please fill all the field"),
            ("Asha V", "a@mail", "9876500011", "Please enter valid email id"), ("Asha V", "a@mail.example", "98765", "Mobile number not valid.") })
        {
            profile.userNameInputField.text = name;
            profile.emailIdInputField.text = email;
            profile.mobileNoInputField.text = mobile;
            profile.OnClickOnUpdateProfile();
            Assert.True(Says(message), message);
            Answer("ok");
        }
        string photo = Photo();
        profile.OnClickOnProfile();
        // The picture picked after OnClickOnProfile goes up with the next profile update, as
        // checked after reopening.
        profile.OnImageLoadedFromGallary(photo);
        // Name and email still hold the last case's valid values, so only the mobile number needs
        // fixing for the update to go through.
        profile.mobileNoInputField.text = "9876500011";
        profile.OnClickOnUpdateProfile();
        Settle();
        Assert.True(Says("Profile updated successfully"));
        // The update is saved in GlobalGameManager's personal details and shown on the main menu's
        // name label.
        Assert.Equal("Asha V", GlobalGameManager.instance.GetPlayerPersonalDetails().userName);
        Assert.Equal("9876500011", GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo);
        Assert.Equal("Asha V", Menu.userName.text);
        Answer("ok");
        Menu.ToggleScreen(ScreenType.MAIN_MENU, true);
        // Going back to the main menu destroys the profile manager; reopening it reads the saved
        // data again.
        Assert.True(Until(() => PlayerProfileManager.instance == null));
        Open();
        // The bytes served at the saved image URL equal the picked file, so the picture was
        // uploaded unchanged; .Result blocks until the download ends.
        Assert.Equal(File.ReadAllBytes(photo), new HttpClient().GetByteArrayAsync(GlobalGameManager.instance.GetPlayerPersonalDetails().userProfileImageUrl).Result);

        // With the server stopped, the update shows the no-response message and clears the loading
        // screen, and the saved name stays unchanged.
        game.StopServer();
        PlayerProfileManager.instance.userNameInputField.text = "Asha W";
        PlayerProfileManager.instance.OnClickOnUpdateProfile();
        Assert.True(Says("Server is not responding please try again later."));
        Assert.True(Until(() => !Showing(ScreenType.LOADING)));
        Assert.Equal("Asha V", GlobalGameManager.instance.GetPlayerPersonalDetails().userName);
    }

    [Fact]
    public void KycUpdateChecksEachFieldThenSubmitsTheAadhaar()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        // Aadhaar: empty, too short, then a valid number with no front image. PAN: empty, nine
        // characters, ten characters ending in a digit, then lowercase input, which passes the
        // format checks and only lacks the image. The two "not valid" PAN messages differ in
        // spacing, and Says needs the exact text.
        foreach ((string kyc, string number, string message) in new[] { ("adhaar", "", "Please fill Adhaar Number"), ("adhaar", "1234", "Adhaar number is not valid."),
            ("adhaar", "123412341234", "Please select Adhaar card front image"), ("pan", "", "Please fill the Pan Number"), ("pan", "ABCDE1234", "pan number is not valid."),
            ("pan", "ABCDE12345", "pan  number is not valid."), ("pan", "abcde1234f", "Please select Pan card image") })
        {
            (kyc == "pan" ? profile.panCardInputField : profile.adhaarCardInputField).text = number;
            profile.OnClickUpdateKYC(kyc);
            Assert.True(Says(message), message);
            Answer("ok");
        }
        profile.OnClickOnArrowButtons(2);
        foreach (string side in new[] { "front", "back" })
        {
            // OnClickOnKycImage marks which side the next gallery image fills; front and back are
            // both picked before submitting.
            profile.OnClickOnKycImage(side);
            profile.OnImageLoadedFromGallary(Photo());
        }
        profile.adhaarCardInputField.text = "123412341234";
        profile.OnClickUpdateKYC("adhaar");
        Assert.True(Says("KYC details submitted successfully"));
        Answer("ok");
        // The status changes only after the KYC data is read again, so the test polls for
        // "Pending".
        Assert.True(Until(() => TextAt(profile.subScreens[2], "Adhar/Status") == "Pending"));
    }

    [Fact]
    public void HistoriesListTheServerRowsOrSayNoRecord()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open(MainMenuButtonEvent.Transaction);
        // Rows are listed in server order; the first row leaves type empty and carries its "Spin
        // Wheel" label in Header_small.
        Assert.Equal(new[] { "", "Pool", "Point", "Withdrawal", "", "Referal bonus", "Deposit", "Welcome bonus" },
            Rows(profile.transactionDataContainer).Select(r => r.Find("type").GetComponent<Text>().text));
        Assert.Equal("Spin Wheel", profile.transactionDataContainer.GetChild(0).Find("Header_small").GetComponent<Text>().text);
        profile.OnClickOnArrowButtons(6);
        Settle();
        Assert.Equal(2, profile.gameHistoryContainer.childCount);
        // Game rows put the result and signed amount on two lines in one text.
        Assert.Equal("Loss\n(-50)", profile.gameHistoryContainer.GetChild(0).Find("winloss").GetComponent<Text>().text);
        profile.OnClickOnArrowButtons(9);
        Settle();
        // An empty referral history adds no rows and says so in a popup.
        Assert.Equal(0, profile.referalPointContainer.childCount);
        Assert.True(Says("No record found"));
    }

    [Fact]
    public void ShareAndFeedbackAreCheckedAndSentPasswordChangeOpensRegistrationAndLogoutSignsOut()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        // An empty email and one without a dot in the domain are both refused before anything is
        // opened.
        foreach ((string email, string message) in new[] { ("", "Please fill Email field"), ("friend@mail", "Please enter valid email id") })
        {
            profile.referalEmailAddressInputField.text = email;
            profile.OnClickOnShareReferralCode();
            Assert.True(Says(message), message);
            Answer("ok");
        }
        profile.referalEmailAddressInputField.text = "friend@mail.example";
        profile.OnClickOnShareReferralCode();
        // The valid address opens a mailto link whose body is URL-encoded (%20 space, %3A colon,
        // %0A newline) around the referral code; it is checked in the game's logged output.
        Assert.Contains("OPEN URL mailto:friend@mail.example?body=referal%20code%3ARUM1001%0A", game.Output);
        profile.OnClickSubmitFeddBack();
        // An empty feedback field is refused; note the double space in the message.
        Assert.True(Says("Please fill  the field"));
        Answer("ok");
        profile.feedBackField.text = "Cards do not sort";
        profile.OnClickSubmitFeddBack();
        Assert.True(Says("we received your message (ticket 1)"));
        // The request body carries the user id and message as JSON, and the field is cleared once
        // the reply arrives.
        Assert.Contains("Sending request SendSupportMessage data = {\"userId\":\"1001\",\"message\":\"Cards do not sort\"}", game.Output);
        Assert.Equal("", profile.feedBackField.text);
        Answer("ok");

        profile.OnClickOnChangePassword();
        // Changing the password hands over to the registration screens; closing them returns to
        // the profile.
        Assert.True(Until(() => Showing(RegistrationScreens.CHANGE_PASSWORD)));
        Menu.ToggleScreen(ScreenType.REGISTRATION, false);
        Settle();

        profile.OnClickOnLogOut();
        // Logging out asks first; "yes" destroys the profile manager, resets USER_ID to 0 and
        // shows the guest name and level 1 on the menu.
        Answer("yes");
        Assert.True(Until(() => PlayerProfileManager.instance == null));
        Assert.Equal(0, GlobalGameManager.USER_ID);
        Assert.Equal("Guest", Menu.userName.text);
        Assert.Equal("Level : 1", Menu.levelBar.transform.Find("Text").GetComponent<Text>().text);
    }

    [Fact]
    public void PickedPhotoShowsOnBothPhotosAndBecomesThePlayersPicture()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        profile.OnClickOnProfile();
        profile.OnImageLoadedFromGallary(Photo());
        Texture photo = profile.profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture;
        Assert.Equal(4, photo.width);
        // Assert.Same checks reference equality, so both photo slots and
        // GlobalGameManager.playerProfileImage hold the very same texture object.
        Assert.Same(photo, profile.playerDetailsPanel.transform.Find("PlayerProfile/Mask/Photo").GetComponent<RawImage>().texture);
        Assert.Same(photo, GlobalGameManager.playerProfileImage);
    }

    [Fact]
    public void ErrorOrEmptyRepliesGoBackToTheMainMenuAndListRepliesFillRowsOrSaySo()
    {
        using TestGame game = Asha();
        // A non-empty error is shown as it is; an empty error falls back to the no-response
        // message. Either way the profile closes back to the main menu.
        foreach ((string error, string message) in new[] { ("Network error", "Network error"), ("", "Server is not responding please try again later.") })
        {
            // Calling the reply handler directly feeds a reply without the server answering it.
            Open().OnServerResponseFound(RequestType.GetGameHistory, "", true, error);
            Assert.True(Says(message), message);
            Answer("ok");
            Assert.True(Until(() => PlayerProfileManager.instance == null && Showing(ScreenType.MAIN_MENU)));
        }
        PlayerProfileManager profile = Open();
        // An empty data list and a failure carrying a message both show a message; a failure with
        // no message shows "Server response not found."; withdraw replies use the status and msg
        // keys.
        foreach ((RequestType request, string reply, string message) in new[] { (RequestType.GetTransaction, "{\"success\":1,\"data\":[]}", "No record found"),
            (RequestType.GetTransaction, "{\"success\":0}", "Server response not found."), (RequestType.GetGameHistory, "{\"success\":0,\"message\":\"No record found\"}", "No record found"),
            (RequestType.GetReferalHistory, "{\"success\":0,\"message\":\"User not found\"}", "User not found"), (RequestType.WithdrawAmount, "{\"status\":false,\"msg\":\"Minimum withdraw amount is 100\"}", "Minimum withdraw amount is 100") })
        {
            profile.OnServerResponseFound(request, reply, true, "");
            Assert.True(Says(message), message);
            Answer("ok");
        }
        profile.OnServerResponseFound(RequestType.GetReferalHistory, "{\"success\":1,\"result\":[{\"referralUser\":\"Ravi Kumar\",\"singupAmt\":\"50\",\"date\":\"2026-01-05 10:00:00\"}]}", true, "");
        // Serial numbers start at 1, and the server's "yyyy-MM-dd HH:mm:ss" date is shown as
        // day:month:year without leading zeros.
        Assert.Equal(new[] { "1", "Ravi Kumar", "50", "5:1:2026" }, new[] { "sr", "username", "rewardPoint", "date" }.Select(c => profile.referalPointContainer.GetChild(0).Find(c).GetComponent<Text>().text));
    }

    [Fact]
    public void TransactionRowsAreToldApartByTheirFields()
    {
        using TestGame game = Asha();
        PlayerProfileManager profile = Open();
        // Row kinds are told apart by their keys: Iswin for games, fromUserId for bonuses, type
        // for deposits and withdrawals. data holds one inner array carrying these rows.
        string rows = "[{\"Iswin\":1,\"gameType\":\"Point\",\"winnigAmount\":\"80\",\"tableId\":57,\"created\":\"2026-01-09T10:00:00\"}," +
            "{\"fromUserId\":1,\"referalAmountBy\":\"SpinWheel\",\"referalAmount\":0,\"created\":\"2026-01-08T10:00:00\"}," +
            "{\"fromUserId\":1,\"referalAmountBy\":\"SpinWheel\",\"referalAmount\":20,\"created\":\"2026-01-07T10:00:00\"}," +
            "{\"fromUserId\":1,\"referalAmountBy\":\"Signup\",\"referalAmount\":25,\"created\":\"2026-01-06T10:00:00\"}," +
            "{\"type\":\"Deposit\",\"status\":\"Failed\",\"amount\":10,\"orderId\":\"D1\",\"created\":\"2026-01-05T10:00:00\"}," +
            "{\"type\":\"Deposit\",\"status\":\"Success\",\"amount\":300,\"orderId\":\"D2\",\"created\":\"2026-01-04T10:00:00\"}," +
            "{\"type\":\"Withdraw\",\"status\":\"Pending\",\"amount\":120,\"orderId\":\"W1\",\"created\":\"2026-01-03T10:00:00\"}]";
        profile.OnServerResponseFound(RequestType.GetTransaction, "{\"success\":1,\"data\":[" + rows + "]}", true, "");
        // One frame is run so that row objects added or destroyed by the handler have settled
        // before the container is read, since Unity defers Destroy to the end of the frame.
        StandIn.Player.Frame();
        Transform[] shown = Rows(profile.transactionDataContainer);
        // Seven rows give six: the spin-wheel row with amount 0 is not listed. A row shows its
        // Amount text when that is set, otherwise type/status; the failed deposit leaves both
        // empty, which gives "/".
        Assert.Equal(new[] { "Point/Win", "+20", "Welcome bonus/Success", "/", "Deposit/Success", "Withdrawal/Pending" },
            shown.Select(r => r.Find("Amount").GetComponent<Text>().text != "" ? r.Find("Amount").GetComponent<Text>().text : r.Find("type").GetComponent<Text>().text + "/" + r.Find("status").GetComponent<Text>().text));
        // The true argument lets GetComponentInChildren find the Image even on an inactive child;
        // a spin-wheel credit uses the "win" sprite.
        Assert.Equal("win", shown[1].Find("status").GetComponentInChildren<Image>(true).sprite.name);
        // Only the prefix of the game row's order id is checked.
        Assert.StartsWith("5701", shown[0].Find("orderId").GetComponent<Text>().text);
        Assert.Equal("Order3A0500001", shown[2].Find("orderId").GetComponent<Text>().text);
    }
}
