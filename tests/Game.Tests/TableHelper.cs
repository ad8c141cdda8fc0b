/*
 * Test helpers for the game table. Open boots the game, as a new player or a signed-in one,
 * reaches the offline rooms list, seeds Unity's random generator and starts a table. Deal then
 * waits until the points text shows that play has begun. Short card names such as "10H", "AS" and
 * "JK" become CardData, new Card objects, or new faces for existing cards. Accessors reach the
 * running table's player, hand, opponent and screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start's scene with an offline table, and short ways to name cards ("10H", "AS", "JK").
static class Table
{
    // the start's scene, as a new player or one signed in before; a two-seat table is chosen on the
    // offline rooms list, a bigger one by the row's call
    public static TestGame Open(int seed, int players = 2, string mobile = null, string password = null)
    {
        TestGame game = new TestGame().Boot(mobile, password);
        // A new player gets the login popup, which is closed before going HOME; a returning player
        // instead waits, for up to 15 in Until's units, for the progress reply in the log.
        if (mobile == null)
        {
            Assert.True(TestGame.Until(() => TestGame.Showing(RegistrationScreens.LOGIN)));
            RegistrationManager.instance.HandleUiEvents(RegistrationButtonEvents.ClOSE_POPUP);
            Assert.True(TestGame.Until(() => !TestGame.Menu.IsButtonLock()));
            TestGame.Menu.HandleUiEvents(MainMenuButtonEvent.HOME);
        }
        else
        {
            Assert.True(TestGame.Until(() => game.Output.Contains("Response of GetPlayerProgressData"), 15));
        }
        Assert.True(TestGame.Until(() => MainMenuRoomHandller.instance != null));
        MainMenuRoomHandller.instance.OnChangeMode((int)GameMode.OFFLINE);
        Assert.True(TestGame.Until(() => MainMenuRoomHandller.instance.roomsContainer.childCount > 0));
        // The generator is seeded just before the table is chosen, so random draws made from here
        // on repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        if (players == 2)
        {
            // The first row of the offline list is taken as the two-seat table.
            MainMenuRoomHandller.instance.roomsContainer.GetChild(0).GetComponent<Button>().onClick.Invoke();
        }
        else
        {
            TestGame.Menu.StartGame(Room(players));
        }
        Assert.True(TestGame.Until(() => InGameManager.instance != null));
        // One frame runs so the table's start-up code has run before the test goes on.
        StandIn.Player.Frame();
        return game;
    }

    public static TestGame Deal(int seed, int players = 2, string mobile = null, string password = null)
    {
        TestGame game = Open(seed, players, mobile, password);
        // Play counts as started once the points text begins with "Points"; the wait is up to 30.
        Assert.True(TestGame.Until(() => Points.StartsWith("Points"), 30));
        return game;
    }

    /// <summary>
    /// Counts and amounts are strings in RoomData; for example, 4 players gives "4".
    /// </summary>
    public static RoomData Room(int players) => new RoomData
    {
        title = "Practice", playersCount = "" + players, requireAmountForEntry = "0", firstDrop = "20", middleDrop = "40",
        maxPointLimit = "80", gameMode = GameMode.OFFLINE, gameType = GameType.POINT
    };

    public static string Points => InGameUiManager.instance.pointsText.text;
    public static Player Me => InGameManager.instance.GetMyPlayerObject();
    public static List<Card> Hand => Me.availableCards;
    public static Player Bot => InGameManager.instance.GetAllPlayers()[1];
    /// <summary>
    /// It is my turn only when the current turn is my USER_ID and the drag handler expects a card
    /// to be taken.
    /// </summary>
    public static bool IsMyTurn => InGameManager.instance.GetCurrentTurn() == GlobalGameManager.USER_ID && DragHandller.instance.playerAction == PlayerAction.TakeCard;
    public static GameObject Slot(CardType cardType) => InGameManager.instance.tableCards[(int)cardType];
    public static bool IsOpen(InGameScreens screen) => InGameUiManager.instance.IsScreenOpen(screen);
    /// <summary>
    /// Returns the first Text whose parent's name starts with the screen's enum name; First throws
    /// if none matches.
    /// </summary>
    public static string ScreenText(InGameScreens screen) => InGameUiManager.instance.screenParent.gameObject.GetComponentsInChildren<Text>().First(text => text.transform.parent.name.StartsWith(screen.ToString())).text;

    public static void WaitMyTurn() => Assert.True(StandIn.Player.RunUntil(() => IsMyTurn, 30));

    // a console line as the player types it
    public static void Console(string line)
    {
        // Execute is a non-public static method, reached by reflection on StandIn.Commands in the
        // same assembly as StandIn.Player, with the line as its only argument.
        Type commands = typeof(StandIn.Player).Assembly.GetType("StandIn.Commands");
        commands.GetMethod("Execute", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { line });
    }

    // the screen pixel of a world point, for tap and drag
    public static string Pixel(Vector3 world)
    {
        Vector3 pixel = Camera.main.WorldToScreenPoint(world);
        // Coordinates are truncated to whole pixels and joined as "x y".
        return (int)pixel.x + " " + (int)pixel.y;
    }

    public static CardData Data(string name)
    {
        // The joker is checked first; otherwise "JK" would parse as rank "J" with suit "K". Its
        // sprite index is the total sprite count.
        if (name == "JK")
        {
            return CardsManager.getCardDataBySpriteIndex(CardsManager.GetTotalCardSpriteCount());
        }
        string rank = name.Substring(0, name.Length - 1);
        // The rank is everything but the last character, mapped by position: "10H" gives "10" at
        // index 8; an unknown rank gives -1.
        int number = "2 3 4 5 6 7 8 9 10 J Q K A".Split(' ').ToList().IndexOf(rank);
        // The suit letter's index in "CDHS" is the CardIcon: C 0, D 1, H 2, S 3; "10H" gives 2.
        CardData data = new CardData { cardNumber = (CardNumber)number, cardIcon = (CardIcon)"CDHS".IndexOf(name[name.Length - 1]) };
        data.cardsSprite = CardsManager.GetCardSprite(data);
        return data;
    }

    public static List<Card> Cards(string names)
    {
        return names.Split(' ').Select(name =>
        {
            // Each name gets a new instance of the table's card prefab.
            Card card = UnityEngine.Object.Instantiate(InGameManager.instance.cardsPrefab).GetComponent<Card>();
            card.Init(Data(name));
            return card;
        }).ToList();
    }

    // gives the cards new faces, in order
    public static void Rig(List<Card> cards, string names)
    {
        // Only the first names.Length cards are changed, and any beyond are left as they were;
        // fewer cards than names throws ArgumentOutOfRangeException.
        string[] all = names.Split(' ');
        for (int i = 0; i < all.Length; i++)
        {
            cards[i].Init(Data(all[i]));
            cards[i].ShowCardPicture(false);
        }
    }

    /// <summary>
    /// Thirteen cards in four same-suit runs of consecutive ranks: 2-5 spades, 6-8 hearts, 9-J
    /// clubs, Q-A diamonds.
    /// </summary>
    public const string VALID_HAND = "2S 3S 4S 5S 6H 7H 8H 9C 10C JC QD KD AD";
}
