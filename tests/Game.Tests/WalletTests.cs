using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Add cash, fortune wheel, leaderboard and identity through GameStart's scene and the server stand-in.
public class WalletTests
{
    /// <summary>
    /// Phone number and password of the seeded user that most tests sign in as.
    /// </summary>
    const string Asha = "9876500001", AshaPassword = "asha1234";

    static T Open<T>(MainMenuButtonEvent button) where T : Component
    {
        // The result of this wait is not asserted; the event is sent either way.
        Until(() => !Menu.IsButtonLock());
        Menu.HandleUiEvents(button);
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<T>() != null));
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static int Count(TestGame game, string text)
    {
        // Escaping makes the phrase match literally, so dots, braces or quotes in log text are not
        // read as regex syntax.
        return Regex.Matches(game.Output, Regex.Escape(text)).Count;
    }

    static string Seed(Action<JObject> change)
    {
        // The seed is read afresh on each call, so every edit applies to a clean copy and one
        // game's changes never carry into another.
        JObject seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        change(seed);
        // A new GUID names each file, so repeated or parallel runs do not overwrite each other's
        // seed.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.WriteAllText(file, seed.ToString());
        return file;
    }

    [Fact]
    public void AddCashOpensThePaymentPageAddsTheBonusOnceTheWalletIsCreditedAndCancelCloses()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        PaymentManager payment = Open<PaymentManager>(MainMenuButtonEvent.ADD_CASH);
        // Empty and non-numeric amounts share one message, while 9 gets the minimum-amount
        // message; each dialog is answered before the next try.
        foreach ((string amount, string message) in new[] { ("", "Please enter valid amount"), ("ten", "Please enter valid amount"), ("9", "at least 10") })
        {
            payment.amountField.text = amount;
            payment.OnClickOnPurchase();
            Assert.True(Says(message));
            Answer("ok");
        }

        // Closing the web view without paying still refetches user records, so the count reaches
        // 2.
        payment.DestroyWebView();
        Assert.True(Until(() => Count(game, "Fetching user records") == 2 && Showing(ScreenType.MAIN_MENU)));

        payment.amountField.text = "50";
        payment.OnClickOnPurchase();
        // The payment URL carries a generated order id, the user id 1001, a 0 and the amount 50.
        Assert.Matches("OPEN URL http://203.0.113.10/PhpApis/index.php/Register/payupi/ORD\\w+/1001/0/50", game.Output);
        payment.DestroyWebView();
        // With no credit on the wallet, closing makes a login request and no AddBonus call.
        Assert.True(Until(() => Count(game, "requestCode = Login") == 1));
        Assert.Equal(0, Count(game, "AddBonus"));

        // Once the wallet holds the 50, closing refetches records, posts AddBonus for the same
        // amount and the coin text reaches 550.
        GameServer.Server.CreditWallet("1001", 50m);
        payment.DestroyWebView();
        Assert.True(Until(() => Count(game, "Fetching user records") == 3 && Menu.coinText.text == "550"));
        Assert.Contains("Sending request AddBonus data = {\"userId\":\"1001\",\"amount\":\"50\"}", game.Output);
        Assert.Contains("POST /bonusAdd -> 200", game.Output);

        payment.OnClickOnCancelPurchase();
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<PaymentManager>() == null));
        // The bonus shows up as the first transaction row, with its type and amount.
        Transform rows = Open<PlayerProfileManager>(MainMenuButtonEvent.Transaction).transactionDataContainer;
        Assert.True(Until(() => rows.childCount > 0));
        Assert.Equal(("Referal bonus", "50"), (rows.GetChild(0).Find("type").GetComponent<Text>().text, rows.GetChild(0).Find("amount").GetComponent<Text>().text));
    }

    [Fact]
    public void FortuneWheelSpinsOnceADayAndPaysTheChosenColumn()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        FortuneWheelScript fortuneWheel = Open<FortuneWheelScript>(MainMenuButtonEvent.FORTUNE_WHEEL);
        Assert.True(Until(() => fortuneWheel.remainingTimeText.text == "Spin is Available"));
        // The wheel has 15 segments, each with a child Text holding its prize.
        string[] columns = Enumerable.Range(0, 15).Select(i => fortuneWheel.wheel.GetChild(i).Find("Text").GetComponent<Text>().text).ToArray();
        Assert.Equal("0 10 20 50 0 100 5 25 0 200 15 30 0 75 500", string.Join(" ", columns));

        // Seeding Unity's random generator with 1 fixes the segment the spin stops on, so the test
        // can expect the 50-coin prize.
        UnityEngine.Random.InitState(1);
        fortuneWheel.OnClickOnButton("spin");
        StandIn.Player.RunFor(4.5f);
        // No reward request is sent before the win message appears; it has been logged by the time
        // the message is checked.
        Assert.DoesNotContain("AddRewardCoins", game.Output);
        Assert.True(Says("Congratulations! You won 50 coins"));
        Assert.Contains("Sending request AddRewardCoins data = {\"userId\":\"1001\",\"coins\":\"50\"}", game.Output);
        Answer("ok");
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<FortuneWheelScript>() == null && Menu.coinText.text == "550"));

        fortuneWheel = Open<FortuneWheelScript>(MainMenuButtonEvent.FORTUNE_WHEEL);
        // After a spin the wheel shows a countdown just under 24 hours instead of offering a spin.
        Assert.True(Until(() => fortuneWheel.remainingTimeText.text.StartsWith("Please come back after 23:59:")));
        // Neither a console key press nor three seconds of play resets the countdown, and a second
        // spin leaves the wheel's angles unchanged.
        Table.Console("key A");
        StandIn.Player.RunFor(3);
        Assert.StartsWith("Please come back after 23:59:", fortuneWheel.remainingTimeText.text);
        Vector3 angles = fortuneWheel.wheel.eulerAngles;
        fortuneWheel.OnClickOnButton("spin");
        StandIn.Player.RunFor(1);
        Assert.Equal(angles, fortuneWheel.wheel.eulerAngles);
    }

    static string Row(Transform row)
    {
        // Joins rank, name and winnings, and adds "outlined" when the row's Outline is enabled,
        // which marks the signed-in player's row.
        return string.Join(" ", new[] { "sr", "name", "winnings" }.Select(n => row.Find(n).GetComponent<Text>().text)) + (row.GetComponent<Outline>().enabled ? " outlined" : "");
    }

    [Fact]
    public void LeaderboardRanksTheWinnersOrSaysWhyNot()
    {
        // Marks the first row of the fifth seeded user as a loss; the board then lists two
        // players, with user 1001 outlined at rank 2.
        using (TestGame game = new TestGame(Seed(seed => seed["users"][4]["rows"][0]["win"] = false)).Boot(Asha, AshaPassword))
        {
            Assert.True(SignedInAs("Asha Verma"));
            LeaderboardScreen leaderboard = Open<LeaderboardScreen>(MainMenuButtonEvent.LEADERBOARD);
            Assert.True(Until(() => leaderboard.container.childCount > 0));
            Assert.Equal(new[] { "1 1004 150", "2 1001 80 outlined" }, Enumerable.Range(0, leaderboard.container.childCount).Select(i => Row(leaderboard.container.GetChild(i))));
        }
        // Removing every user's rows leaves nothing to rank, so the screen reports it in a dialog
        // instead of building rows.
        using (TestGame game = new TestGame(Seed(seed => seed["users"].ToList().ForEach(user => ((JObject)user).Remove("rows")))).Boot(Asha, AshaPassword))
        {
            Assert.True(SignedInAs("Asha Verma"));
            Open<LeaderboardScreen>(MainMenuButtonEvent.LEADERBOARD);
            Assert.True(Says("No records found"));
        }
    }

    [Fact]
    public void IdentitySubmitsAadhaarAndPanWithGalleryImages()
    {
        using TestGame game = new TestGame().Boot("9876500004", "refer1234");
        Assert.True(SignedInAs("Ravi Kumar"));
        DummyIDVerification identity = Open<DummyIDVerification>(MainMenuButtonEvent.IDENTITY);
        Assert.True(Until(() => identity.adharStatus.text == "Not Submitted" && identity.panStatus.text == "Not Submitted"));
        Assert.Null(identity.adharFront.texture);

        // A generated 8x8 PNG written to a temp file serves as the gallery image.
        string photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        File.WriteAllBytes(photo, new Texture2D(8, 8).EncodeToPNG());
        // Submits document 0 (Aadhaar) or 1 (PAN), expects the given dialog message and dismisses
        // it.
        Action<int, string> submit = (index, message) =>
        {
            identity.OnSubmitID(index);
            Assert.True(Says(message));
            Answer("ok");
        };
        // Picks an image slot, then hands the file path to the gallery callback; slots 0 and 1 are
        // the Aadhaar front and back, and 2 is the PAN image.
        Action<int> upload = index =>
        {
            identity.OnClickOnUploadImage(index);
            identity.OnImageLoadedFromGallary(photo);
        };

        // Checks run in order: name, then number, then images; one Aadhaar image out of two still
        // fails.
        submit(0, "Please enter valid name");
        identity.adharName.text = "Ravi Kumar";
        identity.adharNumber.text = "4321";
        submit(0, "Please enter valid Aadhaar number");
        identity.adharNumber.text = "432143214321";
        submit(0, "Please upload all Aadhaar images");
        upload(0);
        Texture chosen = identity.adharFront.texture;
        Assert.Equal(8, chosen.width);
        submit(0, "Please upload all Aadhaar images");
        upload(1);
        submit(0, "kyc added succesfully");
        // After submitting, the status turns Pending and the images reload from the server, so the
        // front texture is a new object of the same width.
        Assert.True(Until(() => identity.adharStatus.text == "Pending" && identity.adharFront.texture != chosen && identity.adharBack.texture != null));
        Assert.Equal(8, identity.adharFront.texture.width);
        Assert.Contains("GET /PhpApis/uploads/kyc_1004_aadhaar_back.png -> 200", game.Output);
        // The request body carries the chosen image bytes in Base64.
        Assert.Contains("\"aadharFrontImg\":\"" + Convert.ToBase64String(File.ReadAllBytes(photo)) + "\"", game.Output);

        submit(1, "Please enter valid name");
        identity.panName.text = "Ravi Kumar";
        identity.panNumber.text = "ABCDE12345";
        submit(1, "Please enter valid PAN number");
        identity.panNumber.text = "ABCDE1234F";
        submit(1, "Please upload a PAN image");
        upload(2);
        chosen = identity.panFront.texture;
        submit(1, "kyc added succesfully");
        // PAN needs only one image, and it also reloads from the server after submitting.
        Assert.True(Until(() => identity.panStatus.text == "Pending" && identity.panFront.texture != chosen && identity.panFront.texture.width == 8));
    }
}
