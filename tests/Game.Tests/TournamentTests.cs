using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The tournament screen's list, details, registration, winners and play through GameStart's scene and the server stand-in.
public class TournamentTests
{
    static TournamentManager Manager => TournamentManager.instance;

    static TestGame Open(string mobile = "9876500001", string password = "asha1234", string seedFile = null)
    {
        TestGame game = new TestGame(seedFile).Boot(mobile, password);
        Assert.True(Until(() => Showing(ScreenType.MAIN_MENU) && !Showing(ScreenType.FETCHING_DATA)));
        Menu.ToggleScreen(ScreenType.TOURNAMENT, true);
        // Waits until the list holds at least one row and loading is hidden, so every test starts
        // on a filled list.
        Assert.True(Until(() => Manager != null && Manager.container.childCount > 0 && !Showing(ScreenType.LOADING)));
        return game;
    }

    static void OpenRow(string title)
    {
        // Finds the row by its Name text and invokes its button; First throws if no row has that
        // title. The short run lets the details panel settle.
        Children(Manager.container).First(row => Text(row, "Name") == title).GetComponent<Button>().onClick.Invoke();
        Assert.True(Until(() => !Showing(ScreenType.LOADING)));
        StandIn.Player.RunFor(0.3f);
    }

    static Transform[] Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();

    static string Text(Transform parent, string path) => parent.Find(path).GetComponent<Text>().text;

    static string Detail(string path) => Text(Manager.tournamentDetailsPanel.transform, path);

    static string Button => Manager.tournamentButton.activeSelf ? Manager.tournamentButtonText.text : null;

    static void Press(string eventName)
    {
        // Waits for the menu's button lock to clear and ignores a time-out, then gives the press
        // one frame to take effect.
        Until(() => !Menu.IsButtonLock());
        Manager.OnClickOnButton(eventName);
        StandIn.Player.Frame();
    }

    /// <summary>
    /// The trailing space keeps a path from also matching any longer path that starts with it.
    /// </summary>
    static int Requests(TestGame game, string path) => Regex.Matches(game.Output, "POST " + path + " ").Count;

    static string[] Ranks => Children(Manager.winnersListContainer).Select(row => Text(row, "Rank")).ToArray();

    [Fact]
    public void OpeningListsRegisteredThenTournaments()
    {
        using TestGame game = Open();
        int registered = game.Output.IndexOf("POST /getTournamentListByUserId ");
        // The user's registered list must be requested before the full list. The fourth row shows
        // entry 30, two players and prize 800.
        Assert.True(registered >= 0 && registered < game.Output.IndexOf("POST /getTournaments "));
        Assert.Equal(new[] { "Morning Cup", "High Roller", "Lunch Cup", "Evening Cup", "Weekly Final" }, Children(Manager.container).Select(row => Text(row, "Name")));
        Transform evening = Manager.container.GetChild(3);
        Assert.Equal(new[] { "30", "2", "800" }, new[] { "Entry/Text", "Players/Text", "Prize/Text" }.Select(path => Text(evening, path)));
        Assert.True(Manager.tournamentListPanel.activeSelf && !Manager.tournamentDetailsPanel.activeSelf);
    }

    [Fact]
    public void RowOpensDetailsWithTickingCountdown()
    {
        using TestGame game = Open();
        OpenRow("Weekly Final");
        Assert.Equal("Weekly Final", Detail("Heading/Title"));
        Assert.Equal(("Status : Ended", "See Winners"), (Manager.tournamentStatusText.text, Button));
        // An ended tournament opens with no time request. One still counting down fetches the
        // server time once, and its countdown text changes within about a second.
        Assert.Equal(0, Requests(game, "/getCurrentTime"));
        Manager.OnClickOnBackButton();
        OpenRow("Lunch Cup");
        Assert.Equal(1, Requests(game, "/getCurrentTime"));
        Assert.Equal(("Status : Waiting to start game", null), (Manager.tournamentStatusText.text, Button));
        string remaining = Manager.tournamentRemainingTimeText.text;
        StandIn.Player.RunFor(1.1f);
        Assert.NotEqual(remaining, Manager.tournamentRemainingTimeText.text);
    }

