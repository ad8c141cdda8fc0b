/*
 * Builds the player profile screen in code. It makes the screen root, adds a PlayerProfileManager
 * and fills the manager's fields with objects made through ViewBuilder.Make at slash-separated
 * paths. Sub-screens are made in the order of the names array, so each index in subScreens matches
 * the manager's numbering, and all of them start hidden. Row templates for the referral, game
 * history and transaction lists come from ViewBuilder.Prefab, with one Text child made for each
 * given path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PLAYER_PROFILE screen prefab: the player panel, the ten sub-screens PlayerProfileManager
/// steps through (0 account, 1 profile details, 2 KYC, 3 bank form, 4 redeem, 5 transactions,
/// 6 game history, 7 share referral, 8 feedback, 9 referral history), the Paytm number panel and
/// the history row prefabs. loadingScreen stays unset: the arrows look at the menu's LOADING layer.
/// A transaction row's "status" holds its text, and its child "Icon" the "win" icon of spin wheel rows.
/// </summary>
public static class ProfileView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("PlayerProfile", AnimationDirection.SCALE);

        PlayerProfileManager manager = root.AddComponent<PlayerProfileManager>();
        Transform t = root.transform;
        manager.headerText = ViewBuilder.Make<Text>(t, "Header/Text");

        manager.playerDetailsPanel = ViewBuilder.Make(t, "PlayerDetails");
        // Made for the layout only; no manager field holds this RawImage.
        ViewBuilder.Make(t, "PlayerDetails/PlayerProfile/Mask/Photo", typeof(RawImage));
        manager.userNameText = ViewBuilder.Make<Text>(t, "PlayerDetails/UserName");
        manager.Account_id_txt = ViewBuilder.Make<Text>(t, "PlayerDetails/AccountId");
        manager.Mobile_no_Text = ViewBuilder.Make<Text>(t, "PlayerDetails/Mobile");

        // The order here sets each sub-screen's index, so moving a name changes which screen the
        // manager opens for a number; for example, index 4 is Redeem.
        string[] names = { "Account", "ProfileDetails", "KYC", "BankDetails", "Redeem", "Transactions", "GameHistory", "ShareReferral", "Feedback", "ReferralHistory" };
        manager.subScreens = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            manager.subScreens[i] = ViewBuilder.Make(t, "SubScreens/" + names[i]);
            // Hidden at build time, so no sub-screen shows until the manager picks one.
            manager.subScreens[i].SetActive(false);
        }
        // Indices 7 and 8 are ShareReferral and Feedback in the names array above.
        manager.dummyDataIndices = new List<int> { 7, 8 };
        manager.kycStatus = new KYCStatus();

        Transform account = manager.subScreens[0].transform;
        // Two Text fields show game points: index 0 is the Coin label and index 1 is
        // AvailablePoints.
        manager.gamePointsText = new[] { ViewBuilder.Make<Text>(account, "Coin"), ViewBuilder.Make<Text>(account, "AvailablePoints") };
        manager.coinsText = ViewBuilder.Make<Text>(account, "Coins");
        manager.winningCoinText = ViewBuilder.Make<Text>(account, "Winning");
        manager.totalReward = ViewBuilder.Make<Text>(account, "Reward");
        manager.totalCoinSpentText = ViewBuilder.Make<Text>(account, "TotalCoinSpent");
        manager.refferalCodeText = ViewBuilder.Make<Text>(account, "ReferralCode");

        Transform details = manager.subScreens[1].transform;
        manager.profileImage = ViewBuilder.Make<Image>(details, "ProfileImage");
        ViewBuilder.Make(details, "ProfileImage/Mask/Photo", typeof(RawImage));
        ViewBuilder.Make(details, "ProfileImage/Loading", typeof(Image));
        manager.userNameInputField = ViewBuilder.Make<InputField>(details, "UserName");
        manager.emailIdInputField = ViewBuilder.Make<InputField>(details, "Email");
        manager.mobileNoInputField = ViewBuilder.Make<InputField>(details, "Mobile");
        manager.countrySelectionDropDown = ViewBuilder.Make<Dropdown>(details, "Country");
        // The dropdown's caption is pointed at the Label child, so the chosen country shows there.
        manager.countrySelectionDropDown.captionText = ViewBuilder.Make<Text>(details, "Country/Label");

        Transform kyc = manager.subScreens[2].transform;
        // Name and status labels of the three KYC rows; they are made for the layout and not kept
        // on the manager.
        foreach (string path in new[] { "Adhar/Text", "Adhar/Status", "Pan/Text", "Pan/Status", "BankDetails/Text", "BankDetails/Status" })
        {
            ViewBuilder.Make(kyc, path, typeof(Text));
        }
        manager.adhaarCardInputField = ViewBuilder.Make<InputField>(kyc, "Adhar/Number");
        manager.panCardInputField = ViewBuilder.Make<InputField>(kyc, "Pan/Number");
        manager.adhaarFrontImageObject = ViewBuilder.Make(kyc, "Adhar/FrontImage", typeof(RawImage));
        manager.adhaarBackImageObject = ViewBuilder.Make(kyc, "Adhar/BackImage", typeof(RawImage));
        manager.PanImageObject = ViewBuilder.Make(kyc, "Pan/Image", typeof(RawImage));
        manager.adhaarFrontImageObject.SetActive(false);
        manager.adhaarBackImageObject.SetActive(false);
        manager.PanImageObject.SetActive(false);

        Transform bank = manager.subScreens[3].transform;
        // The bank form's input fields are made but not assigned to any manager field.
        foreach (string path in new[] { "Number", "Name", "IFSC", "BankName", "City" })
        {
            ViewBuilder.Make(bank, path, typeof(InputField));
        }
        ViewBuilder.Make<Text>(bank, "Submit/Text").text = "Submit";

        Transform redeem = manager.subScreens[4].transform;
        manager.coinTextInRedeemScreen = ViewBuilder.Make<Text>(redeem, "Coins");
        manager.withdrawableText = ViewBuilder.Make<Text>(redeem, "Withdrawable");
        manager.redeemInputField = ViewBuilder.Make<InputField>(redeem, "Amount");

        // Index 5 is Transactions, 6 is GameHistory and 9 is ReferralHistory; their Scroll/Content
        // transforms receive the list rows.
        manager.transactionDataContainer = ViewBuilder.Make(manager.subScreens[5].transform, "Scroll/Content").transform;
        manager.gameHistoryContainer = ViewBuilder.Make(manager.subScreens[6].transform, "Scroll/Content").transform;
        // Indices 7 and 8 each give the manager one input field: the referral e-mail and the
        // feedback message.
        manager.referalEmailAddressInputField = ViewBuilder.Make<InputField>(manager.subScreens[7].transform, "Email");
        manager.feedBackField = ViewBuilder.Make<InputField>(manager.subScreens[8].transform, "Message");
        manager.referalPointContainer = ViewBuilder.Make(manager.subScreens[9].transform, "Scroll/Content").transform;

        manager.enterPaytmNumber = ViewBuilder.Make(t, "EnterPaytmNumber");
        ViewBuilder.Make(t, "EnterPaytmNumber/Number", typeof(InputField));
        manager.enterPaytmNumber.SetActive(false);

        manager.progressBarImage = ViewBuilder.Make<Image>(t, "BarBg/Bar");
        // The bar starts empty, at fillAmount 0 on its 0 to 1 range.
        manager.progressBarImage.fillAmount = 0;

        manager.referalPointObj = Row("ReferralRow", "sr", "username", "rewardPoint", "date");
        manager.gameHistoryObj = Row("GameHistoryRow", "sr", "tableid", "gametype", "betvalue", "winloss", "date");
        // A transaction row gets ten Text children; status/Icon is made afterwards, so it sits
        // under the status Text.
        manager.transactionDataObj = Row("TransactionRow", "srno", "type", "amount", "orderId", "status", "time", "Amount", "Header_", "Header_small", "Date");
        ViewBuilder.Make(manager.transactionDataObj.transform, "status/Icon", typeof(Image));
        return root;
    }

    /// <summary>
    /// Makes a row template from the prefab with the given name and adds a Text at each path. For
    /// example, Row("ReferralRow", "sr", "username", "rewardPoint", "date") gives four Text
    /// children.
    /// </summary>
    static GameObject Row(string name, params string[] texts)
    {
        GameObject row = ViewBuilder.Prefab(name);
        foreach (string path in texts)
        {
            ViewBuilder.Make(row.transform, path, typeof(Text));
        }
        return row;
    }
}
