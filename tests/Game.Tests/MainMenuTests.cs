/*
 * Drives the start of the game end to end: each test boots a TestGame, with or without stored
 * credentials. It then polls with Until and checks screens, dialog texts and the request log in
 * game.Output. Press waits out the main menu's button lock before sending a menu event, because a
 * press during the lock is ignored; registration events go straight to RegistrationManager. Reboot
 * starts the scene again on the same TestGame, so a sign-in stored earlier carries over. Seed
 * makes a copy of the server's seed file with one setting changed, for tests of the app-version
 * reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The start (splash, sign-in, registration, the main menu's buttons and rooms) through GameStart's scene and the server stand-in.
public class MainMenuTests
{
    /// <summary>
    /// A mobile number and password the server accepts; the tests expect user id 1001 and a known
    /// profile name after signing in with them.
    /// </summary>
    const string Asha = "9876500001", AshaPassword = "asha1234";

    static void Press(MainMenuButtonEvent eventType)
    {
        // Without this wait, a press landing inside the lock would be dropped. The SETTINGS double
        // press in MainMenuButtonsOpenTheirScreensOrSayWhy relies on exactly that.
        Until(() => !Menu.IsButtonLock());
        Menu.HandleUiEvents(eventType);
    }

    static void Press(RegistrationButtonEvents eventType)
    {
        RegistrationManager.instance.HandleUiEvents(eventType);
    }

    static ScreenScript Find(ScreenType screenType)
    {
        // Screens that are hiding are skipped, so a screen on its way out does not count. The
        // result is null when no visible screen of that type exists.
        return UnityEngine.Object.FindObjectsOfType<ScreenScript>().FirstOrDefault(s => s.screenType == screenType && !s.IsHiding());
    }

    static void SignIn(string mobile, string password)
    {
        // Asserting the login screen first makes a sign-in tried from another screen fail here, at
        // the cause, rather than at a later check.
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        Type(RegistrationScreens.LOGIN, "Mobile", mobile);
        Type(RegistrationScreens.LOGIN, "Password", password);
        Press(RegistrationButtonEvents.LOGIN);
    }

    [Fact]
    public void NewPlayerSeesSplashThenLogin()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(ScreenType.SPLASH)));
        // The splash icon is identified by its sprite name.
        Assert.Equal("PriveRexLogo", Find(ScreenType.SPLASH).transform.Find("Icon").GetComponent<Image>().sprite.name);
        // With no stored credentials the splash gives way to the login screen, and the menu shows
        // the guest name.
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        Assert.Equal("Guest", Menu.userName.text);
    }

    [Fact]
    public void SignedInPlayerSeesMainMenuAndFetchedRecords()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        // barFill keeps the highest fill of the fetching screen's bar seen on any poll, and keeps
        // its last value once that screen is gone. The check after the loop therefore sees 1 only
        // if the bar reached full before the screen closed.
        float barFill = 0;
        Assert.True(Until(() =>
        {
            ScreenScript fetching = UnityEngine.Object.FindObjectsOfType<ScreenScript>().FirstOrDefault(s => s.screenType == ScreenType.FETCHING_DATA);
            barFill = fetching == null ? barFill : Math.Max(barFill, fetching.transform.Find("BarBg/Bar").GetComponent<Image>().fillAmount);
            // Polling stops when the fetched progress shows 12 point matches; the ?. keeps the
            // check false while totalMatches is still null.
            return GlobalGameManager.instance.GetPlayerPrgressData().totalMatches?[(int)GameType.POINT] == 12;
        }));
        Assert.Equal(1, barFill);
        Assert.True(SignedInAs("Asha Verma"));
        Assert.Equal("500", Menu.coinText.text);
        Assert.Equal("RUM1001", Menu.ReferralCodeText.text);
        Assert.StartsWith("Level : ", Menu.levelBar.transform.Find("Text").GetComponent<Text>().text);
        // The server log records each request as its method and path.
        Assert.Contains("POST /getSettings", game.Output);
    }

    [Fact]
    public void RegisterVerifiesTheOtpAndSignsIn()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        // ShowScreen takes the screen's enum value as a string, so REGISTER is passed as its
        // integer in text form.
        RegistrationManager.instance.ShowScreen("" + (int)RegistrationScreens.REGISTER);
        Type(RegistrationScreens.REGISTER, "UserName", "Kiran Rao");
        Type(RegistrationScreens.REGISTER, "Mobile", "9876511111");
        Type(RegistrationScreens.REGISTER, "Email", "kiran@mail.example");
        Type(RegistrationScreens.REGISTER, "Password", "kiran123");
        Press(RegistrationButtonEvents.REGISTER);
        Assert.True(Says("OTP sent"));
        Assert.True(Showing(RegistrationScreens.ENTER_OTP));
        Answer("ok");

        // The typed code is always wrong: if the server sent 111111, the test types 222222,
        // otherwise it types 111111.
        Type(RegistrationScreens.ENTER_OTP, "Otp", game.Otp("9876511111") == "111111" ? "222222" : "111111");
        Press(RegistrationButtonEvents.VERIFY_OTP);
        Assert.True(Says("Invalid OTP"));
        Answer("ok");

        Press(RegistrationButtonEvents.RE_SEND_OTP);
        // The resend is confirmed by the log holding the OTP line for that number twice, once per
        // send. game.Otp then returns the newer code, which verifies.
        Assert.True(Until(() => Regex.Matches(game.Output, "OTP for 9876511111").Count == 2));
        Type(RegistrationScreens.ENTER_OTP, "Otp", game.Otp("9876511111"));
        Press(RegistrationButtonEvents.VERIFY_OTP);
        Assert.True(SignedInAs("Kiran Rao"));
        Assert.True(GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified);
    }

    [Fact]
    public void LogInWithMobileAndChangePasswordFromTheProfile()
    {
        using TestGame game = new TestGame().Boot();
        // A wrong password must raise the error dialog and leave the login screen usable for a
        // second try.
        SignIn(Asha, "wrong");
        Assert.True(Says("Invalid mobile number or password"));
        Answer("ok");
        SignIn(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        // A successful sign-in stores the user id in prefs and marks the login type as Normal.
        Assert.Equal(1001, PlayerPrefsData.GetInt(PrefsKey.UserId, 0));
        Assert.Equal(LoginType.Normal, GlobalGameManager.instance.GetLoginType());

        Press(MainMenuButtonEvent.PLAYER_PROFILE);
        Assert.True(Until(() => PlayerProfileManager.instance != null));
        // The change password screen is reached from the profile, so the registration overlay
        // opens above it and closes after the submit.
        PlayerProfileManager.instance.OnClickOnChangePassword();
        Assert.True(Until(() => Showing(RegistrationScreens.CHANGE_PASSWORD)));
        Type(RegistrationScreens.CHANGE_PASSWORD, "OldPassword", AshaPassword);
        Type(RegistrationScreens.CHANGE_PASSWORD, "NewPassword", "asha5678");
        Press(RegistrationButtonEvents.SUBMIT);
        Assert.True(Says("Password changed successfully"));
        Assert.True(Until(() => !Showing(ScreenType.REGISTRATION)));
        // The new password is kept in the player's details after the change.
        Assert.Equal("asha5678", GlobalGameManager.instance.GetPlayerPersonalDetails().password);
    }

    [Fact]
    public void ForgotPasswordSetsANewOneWithTheOtp()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        RegistrationManager.instance.ShowScreen("" + (int)RegistrationScreens.FORGOT_PASSWORD);
        Type(RegistrationScreens.FORGOT_PASSWORD, "Mobile", Asha);
        Press(RegistrationButtonEvents.FORGOT_PASSWORD);
        Assert.True(Says("OTP sent"));
        Answer("ok");
        // Forgot password leads to the change password screen, filled here with an Otp field where
        // the profile route uses OldPassword.
        Assert.True(Showing(RegistrationScreens.CHANGE_PASSWORD));
        // The OTP is read from the server through game.Otp, since the test cannot receive it any
        // other way.
        Type(RegistrationScreens.CHANGE_PASSWORD, "Otp", game.Otp(Asha));
        Type(RegistrationScreens.CHANGE_PASSWORD, "NewPassword", "asha9999");
        Press(RegistrationButtonEvents.SUBMIT);
        Assert.True(Says("Password changed successfully"));
        Answer("ok");
        SignIn(Asha, "asha9999");
        Assert.True(SignedInAs("Asha Verma"));
    }

    [Fact]
    public void FacebookLoginSignsInOrIsCancelled()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        // With FACEBOOK_USER_ID unset, the social login reports a cancel. Setting it makes the
        // next attempt sign in, with that value kept as socialId.
        Press(RegistrationButtonEvents.LOGIN_WITH_FACEBOOK);
        Assert.True(Says("Facebook login cancelled"));
        Answer("ok");

        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "fb4242");
        Press(RegistrationButtonEvents.LOGIN_WITH_FACEBOOK);
        Assert.True(SignedInAs("Player 4242"));
        Assert.Equal(LoginType.Facebook, GlobalGameManager.instance.GetLoginType());
        Assert.Equal("fb4242", GlobalGameManager.instance.GetPlayerPersonalDetails().socialId);
    }

    /// <summary>
    /// Each block boots with stored credentials for a different account and checks one branch of
    /// the login reply. Blocked: yes opens a URL. Unverified: goes to OTP entry. Other device with
    /// no: stays a guest. Other device with yes after a manual sign-in: sends updateDevice and
    /// stores the id. Referral: credits 150 coins. Stale password: shows Authorization failed.
    /// </summary>
    [Fact]
    public void LoginReplyBranchesAtTheStart()
    {
        // Each using block disposes its TestGame before the next boot, so the accounts do not
        // share a session.
        using (TestGame game = new TestGame().Boot("9876500002", "block1234"))
        {
            Assert.True(Says("obstructed by administrator"));
            Answer("yes");
            Assert.Contains("OPEN URL", game.Output);
        }
        using (TestGame game = new TestGame().Boot("9876500003", "verify1234"))
        {
            Assert.True(Until(() => Showing(RegistrationScreens.ENTER_OTP)));
            Type(RegistrationScreens.ENTER_OTP, "Otp", game.Otp("9876500003"));
            Press(RegistrationButtonEvents.VERIFY_OTP);
            Assert.True(SignedInAs("New Player"));
        }
        using (TestGame game = new TestGame().Boot("9876500005", "device1234"))
        {
            Assert.True(Says("already used on a different device"));
            Answer("no");
            Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
            Assert.Equal("Guest", Menu.userName.text);
        }
        using (TestGame game = new TestGame().Boot())
        {
            SignIn("9876500005", "device1234");
            Assert.True(Says("already used on a different device"));
            Answer("yes");
            Assert.True(SignedInAs("Meena Das"));
            Assert.Contains("POST /updateDevice", game.Output);
            Assert.Equal(1005, PlayerPrefsData.GetInt(PrefsKey.UserId, 0));
            // After the device update, the stored sign-in must survive a reboot without the dialog
            // coming back.
            Reboot(game);
            Assert.Equal("Meena Das", Menu.userName.text);
        }
        using (TestGame game = new TestGame().Boot("9876500004", "refer1234"))
        {
            Assert.True(Until(() => Menu.coinText.text == "150"));
            Assert.Contains("POST /updateReferToBalance", game.Output);
        }
        using (TestGame game = new TestGame().Boot(Asha, "stale"))
        {
            Assert.True(Says("Authorization failed"));
            Assert.True(Showing(RegistrationScreens.LOGIN));
        }
    }

    [Fact]
    public void LogOutReturnsToLogin()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        // Waiting for level 2 makes sure the fetched level was applied, so the reset to level 1
        // after logging out is a real change.
        Assert.True(Until(() => Menu.levelBar.transform.Find("Text").GetComponent<Text>().text == "Level : 2"));
        Until(() => !Menu.IsButtonLock());
        Menu.OnClickOnLogOut();
        Assert.True(Says("Are you sure you want to logout?"));
        Answer("yes");
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        Assert.Equal("Guest", Menu.userName.text);
        // Logging out drops the OTP flag and resets the level bar's text and fill to their guest
        // values.
        Assert.False(GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified);
        Assert.Equal("Level : 1", Menu.levelBar.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(0, Menu.levelBar.transform.Find("Bar").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensOrSayWhy()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        // Closing the login popup leaves a guest on the main menu, where buttons that need an
        // account must ask for a sign-in.
        Press(RegistrationButtonEvents.ClOSE_POPUP);
        Press(MainMenuButtonEvent.ADD_CASH);
        Assert.True(Says("Please login to continue"));
        // Answering no to the sign-in prompt opens registration rather than login.
        Answer("no");
        Assert.True(Until(() => Showing(RegistrationScreens.REGISTER)));
        RegistrationManager.instance.ShowScreen("" + (int)RegistrationScreens.LOGIN);
        SignIn(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));

        foreach (MainMenuButtonEvent eventType in new[] { MainMenuButtonEvent.GAME, MainMenuButtonEvent.TURNAMENT, MainMenuButtonEvent.TOURNAMENT })
        {
            Press(eventType);
            Assert.True(Says("Coming Soon"));
            Answer("ok");
        }
        foreach (MainMenuButtonEvent eventType in new[] { MainMenuButtonEvent.UPDATE_APP, MainMenuButtonEvent.HELP, MainMenuButtonEvent.SUPPORT_BUTTON })
        {
            // Counting "OPEN URL" lines before and after each press proves that each of these
            // buttons opens exactly one URL.
            int opened = Regex.Matches(game.Output, "OPEN URL").Count;
            Press(eventType);
            Assert.Equal(opened + 1, Regex.Matches(game.Output, "OPEN URL").Count);
        }
        // Each pair is a button and the screen it toggles: one press must open the screen and a
        // second press must close it.
        var toggled = new[]
        {
            (MainMenuButtonEvent.SETTINGS, ScreenType.SETTINGS), (MainMenuButtonEvent.ADD_CASH, ScreenType.PAYMENT),
            (MainMenuButtonEvent.SELECT_TABLE, ScreenType.TABLE_SELECTION), (MainMenuButtonEvent.CARD_BUTTON, ScreenType.CARD_SELECTION),
            (MainMenuButtonEvent.FORTUNE_WHEEL, ScreenType.FORTUNE_WHEEL), (MainMenuButtonEvent.IDENTITY, ScreenType.IDENTITY_SCREEN),
            (MainMenuButtonEvent.AMBIENCE, ScreenType.AMBIENCE), (MainMenuButtonEvent.COUPON, ScreenType.COUPON_SCREEN),
            (MainMenuButtonEvent.LEADERBOARD, ScreenType.LEADERBOARD), (MainMenuButtonEvent.PRIVATE_TABLE, ScreenType.PRIVATE_ROOM),
        };
        foreach ((MainMenuButtonEvent eventType, ScreenType screenType) in toggled)
        {
            Press(eventType);
            Assert.True(Until(() => Showing(screenType)), eventType + " opens " + screenType);
            Press(eventType);
            Assert.True(Until(() => !Showing(screenType)), eventType + " closes " + screenType);
        }

        Press(MainMenuButtonEvent.SETTINGS);
        // The second call bypasses Press, so it lands while the lock from the first is still on.
        // After a second of frames the screen must still be open, since a press that went through
        // would have closed it.
        Menu.HandleUiEvents(MainMenuButtonEvent.SETTINGS);
        StandIn.Player.RunFor(1);
        Assert.True(Showing(ScreenType.SETTINGS), "the second press falls in the button lock");

        foreach (MainMenuButtonEvent eventType in new[] { MainMenuButtonEvent.PLAYER_PROFILE, MainMenuButtonEvent.Withdrawl, MainMenuButtonEvent.Transaction })
        {
            // HOME first each time, so each of these buttons is tested from the main menu and must
            // open the profile.
            Press(MainMenuButtonEvent.HOME);
            Assert.True(Until(() => Showing(ScreenType.MAIN_MENU)));
            Press(eventType);
            Assert.True(Until(() => Showing(ScreenType.PLAYER_PROFILE)), eventType + " opens the profile");
        }
        Press(MainMenuButtonEvent.ROOMS);
        Assert.True(Until(() => Showing(ScreenType.ROOM_SELECTION)));
        Press(MainMenuButtonEvent.CREATE_ROOM);
        // CREATE_ROOM keeps the room selection screen and leaves IsRoomJoiner false, unlike
        // JOIN_ROOM below.
        Assert.True(Until(() => Showing(ScreenType.ROOM_SELECTION) && !GlobalGameManager.IsRoomJoiner));

        Press(MainMenuButtonEvent.QUIT_GAME);
        Assert.True(Says("Do you really want to exit?"));
        Answer("yes");
        Assert.True(StandIn.Player.IsQuitting);
    }

    [Fact]
    public void PlayNowAndJoinRoomLoadTheGameScene()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        Press(MainMenuButtonEvent.PLAY_NOW);
        // The game scene is found by the name Instantiate gives the GamePlay prefab's clone.
        Assert.True(Until(() => GameObject.Find("GamePlay(Clone)") != null));
        Assert.Equal(GameMode.ONLINE, GlobalGameManager.instance.GetGameMode());

        // Reboot returns to a signed-in main menu, so JOIN_ROOM starts from the same state
        // PLAY_NOW did.
        Reboot(game);
        Press(MainMenuButtonEvent.JOIN_ROOM);
        Assert.True(Until(() => GameObject.Find("GamePlay(Clone)") != null));
        Assert.True(GlobalGameManager.IsRoomJoiner);
        Assert.Equal(GameMode.PLAY_WITH_FRIENDS, GlobalGameManager.instance.GetGameMode());
    }

    static void Reboot(TestGame game)
    {
        // Reset clears the running scene. Boot with no credentials then relies on what the earlier
        // sign-in stored, and the wait passes only once the main menu shows a name other than
        // Guest.
        StandIn.Player.Reset();
        game.Boot();
        Assert.True(Until(() => Showing(ScreenType.MAIN_MENU) && Menu.userName.text != "Guest", 15));
    }

    static Button Room(string title)
    {
        // Matches a row by its Title text; the result is null while the list has not yet been
        // built.
        return MainMenuRoomHandller.instance.roomsContainer.gameObject.GetComponentsInChildren<Button>().FirstOrDefault(b => b.transform.Find("Title").GetComponent<Text>().text == title);
    }

    [Fact]
    public void RoomsListStartsTheChosenRoom()
    {
        using TestGame game = new TestGame().Boot();
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        Press(RegistrationButtonEvents.ClOSE_POPUP);
        Press(MainMenuButtonEvent.HOME);
        Assert.True(Until(() => MainMenuRoomHandller.instance != null));
        // Switching to ONLINE mode fills the rooms container, and the test expects exactly four
        // rows there.
        MainMenuRoomHandller.instance.OnChangeMode((int)GameMode.ONLINE);
        Assert.True(Until(() => Room("Points 10") != null));
        Assert.Equal(4, MainMenuRoomHandller.instance.roomsContainer.childCount);
        Room("Points 10").onClick.Invoke();
        // A guest clicking a room is asked to sign in, and yes leads to the login screen.
        Assert.True(Says("Please login to continue"));
        Answer("yes");
        Assert.True(Until(() => Showing(RegistrationScreens.LOGIN)));
        SignIn(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));

        MainMenuRoomHandller.instance.OnChangeMode((int)GameMode.ONLINE);
        Assert.True(Until(() => Room("Points 10000") != null));
        Room("Points 10000").onClick.Invoke();
        // A room whose entry needs more coins than the account holds is refused. Answering no
        // keeps the list, so another row can still be clicked.
        Assert.True(Says("You don't have enough coins"));
        Answer("no");
        Room("Points 10").onClick.Invoke();
        Assert.True(Until(() => GameObject.Find("GamePlay(Clone)") != null));
        // The room that starts is the one clicked, recorded with its id and mode in
        // GlobalGameManager.
        Assert.Equal("R1", GlobalGameManager.instance.GetRoomDetails().roomId);
        Assert.Equal(GameMode.ONLINE, GlobalGameManager.instance.GetGameMode());
    }

    static string Seed(string key, string value)
    {
        // The base seed is read from the test output folder, and only the named key under settings
        // is replaced.
        JObject seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        seed["settings"][key] = value;
        // Each call writes its own uniquely named temp file, so the two boots below never see each
        // other's change.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.WriteAllText(file, seed.ToString());
        return file;
    }

    [Fact]
    public void AppVersionReplyAsksToUpdateOrQuitsForMaintenance()
    {
        // The maintenance flag in the seed is spelled "maintainance", and the reply is honoured on
        // boot: one dialog, then the app quits.
        using (TestGame game = new TestGame(Seed("maintainance", "Yes")).Boot(Asha, AshaPassword))
        {
            Assert.True(Says("under maintenance"));
            Answer("ok");
            Assert.True(StandIn.Player.IsQuitting);
        }
        // A server version higher than the app's asks to update; yes opens a URL and then quits.
        using (TestGame game = new TestGame(Seed("version", "9.9")).Boot(Asha, AshaPassword))
        {
            Assert.True(Says("New app version found"));
            Answer("yes");
            Assert.True(Until(() => StandIn.Player.IsQuitting));
            Assert.Contains("OPEN URL", game.Output);
        }
    }

    [Fact]
    public void CardTableAndAmbienceChoicesAndOtherSessions()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        GlobalGameManager.instance.SetCardBackStyle(2);
        GlobalGameManager.instance.SetCardFrontStyle(1);
        PlayerPrefsData.SaveData(PrefsKey.SelectedTableIndex, 2);
        PlayerPrefsData.SaveData(PrefsKey.SelectedAmbienceIndex, 1);
        // The icons are built from the prefs just saved, and each sprite name ends in the stored
        // index, e.g. table index 2 gives "Table2".
        Menu.SetTableImageIcon();
        Menu.SetAmbienceIcon();
        Assert.Equal("Table2", Menu.TableSelected.sprite.name);
        Assert.Equal("Ambience1", Menu.AmbienceSelected.sprite.name);

        // The server answers each table id in the comma list on its own, so two ids give two
        // "Table not found" replies.
        Menu.CloseOtherSessions("3005", "7001,7002");
        Assert.True(Until(() => Regex.Matches(game.Output, "\"Table not found\"").Count == 2));

        // Quitting before the reboot makes the card style checks read what was stored, not the
        // live values.
        Application.Quit();
        Reboot(game);
        Assert.Equal(2, GlobalGameManager.instance.GetCardBackIndex());
        Assert.Equal(1, GlobalGameManager.instance.GetCardFrontIndex());
    }

    [Fact]
    public void LayerSweepReturnCodes()
    {
        using TestGame game = new TestGame().Boot(Asha, AshaPassword);
        Assert.True(SignedInAs("Asha Verma"));
        // DestroyOldScreens is private, so it is reached by reflection and called on LAYER_2 with
        // "" and false as its last two arguments. Its int result is what this test checks.
        MethodInfo sweep = typeof(MainMenuController).GetMethod("DestroyOldScreens", BindingFlags.NonPublic | BindingFlags.Instance);
        Func<ScreenType, bool, int> Sweep = (screenType, isShow) => (int)sweep.Invoke(Menu, new object[] { UIScreenLayers.LAYER_2, screenType, isShow, "", false });

        // The trace: an empty layer gives 2. With SETTINGS shown, sweeping for SETTINGS gives 0
        // and keeps it. Sweeping for PAYMENT gives 1 and removes SETTINGS. The layer is then empty
        // again, giving 2.
        Assert.Equal(2, Sweep(ScreenType.SETTINGS, true));
        Menu.ToggleScreen(ScreenType.SETTINGS, true);
        Assert.Equal(0, Sweep(ScreenType.SETTINGS, true));
        Assert.Equal(1, Sweep(ScreenType.PAYMENT, true));
        Assert.True(Find(ScreenType.SETTINGS) == null);
        Assert.Equal(2, Sweep(ScreenType.PAYMENT, true));

        Menu.ToggleScreen(ScreenType.LEADERBOARD, true);
        Menu.ToggleScreen(ScreenType.SETTINGS, true);
        // Toggling LEADERBOARD and then SETTINGS must leave only one child in the layer.
        Assert.True(Until(() => Showing(ScreenType.SETTINGS) && Menu.screenLayer[(int)UIScreenLayers.LAYER_2].childCount == 1));
        // Sweeping with isShow false for the screen that is shown returns 0, and the layer then
        // empties over the following frames.
        Assert.Equal(0, Sweep(ScreenType.SETTINGS, false));
        Assert.True(Until(() => Menu.screenLayer[(int)UIScreenLayers.LAYER_2].childCount == 0));
    }
}