    [Fact]
    public void RegisterNeedsBalanceThenUnRegisters()
    {
        using TestGame game = Open();
        OpenRow("High Roller");
        // Without enough balance, no registration request is sent. The Morning Cup entry moves the
        // wallet from 500 to 450 in both the stored details and the menu text, and unregistering
        // returns it to 500.
        Manager.OnClickOnTournamentButton();
        Assert.True(Says("You don't have sufficient balance to Register"));
        Assert.Equal(0, Requests(game, "/tournamentRegistration"));
        Answer("ok");
        Manager.OnClickOnBackButton();
        OpenRow("Morning Cup");
        Manager.OnClickOnTournamentButton();
        Assert.True(Says("Registration Success"));
        Assert.Equal(("450", "450", "UnRegister"), (GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet, Menu.coinText.text, Button));
        Answer("ok");
        Manager.OnClickOnTournamentButton();
        Assert.True(Says("Successfully Unregistered"));
        Assert.Equal(("500", "500", "Register"), (GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet, Menu.coinText.text, Button));
    }

    [Fact]
    public void WinnersPageByThirtyAndAreReused()
    {
        using TestGame game = Open();
        OpenRow("Weekly Final");
        Manager.OnClickOnTournamentButton();
        // Winners come thirty to a page. Prev on the first page stays put, next shows ranks 31 to
        // 35, and a further next stays on that last page of five. Reopening shows rank 1 with
        // still one winnerList request, so the rows are reused.
        Assert.True(Until(() => Manager.tournamentWinnerPopUp.activeSelf && Ranks.Length == 30));
        Assert.Equal(("1", "Player 01"), (Ranks[0], Text(Manager.winnersListContainer.GetChild(0), "Name")));
        Press("prev");
        Assert.Equal("1", Ranks[0]);
        Press("next");
        Assert.Equal(Enumerable.Range(31, 5).Select(i => "" + i), Ranks);
        Press("next");
        Assert.Equal(5, Ranks.Length);
        Press("prev");
        Assert.Equal(30, Ranks.Length);
        Manager.OnClickOnBackButton();
        Manager.OnClickOnTournamentButton();
        StandIn.Player.Frame();
        Assert.Equal(("1", 1), (Ranks[0], Requests(game, "/winnerList")));
    }

    [Fact]
    public void RefreshRereadsThenBackClosesLayerByLayer()
    {
        using TestGame game = Open();
        OpenRow("Morning Cup");
        Assert.Equal("Registered Users : 1/60", Detail("Status/RegisteredUsers"));
        // A second user registers directly on the server. Refresh then rereads the details,
        // showing two of sixty and a second time request.
        new HttpClient().PostAsync(System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/tournamentRegistration", new StringContent("{\"userId\":1004,\"tournamentId\":\"T1\"}")).Wait();
        Press("refresh");
        Assert.True(Until(() => Detail("Status/RegisteredUsers") == "Registered Users : 2/60" && Requests(game, "/getCurrentTime") == 2));
        Manager.OnClickOnBackButton();
        OpenRow("Weekly Final");
        Manager.OnClickOnTournamentButton();
        Assert.True(Until(() => Manager.tournamentWinnerPopUp.activeSelf));
        // Back closes the winners popup, then the details, then the list, and finally the
        // tournament screen, after which the manager instance is gone.
        Manager.OnClickOnBackButton();
        Assert.True(!Manager.tournamentWinnerPopUp.activeSelf && Manager.tournamentDetailsPanel.activeSelf);
        Manager.OnClickOnBackButton();
        Assert.True(!Manager.tournamentDetailsPanel.activeSelf && Manager.tournamentListPanel.activeSelf);
        Manager.OnClickOnBackButton();
        Assert.True(Until(() => Manager == null));
    }

