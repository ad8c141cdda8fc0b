/*
 * Plays the offline table end to end. Each test deals with Table.Deal, acts through direct handler
 * calls or console tap and drag commands aimed at a card's screen pixel, and advances the clock
 * with StandIn.Player. It then checks hand size, sprites, whose turn it is, result text, saved
 * progress and stored prefs. Helpers such as WaitMyTurn and Rig first put the table into a known
 * state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The offline card table: the deal, turns and the time-out, declaring, grouping and sorting, the drop, a low stack, emoji, leaving and resuming.
public class TableTests
{
    [Fact]
    public void StartOfflineGame()
    {
        using TestGame game = Table.Deal(1, 3);
        // A deal gives thirteen face-up cards and fills the wild joker and discard slots. The four
        // strips match the four groups used to compute the points text.
        Assert.Equal(13, Table.Hand.Count);
        Assert.All(Table.Hand, card => Assert.Equal(card.GetCardData().cardsSprite, card.GetComponent<SpriteRenderer>().sprite));
        Assert.Equal(CardsManager.GetWildJokerCard().cardsSprite, Table.Slot(CardType.WILD_JOKER_CARD).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(CardsManager.GetDiscardedCardObject().cardsSprite, Table.Slot(CardType.DiscardedCard).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(4, CardsManager.instance.allStripsParent.gameObject.GetComponentsInChildren<CardStrip>().Length);
        Assert.Equal("Points : " + AIBrainScript.CalculateCardPoints(CardsManager.CreateCardGroup(Table.Hand, 4)).totalCardGroupPoint, Table.Points);
        Assert.False(Table.IsOpen(InGameScreens.Loading));
        // The turn owner's seat is found by user id. Half a second later, its timer should have
        // started draining but still be above half.
        Transform seat = InGameManager.instance.GetAllPlayers().First(player => player.playerCards.playerData.userId == InGameManager.instance.GetCurrentTurn()).seat;
        StandIn.Player.RunFor(0.5f);
        Assert.True(seat.Find("Timer").gameObject.activeSelf);
        Assert.InRange(seat.Find("Timer").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.5f, 0.999f);
    }

    [Fact]
    public void PlayerTurnAndTimeOut()
    {
        using TestGame game = Table.Deal(2);
        Table.WaitMyTurn();
        // Tapping the stack draws one card, making fourteen, and dragging a card onto the discard
        // slot brings the hand back to thirteen.
        Table.Console("tap " + Table.Pixel(Table.Slot(CardType.Stack).transform.position));
        Assert.Equal(14, Table.Hand.Count);
        StandIn.Player.RunFor(0.5f);
        Card card = Table.Hand[2];
        Table.Console("drag " + Table.Pixel(card.transform.position) + " " + Table.Pixel(Table.Slot(CardType.DiscardedCard).transform.position));
        Assert.Equal(13, Table.Hand.Count);
        // The pile's top is the very CardData of the dragged card, and the turn then passes away
        // from the player.
        Assert.Same(card.GetCardData(), CardsManager.GetDiscardedCardObject());
        Assert.NotEqual(GlobalGameManager.USER_ID, InGameManager.instance.GetCurrentTurn());
        Table.WaitMyTurn();
        // Waiting out TURN_TIMER plus two seconds without drawing takes the turn away and leaves
        // the hand at thirteen.
        Assert.True(StandIn.Player.RunUntil(() => !Table.IsMyTurn, GameConstants.TURN_TIMER + 2));
        Assert.Equal(13, Table.Hand.Count);
        Assert.NotEqual(GlobalGameManager.USER_ID, InGameManager.instance.GetCurrentTurn());
    }

    [Fact]
    public void ComputerPlayerDeclaresAndWins()
    {
        using TestGame game = Table.Deal(3);
        Table.Rig(Table.Bot.availableCards, Table.VALID_HAND);
        // The bot holds a valid hand. If the player moves first, drawing and discarding passes the
        // turn so the bot can declare within twenty seconds.
        if (Table.IsMyTurn)
        {
            DragHandller.instance.OnClickOnCard(CardType.Stack);
            DragHandller.instance.OnClickOnCard(CardType.DiscardedCard, Table.Hand[0]);
        }
        Assert.True(StandIn.Player.RunUntil(() => Table.IsOpen(InGameScreens.ResultScreen), 20));
        Assert.Equal(0, Table.Bot.playerCards.points);
        Assert.EndsWith("Winner : " + Table.Bot.playerCards.playerData.userName, Table.ScreenText(InGameScreens.ResultScreen));
        StandIn.Player.RunFor(0.5f);
        // The submitted card must end within a hundredth of a unit of the finish slot.
        Card declared = InGameManager.instance.allCardsParent.gameObject.GetComponentsInChildren<Card>().First(card => card.ISSubmited());
        Assert.True(Vector3.Distance(Table.Slot(CardType.FinishCard).transform.position, declared.transform.position) < 0.01f);
    }

    [Fact]
    public void GroupSortAndMoveCards()
    {
        using TestGame game = Table.Deal(4);
        Card first = Table.Hand[0], last = Table.Hand[12];
        // Selecting two cards opens the group popup. Group moves those cards to the end of the
        // hand in selection order and adds a fifth group.
        InGameManager.instance.OnSelectCard(first, DragHandller.instance.playerAction);
        InGameManager.instance.OnSelectCard(last, DragHandller.instance.playerAction);
        Assert.True(Table.IsOpen(InGameScreens.GroupPopUp));
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Group);
        Assert.Equal(new[] { first, last }, Table.Hand.Skip(11));
        Assert.Equal(5, Table.Me.totalCardGroups);

        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Sort);
        // After Sort the hand keeps all thirteen distinct cards and has one group per suit. Suit
        // changes between neighbours number one less than the groups, so each suit is contiguous.
        Assert.Equal(13, Table.Hand.Distinct().Count());
        Assert.Equal(Table.Hand.Select(card => card.GetCardData().cardIcon).Distinct().Count(), Table.Me.totalCardGroups);
        Assert.Equal(Table.Me.totalCardGroups - 1, Enumerable.Range(1, 12).Count(i => Table.Hand[i].GetCardData().cardIcon != Table.Hand[i - 1].GetCardData().cardIcon));
        StandIn.Player.RunFor(0.5f);
        // Dropping the first card slightly right of the ninth card places it directly after that
        // card.
        Card moved = Table.Hand[0], target = Table.Hand[8];
        Table.Console("drag " + Table.Pixel(moved.transform.position) + " " + Table.Pixel(target.transform.position + new Vector3(0.4f, 0f, 0f)));
        Assert.Equal(Table.Hand.IndexOf(target) + 1, Table.Hand.IndexOf(moved));
    }

    [Fact]
    public void DeclareNextAndLobby()
    {
        using TestGame game = Table.Deal(5, 2, "9876500001", "asha1234");
        PlayerProgressData progress = GlobalGameManager.instance.GetPlayerPrgressData();
        int played = progress.totalMatches[(int)GameType.POINT], won = progress.winMatches[(int)GameType.POINT];
        Table.WaitMyTurn();
        DragHandller.instance.OnClickOnCard(CardType.Stack);
        // After the draw the hand is rigged to a valid hand plus 9H, fourteen cards. Dragging the
        // fourteenth card onto the finish slot declares it and adds one POINT win.
        Table.Rig(Table.Hand, Table.VALID_HAND + " 9H");
        StandIn.Player.RunFor(0.5f);
        Table.Console("drag " + Table.Pixel(Table.Hand[13].transform.position) + " " + Table.Pixel(Table.Slot(CardType.FinishCard).transform.position));
        Assert.True(StandIn.Player.RunUntil(() => Table.IsOpen(InGameScreens.ResultScreen), 10));
        Assert.EndsWith("Winner : Asha Verma", Table.ScreenText(InGameScreens.ResultScreen));
        Assert.Equal(won + 1, GlobalGameManager.instance.GetPlayerPrgressData().winMatches[(int)GameType.POINT]);

        string bot = Table.Bot.playerCards.playerData.userName;
        // Next starts another deal against the same bot, which is ready once the points text
        // returns and thirteen cards are held.
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Next);
        Assert.True(StandIn.Player.RunUntil(() => Table.Points.StartsWith("Points") && Table.Hand.Count == 13, 30));
        Assert.Equal(bot, Table.Bot.playerCards.playerData.userName);
        Table.WaitMyTurn();
        DragHandller.instance.OnClickOnCard(CardType.Stack);
        // With two wild and the bot rigged, finishing from the player's unrigged hand gives a
        // wrong show. Both lines read 80 and the bot wins. Played grows by two across both deals
        // while wins stay at one more.
        CardsManager.SetWildJokerCard(Table.Data("2C"));
        Table.Rig(Table.Bot.availableCards, "AS QS 10S 8S KH JH 9H AD QD 10D 8D KC JC");
        InGameManager.instance.OnSelectCard(Table.Hand[0], PlayerAction.PutCard);
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Finish);
        Assert.True(StandIn.Player.RunUntil(() => Table.IsOpen(InGameScreens.ResultScreen), 10));
        Assert.Equal("Asha Verma : 80 Wrong Show\n" + bot + " : 80 Winner\nWinner : " + bot, Table.ScreenText(InGameScreens.ResultScreen));
        Assert.Equal(played + 2, GlobalGameManager.instance.GetPlayerPrgressData().totalMatches[(int)GameType.POINT]);
        Assert.Equal(won + 1, GlobalGameManager.instance.GetPlayerPrgressData().winMatches[(int)GameType.POINT]);

        // Going to the lobby destroys the game manager. The level bar then fills to level[1] over
        // level[2] and reads level[0], and the stored previous match is cleared.
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.GoToLobby);
        int[] level = Utility.GetUserLevel(GlobalGameManager.instance.GetPlayerPrgressData());
        Assert.True(StandIn.Player.RunUntil(() => InGameManager.instance == null && TestGame.Menu != null
            && TestGame.Menu.levelBar.transform.Find("Bar").GetComponent<UnityEngine.UI.Image>().fillAmount == (float)level[1] / level[2], 10));
        Assert.Equal("Level : " + level[0], TestGame.Menu.levelBar.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("", PlayerPrefsData.GetString(PrefsKey.PreviousMatchDetails, ""));
    }

    [Fact]
    public void DropFoldsCardsAndPeek()
    {
        using TestGame game = Table.Deal(6, 3);
        Table.WaitMyTurn();
        // Drop blocks the player, sets their points to 20, turns every card face down and passes
        // the turn. Tapping a card shows the faces again, and the player stays blocked.
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Drop);
        Assert.True(InGameManager.instance.IsUserBlock());
        Assert.Equal(20, Table.Me.playerCards.points);
        Assert.All(Table.Hand, card => Assert.Equal(CardsManager.GetCardBackSideSprite(), card.GetComponent<SpriteRenderer>().sprite));
        Assert.NotEqual(GlobalGameManager.USER_ID, InGameManager.instance.GetCurrentTurn());
        Table.Console("tap " + Table.Pixel(Table.Hand[5].transform.position));
        Assert.All(Table.Hand, card => Assert.Equal(card.GetCardData().cardsSprite, card.GetComponent<SpriteRenderer>().sprite));
        Assert.True(InGameManager.instance.IsUserBlock());
    }

    [Fact]
    public void LowStackShufflesDiscards()
    {
        using TestGame game = Table.Deal(7);
        Table.WaitMyTurn();
        DragHandller.instance.OnClickOnCard(CardType.Stack);
        // Each GetCardFrom call takes a card, so the empty loop drains the stack. After the
        // discard, the stack holds cards again.
        while (CardsManager.GetCardFrom(CardType.Stack) != null) { }
        Card card = Table.Hand[0];
        DragHandller.instance.OnClickOnCard(CardType.DiscardedCard, card);
        Assert.Same(card.GetCardData(), CardsManager.GetDiscardedCardObject());
        Assert.NotNull(CardsManager.GetCardFrom(CardType.Stack));

        // an empty discard pile while the stack is low: the tap takes nothing and the turn's timer runs on
        Table.WaitMyTurn();
        // TakeOutDiscardedCard empties the pile one card at a time, then the stack is drained as
        // before.
        while (CardsManager.GetCardFrom(CardType.DiscardedCard) != null) { CardsManager.TakeOutDiscardedCard(); }
        while (CardsManager.GetCardFrom(CardType.Stack) != null) { }
        Table.Console("tap " + Table.Pixel(Table.Slot(CardType.DiscardedCard).transform.position));
        Assert.Equal(13, Table.Hand.Count);
        UnityEngine.UI.Image timer = Table.Me.seat.Find("Timer").GetComponent<UnityEngine.UI.Image>();
        float fill = timer.fillAmount;
        StandIn.Player.RunFor(0.5f);
        Assert.True(timer.fillAmount < fill);
    }

    [Fact]
    public void EmojiShowsAtReceiverSeat()
    {
        using TestGame game = Table.Deal(8);
        // Chat opens the emoji popup aimed at the bot's socket id. Clicking the first popular
        // emoji closes the popup and shows that sprite at the bot's seat.
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Chat);
        StandIn.Player.RunFor(0.2f);
        Assert.Equal(Table.Bot.playerCards.playerData.socketId, InGameManager.instance.emojiRecieverID);
        Table.Console("click GamePlay(Clone)/Canvas/Screens/Emoji(Clone)/Popular/EmojiButton(Clone)");
        StandIn.Player.RunFor(0.2f);
        Assert.False(Table.IsOpen(InGameScreens.Emoji));
        UnityEngine.UI.Image emoji = Table.Bot.seat.Find("Emoji").GetComponent<UnityEngine.UI.Image>();
        Assert.True(emoji.gameObject.activeSelf);
        Assert.Equal(InGameManager.instance.emojiSprites[0], emoji.sprite);
    }

    [Fact]
    public void LeaveResumeAndQuit()
    {
        using TestGame game = Table.Deal(9);
        // The hand's card data and the wild joker are recorded before quitting to the menu.
        // Resuming from the Practice popup must restore the same cards in order and the very same
        // joker object. Quitting the app then clears the stored match.
        CardData[] hand = Table.Hand.Select(card => card.GetCardData()).ToArray();
        CardData joker = CardsManager.GetWildJokerCard();
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Leave_Room);
        Assert.True(Table.IsOpen(InGameScreens.LeavePopUp));
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.QuitGame);
        Assert.True(TestGame.Until(() => game.Output.Contains("Previous game available = True")));
        TestGame.Menu.ToggleCurrentGamePopUp(true);
        Assert.Equal("Practice", TestGame.Menu.runningGameObject.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        MainMenuController.instance.OnClickOnCurrentGame();
        Assert.True(StandIn.Player.RunUntil(() => InGameManager.instance.gameObject.activeSelf, 10));
        Assert.Equal(hand, Table.Hand.Select(card => card.GetCardData()));
        Assert.Same(joker, CardsManager.GetWildJokerCard());
        Table.WaitMyTurn();
        Application.Quit();
        Assert.Equal("", PlayerPrefsData.GetString(PrefsKey.PreviousMatchDetails, ""));
    }
}