    [Fact]
    public void PlayLoadsTheGameInTournamentMode()
    {
        using TestGame game = Open();
        OpenRow("Evening Cup");
        Assert.Equal("PLAY", Button);
        Manager.OnClickOnTournamentButton();
        // PLAY loads the GamePlay scene with room data in tournament mode for T4, with the row's
        // two players and entry 30.
        Assert.True(Until(() => GlobalGameManager.instance.GetSceneName() == GameScenes.GamePlay && GameObject.Find("GamePlay(Clone)") != null));
        RoomData room = GlobalGameManager.instance.GetRoomDetails();
        Assert.Equal((GameMode.TOURNAMENT, "T4", "2", GameType.BEST_OF, "30"), (room.gameMode, room.roomId, room.playersCount, room.gameType, room.requireAmountForEntry));
    }

    // Each phase of UpdateTournamentStatus and each format of GetRemainingTimeToShow, as the details show them.
    [Theory]
    [InlineData("9876500001", "Morning Cup", "Status : Registration", @"01:59:\d\d", @"Registrations will close in  01:49:\d\d", "Register")]
    [InlineData("9876500001", "Two Days", "Status : Registration", @"2:11:04:\d\d", @"Registrations will close in  2:10:54:\d\d", "UnRegister")]
    [InlineData("9876500001", "Lunch Cup", "Status : Waiting to start game", @"00:07:\d\d", @"Registrations are closed now, Tournament is starting in  00:07:\d\d", null)]
    [InlineData("9876500001", "Evening Cup", "Status : Running", "Running", @"Entrty will close in 00:17:\d\d", "PLAY")]
    [InlineData("9876500001", "Old Cup", "Status : Waiting", "Waiting", "Waiting", null)]
    [InlineData("9876500001", "Round Two", "Status : Waiting", @"00:29:\d\d", @"Next round starting in 00:29:\d\d", null)]
    [InlineData("9876500001", "Weekly Final", "Status : Ended", "Ended", "This tournament is ended", "See Winners")]
    [InlineData("9876500004", "Lunch Cup", "Status : Waiting to start game", @"00:07:\d\d", "You have not registered to this tournament registration time is ended please join other tournaments", null)]
    [InlineData("9876500004", "Evening Cup", "Status : Running", "Running", "You have not registered to this tournament registration time is ended please join other tournaments", null)]
    public void DetailsShowEachPhase(string mobile, string title, string status, string remaining, string description, string button)
    {
        string seedFile = Path.Combine(Path.GetDirectoryName(typeof(GameServer.Server).Assembly.Location), "seed.json");
        JObject seed = JObject.Parse(File.ReadAllText(seedFile));
        // Adds three tournaments registered by user 1001, written to a temp file the server starts
        // from. Two Days starts in 3545 minutes, which is 2 days 11 hours 5 minutes, shown as
        // 2:11:04 once seconds pass. Its registration closes ten minutes earlier, as with Morning
        // Cup's 01:59 and 01:49. Old Cup began an hour ago in round one and shows Waiting, while
        // Round Two counts down to its next round.
        foreach (var (name, minutes, round) in new[] { ("Two Days", 3545, 1), ("Old Cup", -60, 1), ("Round Two", 30, 2) })
        {
            seed["tournaments"].Value<JArray>().Add(new JObject { ["tournamentId"] = name, ["tournamentName"] = name, ["entryFees"] = 10, ["winnerPrice"] = 100, ["roundDuration"] = 20,
                ["maxPlayerInTournament"] = 60, ["startsInMinutes"] = minutes, ["currentRound"] = round, ["registered"] = new JArray(1001) });
        }
        seedFile = Path.GetTempFileName();
        File.WriteAllText(seedFile, seed.ToString());
        using TestGame game = Open(mobile, mobile == "9876500001" ? "asha1234" : "refer1234", seedFile);
        // The first account sees UnRegister on Two Days, so it is among the registered. The other
        // account gets the not-registered message once registration has closed.
        OpenRow(title);
        Assert.Equal(status, Manager.tournamentStatusText.text);
        Assert.Matches("^Remaining Time : " + remaining + "$", Manager.tournamentRemainingTimeText.text);
        Assert.Matches("^" + description + "$", Manager.tournamentStatusDescText.text);
        Assert.Equal(button, Button);
    }
}
