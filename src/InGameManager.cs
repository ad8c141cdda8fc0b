/*
 * Runs one card table for the local player. Offline it deals through CardsManager, plays the other
 * seats with AIBrainScript searches and scores the result itself; online it shows what
 * SocketController reports and sends the local player's moves back. A turn goes through StartTurn
 * and the Timer, then a take followed by a discard or a declaration, then ChangeTurn offline or
 * the server's ON_TURN_CHANGE online. The local hand lives in myCardGroups, and the methods that
 * edit it end in RefreshMyCards, which rebuilds the flat availableCards list and the layout.
 * gameState gates the local actions and ends a computer turn once the table leaves GAME_RUNNING.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class InGameManager : MonoBehaviour
{
    #region variables
    public static InGameManager instance;
    public Sprite[] emojiSprites;
    public string emojiRecieverID;
    public GameObject[] tableCards;
    public GameObject cardsPrefab;
    public Transform cardsAnimationStartPos;
    public Transform allCardsParent;
    public Transform[] seats;
    public Vector3 myCardsMidPos;

    private static readonly string[] BOTS_NAME = { "Aarav", "Diya", "Kabir", "Meera", "Rohan", "Ishita", "Vihaan", "Ananya" };
    private RoomData roomData;
    /// <summary>
    /// NULL until Start, LOADING_GAME while dealing, GAME_RUNNING during turns, CARD_SUBMISSION
    /// while scoring, RESULT after that.
    /// </summary>
    private InGameState gameState = InGameState.NULL;
    private List<Player> allPlayers = new List<Player>();
    /// <summary>
    /// The local hand as ordered groups; RefreshMyCards rebuilds Player.availableCards from it.
    /// </summary>
    private List<List<Card>> myCardGroups = new List<List<Card>>();
    /// <summary>
    /// One line per finished game, kept for the life of this object.
    /// </summary>
    private List<string> scoreboard = new List<string>();
    /// <summary>
    /// Holds a userId, not a seat index.
    /// </summary>
    private int currentTurn;
    private bool isUserBlock;
    /// <summary>
    /// True until the local player takes a card; it decides between the first-drop and middle-drop
    /// points.
    /// </summary>
    private bool isFirstDropAvailable;
    /// <summary>
    /// The card the local player took this turn, which OnTurnTimeOut discards for them.
    /// </summary>
    private Card lastTakenCard;
    /// <summary>
    /// Results of the latest AIBrainScript search, written by WaitAndFindBestCardSequence and read
    /// right after it; each search overwrites the one before.
    /// </summary>
    private List<List<Card>> bestCardGroups;
    private int bestCardPoints;
    private Card bestCardToDrop;
    /// <summary>
    /// Fixed on the first GetBotsName call.
    /// </summary>
    private string[] botsName;
    #endregion

    //an offline table kept by LeaveTable ends when another table starts
    void Awake()
    {
        if (instance != null)
        {
            // The whole previous table object goes, with its cards, strips and coroutines.
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    //offline there is no table server to rejoin: a table kept by LeaveTable goes on as it was left, the computer player whose turn it is playing it again
    void OnEnable()
    {
        if (IsOfflineGame())
        {
            GlobalGameManager.instance.TogglePreviousMatchStatus(false);
        }
        // On the first enable gameState is still NULL, so this only resumes a table that was
        // deactivated mid-game.
        if (gameState == InGameState.GAME_RUNNING && currentTurn != GlobalGameManager.USER_ID)
        {
            StartCoroutine(PlayComputerTurn(GetPlayer(currentTurn)));
        }
    }

    void Start()
    {
        roomData = GlobalGameManager.instance.GetRoomDetails();
        // Saved under PreviousMatchDetails; FlushGameData blanks it.
        PlayerPrefsData.SaveData(PrefsKey.PreviousMatchDetails, JsonUtility.ToJson(roomData));
        // Card art is loaded before CardsManager.Init and the first deal.
        CardsManager.instance.LoadCardFrontAndBack();
        CardsManager.Init();
        StartNewGame();
    }

    #region game flow
    //offline the cards are dealt here; online the table server deals them (a friends joiner first enters the room code)
    public void StartNewGame()
    {
        Debug.Log("Starting " + GlobalGameManager.instance.GetGameMode() + " game, players = " + roomData.playersCount);
        ResetTable();
        if (IsOfflineGame())
        {
            InGameUiManager.instance.ToggleScreen(InGameScreens.Loading, true);
            // playersCount is a string, so a non-numeric value makes int.Parse throw; the dealt
            // cards come back through OnCardsDistributed.
            CardsManager.InitializeOfflineGame(int.Parse(roomData.playersCount), OnCardsDistributed);
        }
        else if (GlobalGameManager.instance.GetGameMode() == GameMode.PLAY_WITH_FRIENDS && GlobalGameManager.IsRoomJoiner)
        {
            InGameUiManager.instance.ShowPlayWithFriendsScreen(PlayWithFriendsScreen.JoinRoom, "Enter the room code");
        }
        else
        {
            // The cards then arrive as a PLAY_GAME event, handled by OnOnlineCardsFound.
            SocketController.instance.StartSocket(null);
        }
    }

    void ResetTable()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed through the loop
        // and every child is reached.
        for (int i = 0; i < allCardsParent.childCount; i++)
        {
            Destroy(allCardsParent.GetChild(i).gameObject);
        }
        CardsManager.DestroyAllCardStrip();
        // LOADING_GAME keeps ON_TURN_CHANGE and OnEnable from starting turns until the deal ends.
        gameState = InGameState.LOADING_GAME;
        isUserBlock = false;
        isFirstDropAvailable = true;
        myCardGroups.Clear();
        Timer.instance.StopTimer();
        DragHandller.instance.ToggleDragging(true);
        DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
        CardsManager.SetDiscardedCard(null, false);
        InGameUiManager.instance.UpdatePointsText("");
    }

    void OnCardsDistributed(List<AllPlayersCard> allPlayersCards, int firstTurn)
    {
        InGameUiManager.instance.ToggleScreen(InGameScreens.Loading, false);
        currentTurn = firstTurn;
        allPlayers.Clear();
        for (int i = 0; i < seats.Length; i++)
        {
            // Seat i belongs to player i; a player count above seats.Length throws at seats[i]
            // below.
            seats[i].gameObject.SetActive(i < allPlayersCards.Count);
        }
        for (int i = 0; i < allPlayersCards.Count; i++)
        {
            allPlayersCards[i].cardTargetPos = myCardsMidPos;
            // Everyone starts at the cap, so a computer player's first search below it already
            // counts as an improvement.
            allPlayersCards[i].points = GameConstants.MAX_CARDS_POINT;
            allPlayers.Add(new Player(allPlayersCards[i], seats[i]));
            seats[i].Find("Name").GetComponent<Text>().text = allPlayersCards[i].playerData.userName;
            seats[i].Find("Status").GetComponent<Text>().text = "";
        }
        CardsManager.ShowCardAnimation(allPlayersCards.ToArray(), firstTurn, OnCardAnimationCompleted);
    }

    //online the turn may have changed while the cards were dealt
    void OnCardAnimationCompleted(int playerWhosTurn, bool isFirstTurn)
    {
        Player myPlayer = GetMyPlayerObject();
        foreach (Player player in allPlayers)
        {
            // Online the other seats hold null placeholders, so their hands are left empty here.
            player.availableCards.RemoveAll(card => card == null);
            foreach (Card card in player.availableCards)
            {
                if (player == myPlayer)
                {
                    card.ShowCardPicture(false);
                }
                else
                {
                    card.gameObject.SetActive(false);
                }
            }
        }
        // Only the local hand is grouped; the other seats' cards are hidden.
        myCardGroups = CardsManager.CreateCardGroup(myPlayer.availableCards, 4);
        RefreshMyCards();
        if (IsOfflineGame())
        {
            // Offline the first open card is drawn from the stack; online DISCARDED_CARD_DATA sets
            // it.
            CardsManager.SetDiscardedCard(CardsManager.GetCardFrom(CardType.Stack));
        }
        StartTurn(currentTurn);
    }

    void StartTurn(int userId)
    {
        currentTurn = userId;
        gameState = InGameState.GAME_RUNNING;
        Player player = GetPlayer(userId);
        Debug.Log("Turn of " + player.playerCards.playerData.userName);
        // The timer runs on the seat of whoever plays, but OnTurnTimeOut acts only on the local
        // player's turn.
        Timer.instance.StartTimer(player.seat, OnTurnTimeOut);
        if (userId == GlobalGameManager.USER_ID)
        {
            DragHandller.instance.SetPlayerAction(PlayerAction.TakeCard);
        }
        else if (IsOfflineGame())
        {
            // Online the other seats' moves come as server events, so nothing starts here for
            // them.
            StartCoroutine(PlayComputerTurn(player));
        }
    }

    //next seat that has not dropped, or the result when only one is left
    void ChangeTurn()
    {
        // A player who has just dropped is already blocked here, which can leave a single active
        // player.
        List<Player> activePlayers = allPlayers.FindAll(player => !player.playerCards.isBlock);
        if (activePlayers.Count == 1)
        {
            // The last active player gets 0 points, so WaitAndShowResult treats the turn as a
            // valid declaration.
            activePlayers[0].playerCards.points = 0;
            StartCoroutine(WaitAndShowResult(activePlayers[0]));
            return;
        }
        int index = allPlayers.IndexOf(GetPlayer(currentTurn));
        do
        {
            // Example: four players, turn at index 3 and index 0 dropped: 3 goes to 0, which is
            // skipped, then to 1. With at least two active players the loop always ends.
            index = (index + 1) % allPlayers.Count;
        } while (allPlayers[index].playerCards.isBlock);
        StartTurn(allPlayers[index].playerCards.playerData.userId);
    }

    //the turn is played for the player: a card from the stack is taken and discarded
    void OnTurnTimeOut()
    {
        if (currentTurn != GlobalGameManager.USER_ID)
        {
            return;
        }
        // If nothing was taken yet, a stack card is taken first, which also sets lastTakenCard;
        // that card is then discarded.
        if (DragHandller.instance.playerAction == PlayerAction.TakeCard)
        {
            OnPlayerActionCompleted(PlayerAction.TakeCard, CardType.Stack, null);
        }
        OnPlayerActionCompleted(PlayerAction.PutCard, CardType.DiscardedCard, lastTakenCard);
    }

    IEnumerator PlayComputerTurn(Player player)
    {
        yield return new WaitForSeconds(1f);
        // the card in front may be dropped by the search: the open card helps when another one is dropped
        Card openCard = tableCards[(int)CardType.DiscardedCard].GetComponent<Card>();
        List<Card> cards = new List<Card>(player.availableCards);
        cards.Insert(0, openCard);
        yield return WaitAndFindBestCardSequence(cards);
        CardData cardData = null;
        // Example: hand at 40, the search with the open card reaches 25 and drops some other card,
        // so the open card is taken; if the open card is itself the drop, the stack is used.
        if (bestCardPoints < player.playerCards.points && bestCardToDrop != openCard)
        {
            cardData = CardsManager.GetCardFrom(CardType.DiscardedCard);
            if (cardData != null)
            {
                CardsManager.TakeOutDiscardedCard();
            }
        }
        if (cardData == null)
        {
            cardData = CardsManager.GetCardFrom(CardType.Stack);
        }
        // With an empty stack the open card is taken, whatever the search said.
        if (cardData == null)
        {
            cardData = CardsManager.GetCardFrom(CardType.DiscardedCard);
            CardsManager.TakeOutDiscardedCard();
        }
        Card takenCard = CardsManager.SpawnCard(cardsPrefab, cardsAnimationStartPos, cardData, allCardsParent);
        // Computer cards stay hidden; index 0 marks the new card, which LeaveTable discards if the
        // turn is cut short.
        takenCard.gameObject.SetActive(false);
        player.availableCards.Insert(0, takenCard);
        yield return WaitAndFindBestCardSequence(player.availableCards);
        // A result or a LeaveTable during the search changes gameState and ends the turn here,
        // with no discard.
        if (gameState != InGameState.GAME_RUNNING)
        {
            yield break;
        }

        // at the points cap no grouping helps: the card to drop is chosen at random, jokers kept
        if (bestCardPoints >= GameConstants.MAX_CARDS_POINT)
        {
            List<Card> discardableCards = player.availableCards.FindAll(card => !CardsManager.IsJokerCard(card.GetCardData()));
            bestCardToDrop = AIBrainScript.ChooseRightCard(bestCardToDrop, AIBrainScript.GetDiscardableCard(discardableCards), discardableCards);
        }
        // melds first, the rest by suit and number, so that the next search finds them side by side
        List<Card> melds = bestCardGroups == null ? new List<Card>() : bestCardGroups.Where(group => CardsManager.GetGroupType(group) != CardsGroupType.NORMAL).SelectMany(group => group).ToList();
        if (!player.availableCards.Contains(bestCardToDrop))
        {
            // If the chosen card is not in the hand, the first card outside the melds is dropped,
            // or, when every card is in a meld, one from GetDiscardableCard.
            bestCardToDrop = player.availableCards.Except(melds).FirstOrDefault() ?? AIBrainScript.GetDiscardableCard(player.availableCards);
        }
        melds.AddRange(player.availableCards.Except(melds).OrderBy(card => card.GetCardData().cardIcon).ThenBy(card => card.GetCardData().cardNumber));
        melds.Remove(bestCardToDrop);
        // The drop card goes last, after the melds and the rest sorted by icon and then by number.
        melds.Add(bestCardToDrop);
        player.availableCards = melds;
        player.playerCards.points = bestCardPoints;
        Debug.Log(player.playerCards.playerData.userName + " took " + cardData.cardNumber + " " + cardData.cardIcon + ", points = " + bestCardPoints);
        // A 0-point search is a declaration; any other result discards.
        if (bestCardPoints == 0)
        {
            DeclareCards(player, bestCardToDrop);
        }
        else
        {
            DiscardCard(player, bestCardToDrop);
        }
    }

    IEnumerator WaitAndFindBestCardSequence(List<Card> cards, bool isGetRemovableCard = true)
    {
        bool isFound = false;
        // The callback is turned into a wait: the coroutine resumes only after all three results
        // are stored, and if the callback is never called it waits forever.
        AIBrainScript.instance.FindBestCardSequence(cards, (cardGroups, points, card) =>
        {
            bestCardGroups = cardGroups;
            bestCardPoints = points;
            bestCardToDrop = card;
            isFound = true;
        }, isGetRemovableCard);
        yield return new WaitUntil(() => isFound);
    }

    //online the server changes the turn
    void DiscardCard(Player player, Card card)
    {
        Debug.Log(player.playerCards.playerData.userName + " discards " + card.GetCardData().cardNumber + " " + card.GetCardData().cardIcon);
        Timer.instance.StopTimer();
        RemoveCard(player, card);
        CardsManager.SetDiscardedCard(card.GetCardData());
        // The card object is destroyed; only its data stays, as the open card.
        Destroy(card.gameObject);
        DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
        CardsManager.CheckAvailableCardsInDeck();
        if (IsOfflineGame())
        {
            ChangeTurn();
        }
        else
        {
            SocketController.instance.SendPlayerAction(PlayerAction.PutCard, CardType.DiscardedCard, card.GetCardData());
        }
    }

    void DeclareCards(Player player, Card card)
    {
        Debug.Log(player.playerCards.playerData.userName + " declares");
        Timer.instance.StopTimer();
        RemoveCard(player, card);
        // Computer cards are hidden, so the declared card is shown face up and moved to the finish
        // slot.
        card.gameObject.SetActive(true);
        card.SetSubmited(true);
        card.ShowCardPicture(false);
        card.SetLayer(1);
        card.Move(tableCards[(int)CardType.FinishCard].transform.position, GameConstants.CARD_MOVE_ANIMATION_DURATION);
        // The local player is scored on their own grouping, which can make a wrong show; a
        // computer player reaches this only at 0 points.
        player.playerCards.points = player == GetMyPlayerObject() ? AIBrainScript.CalculateCardPoints(myCardGroups).totalCardGroupPoint : 0;
        DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
        if (IsOfflineGame())
        {
            StartCoroutine(WaitAndShowResult(player));
        }
        else
        {
            SocketController.instance.SendPlayerAction(PlayerAction.PutCard, CardType.FinishCard, card.GetCardData(), myCardGroups, player.playerCards.points);
        }
    }

    void RemoveCard(Player player, Card card)
    {
        // For the local hand the card also leaves myCardGroups, and RefreshMyCards then removes
        // any group this emptied.
        player.availableCards.Remove(card);
        if (player == GetMyPlayerObject())
        {
            foreach (Card selectedCard in GetSelectedCards())
            {
                selectedCard.UnSelectCard();
            }
            foreach (List<Card> group in myCardGroups)
            {
                group.Remove(card);
            }
            HideCardActionPopUps();
            RefreshMyCards();
        }
    }

    //a 0 point declaration wins, more is a wrong show; every other seat is scored by its best grouping
    IEnumerator WaitAndShowResult(Player declarer)
    {
        // Leaving GAME_RUNNING blocks local actions and ends a computer turn at its state check.
        gameState = InGameState.CARD_SUBMISSION;
        Player myPlayer = GetMyPlayerObject();
        foreach (Player player in allPlayers)
        {
            if (player == declarer || player.playerCards.isBlock)
            {
                continue;
            }
            if (player == myPlayer)
            {
                player.playerCards.points = AIBrainScript.CalculateCardPoints(myCardGroups).totalCardGroupPoint;
            }
            else
            {
                // Each computer hand is scored by a search that picks no card to drop.
                yield return WaitAndFindBestCardSequence(player.availableCards, false);
                player.playerCards.points = bestCardPoints;
            }
        }
        bool isWrongShow = declarer.playerCards.points > 0;
        if (isWrongShow)
        {
            declarer.playerCards.points = GameConstants.MAX_CARDS_POINT;
        }
        // The lowest points wins, and OrderBy keeps seat order, so a tie goes to the earlier seat.
        // Example: declarer at 0 and the others at 12 and 30: the declarer wins; declarer at 5: it
        // gets the cap and the player at 12 wins.
        ShowResult(declarer, allPlayers.Where(player => !player.playerCards.isBlock && !(isWrongShow && player == declarer)).OrderBy(player => player.playerCards.points).First(), isWrongShow);
    }

    void ShowResult(Player declarer, Player winner, bool isWrongShow)
    {
        gameState = InGameState.RESULT;
        Timer.instance.StopTimer();
        DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
        Player myPlayer = GetMyPlayerObject();

        PlayerProgressData progressData = GlobalGameManager.instance.GetPlayerPrgressData();
        // The counters are indexed by the room's game type.
        progressData.totalMatches[(int)roomData.gameType]++;
        if (winner == myPlayer)
        {
            progressData.winMatches[(int)roomData.gameType]++;
        }
        GlobalGameManager.instance.SetPlayerProgressData(progressData, true);

        string result = "";
        string scores = "";
        foreach (Player player in allPlayers)
        {
            // Drop comes before every other status; a wrong show applies only to the declarer.
            string status = player.playerCards.isBlock ? "Drop" : (player == declarer && isWrongShow ? "Wrong Show" : (player == winner ? "Winner" : ""));
            result += player.playerCards.playerData.userName + " : " + player.playerCards.points + " " + status + "\n";
            scores += "  " + player.playerCards.playerData.userName + " " + player.playerCards.points;
            player.seat.Find("Status").GetComponent<Text>().text = status;
        }
        // Example: with names A and B, the second game adds "Game 2 :  A 0  B 30".
        scoreboard.Add("Game " + (scoreboard.Count + 1) + " :" + scores);
        Debug.Log("Game result, winner = " + winner.playerCards.playerData.userName);
        // A message such as the drop notice is hidden before the result shows.
        InGameUiManager.instance.ToggleScreen(InGameScreens.MessageScreen, false);
        InGameUiManager.instance.ShowScreenMessage(InGameScreens.ResultScreen, result + "Winner : " + winner.playerCards.playerData.userName);
    }
    #endregion

    #region online game
    //the table server's events, from SocketController
    public void OnSocketEventFound(SocketEvetns eventName, JsonData data)
    {
        switch (eventName)
        {
            case SocketEvetns.PLAY_GAME:
                OnOnlineCardsFound(data);
                break;

            //back at the table left with Leave_Room: seats and hand as at PLAY_GAME, then the joker, the open card and whose turn it is
            case SocketEvetns.ON_RE_JOIN_SCCESS:
                OnOnlineCardsFound(data);
                OnSocketEventFound(SocketEvetns.JOKER_CARD_DETAILS, data["joker"]);
                OnSocketEventFound(SocketEvetns.DISCARDED_CARD_DATA, data["openCard"]);
                OnSocketEventFound(SocketEvetns.ON_TURN_CHANGE, data["turn"]);
                break;

            case SocketEvetns.JOKER_CARD_DETAILS:
                CardsManager.SetWildJokerCard(data.ToJson());
                break;

            case SocketEvetns.DISCARDED_CARD_DATA:
                CardsManager.SetDiscardedCard(GetCardData(data));
                break;

            //the player whose turn it is gets the stack's top card
            case SocketEvetns.ON_TURN_CHANGE:
                currentTurn = (int)data["userId"];
                CardsManager.SetCardStack(GetCardData(data["card"]));
                DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
                // While dealing only currentTurn is stored, and OnCardAnimationCompleted then
                // starts that turn.
                if (gameState == InGameState.GAME_RUNNING)
                {
                    StartTurn(currentTurn);
                }
                break;

            //the declarer is the player whose turn it was; as offline, more than 0 points is a wrong show
            case SocketEvetns.TABLE_RESULT:
                for (int i = 0; i < data["players"].Count; i++)
                {
                    Player player = GetPlayer((int)data["players"][i]["userId"]);
                    player.playerCards.points = (int)data["players"][i]["points"];
                    player.playerCards.isBlock = (bool)data["players"][i]["drop"];
                }
                ShowResult(GetPlayer(currentTurn), GetPlayer((int)data["winner"]), GetPlayer(currentTurn).playerCards.points > 0);
                break;

            case SocketEvetns.ON_CHAT_RESPONSE_FOUND:
                // Chat goes through the offline path, matched by socket id.
                SendOfflineChat(data["receiverId"].ToString(), data["message"].ToString(), data["messageType"].ToString(), data["emojiName"].ToString());
                break;
        }
    }

    //seats start with this player; the other seats' cards stay unknown; the room is the one the table is played in; the table id is kept for a rejoin
    void OnOnlineCardsFound(JsonData data)
    {
        ResetTable();
        roomData = JsonUtility.FromJson<RoomData>(data["room"].ToJson());
        PlayerPrefsData.SaveData(PrefsKey.PreviousMatchDetails, JsonUtility.ToJson(roomData));
        PlayerPrefsData.SaveData(PrefsKey.TableId, data["tableId"].ToString());
        InGameUiManager.instance.ToggleScreen(InGameScreens.PLAY_WITH_FRIENDS, false);
        JsonData players = data["players"];
        // Stays 0 when the local id is not in the list.
        int myIndex = 0;
        for (int i = 0; i < players.Count; i++)
        {
            if ((int)players[i]["userId"] == GlobalGameManager.USER_ID)
            {
                myIndex = i;
            }
        }
        List<AllPlayersCard> allPlayersCards = new List<AllPlayersCard>();
        for (int i = 0; i < players.Count; i++)
        {
            // Seats are rotated so the local player is seat 0. Example: four players with the
            // local one listed at 2 give the order 2, 3, 0, 1.
            AllPlayersCard player = new AllPlayersCard() { playerData = JsonUtility.FromJson<PlayerData>(players[(myIndex + i) % players.Count].ToJson()), cardData = new List<Card>() };
            for (int j = 0; j < GameConstants.CARDS_COUNT_FOR_PLAYERS; j++)
            {
                JsonData card = data["cards"][j];
                // Only seat 0 gets spawned cards from the data's cards; the others get nulls,
                // which are removed after dealing.
                player.cardData.Add(i > 0 ? null : CardsManager.SpawnCard(card["cardId"].ToString(), card["cardIndex"].ToString(), card["cardTitle"].ToString(), card["cardType"].ToString(), card["cardValue"].ToString(),
                    cardsPrefab, cardsAnimationStartPos, allCardsParent, 0, false, true));
            }
            allPlayersCards.Add(player);
        }
        // The first turn is the first listed player, before rotation; a later ON_TURN_CHANGE
        // replaces it.
        OnCardsDistributed(allPlayersCards, (int)players[0]["userId"]);
    }

    static CardData GetCardData(JsonData card)
    {
        // A null JSON value gives null.
        if (card == null)
        {
            return null;
        }
        ServerCardObject serverCard = JsonUtility.FromJson<ServerCardObject>(card.ToJson());
        // Number and icon come from the title and type; the ids and the raw server card are then
        // copied on.
        CardData cardData = CardsManager.ParseCardData(serverCard.cardTitle, serverCard.cardType);
        cardData.cardId = serverCard.cardId;
        cardData.cardIndex = serverCard.cardIndex;
        cardData.serverCardObject = serverCard;
        return cardData;
    }
    #endregion

    #region player actions
    public void OnPlayerActionCompleted(PlayerAction playerAction, CardType cardType, Card card)
    {
        // Ignored outside the local turn and once the table has left GAME_RUNNING.
        if (currentTurn != GlobalGameManager.USER_ID || gameState != InGameState.GAME_RUNNING)
        {
            return;
        }
        Player myPlayer = GetMyPlayerObject();
        if (playerAction == PlayerAction.TakeCard)
        {
            CardData cardData = CardsManager.GetCardFrom(cardType);
            if (cardData == null)
            {
                // An empty pile leaves the action at TakeCard.
                return;
            }
            if (cardType == CardType.DiscardedCard)
            {
                CardsManager.TakeOutDiscardedCard();
            }
            // The new card starts at the slot it came from.
            lastTakenCard = CardsManager.SpawnCard(cardsPrefab, tableCards[(int)cardType].transform, cardData, allCardsParent, 0, true);
            if (!IsOfflineGame())
            {
                SocketController.instance.SendPlayerAction(PlayerAction.TakeCard, cardType);
            }
            // Any later drop this game is a middle drop.
            isFirstDropAvailable = false;
            // The taken card becomes a group of its own, placed last.
            myCardGroups.Add(new List<Card>() { lastTakenCard });
            RefreshMyCards();
            DragHandller.instance.SetPlayerAction(PlayerAction.PutCard);
            UpdateCardActionPopUps();
        }
        else if (myPlayer.availableCards.Contains(card))
        {
            if (cardType == CardType.FinishCard)
            {
                DeclareCards(myPlayer, card);
            }
            else
            {
                DiscardCard(myPlayer, card);
            }
        }
    }

    public void OnSelectCard(Card card, PlayerAction playerAction)
    {
        // Ignored after a drop and for cards not in the local hand.
        if (isUserBlock || !CardsManager.ConvertInToSingleList(myCardGroups).Contains(card))
        {
            return;
        }
        if (card.IsSelected())
        {
            card.UnSelectCard();
        }
        else
        {
            card.SelectCard();
        }
        UpdateCardActionPopUps();
    }

    //the card joins the group of the card nearest to where it was dropped
    public void OnCardDragComplete(Card card, Vector3 cardPos, int cardInitialLayer)
    {
        List<Card> myCards = CardsManager.ConvertInToSingleList(myCardGroups);
        if (!myCards.Contains(card))
        {
            return;
        }
        Vector3 dropPos = card.transform.position;
        Card nearestCard = myCards.Where(myCard => myCard != card).OrderBy(myCard => Math.Abs(myCard.transform.position.x - dropPos.x)).FirstOrDefault();
        // A drop more than 2 units above or below the hand's row, or with no other card, leaves
        // the groups as they were; only the layout is refreshed.
        if (nearestCard != null && Math.Abs(dropPos.y - myCardsMidPos.y) < 2f)
        {
            myCardGroups.Find(group => group.Contains(card)).Remove(card);
            List<Card> targetGroup = myCardGroups.Find(group => group.Contains(nearestCard));
            int index = targetGroup.IndexOf(nearestCard);
            // Example: nearest card at index 3 and x 1.0: a drop at x 1.2 goes to index 4, one at
            // x 0.8 to index 3. The index is read after the removal, so a move inside one group
            // lands right.
            targetGroup.Insert(dropPos.x > nearestCard.transform.position.x ? index + 1 : index, card);
        }
        RefreshMyCards();
    }

    public void GroupSelectedCards()
    {
        List<Card> selectedCards = GetSelectedCards();
        // Fewer than two selected cards change nothing.
        if (selectedCards.Count < 2)
        {
            return;
        }
        foreach (List<Card> group in myCardGroups)
        {
            group.RemoveAll(card => selectedCards.Contains(card));
        }
        foreach (Card card in selectedCards)
        {
            card.UnSelectCard();
        }
        // The selection, in hand order, becomes the last group; RefreshMyCards removes the groups
        // it emptied.
        myCardGroups.Add(selectedCards);
        HideCardActionPopUps();
        RefreshMyCards();
    }

    public void SortCards()
    {
        if (myCardGroups.Count == 0 || isUserBlock)
        {
            return;
        }
        myCardGroups = CardsManager.AlignCard(myCardGroups);
        RefreshMyCards();
    }

    //first drop before any card is taken, middle drop after; online the server scores it and sends the result
    public void DropCards()
    {
        // Allowed only on the local turn, before a card is taken.
        if (currentTurn != GlobalGameManager.USER_ID || gameState != InGameState.GAME_RUNNING || DragHandller.instance.playerAction != PlayerAction.TakeCard)
        {
            return;
        }
        Player myPlayer = GetMyPlayerObject();
        myPlayer.playerCards.isBlock = true;
        myPlayer.playerCards.isFirstDrop = isFirstDropAvailable;
        myPlayer.playerCards.isMiddleDrop = !isFirstDropAvailable;
        // The points come from the room's firstDrop or middleDrop strings.
        myPlayer.playerCards.points = int.Parse(isFirstDropAvailable ? roomData.firstDrop : roomData.middleDrop);
        isUserBlock = true;
        Timer.instance.StopTimer();
        foreach (Card card in GetSelectedCards())
        {
            card.UnSelectCard();
        }
        HideCardActionPopUps();
        RefreshMyCards();
        myPlayer.ToggleFoldCard(true);
        DragHandller.instance.SetPlayerAction(PlayerAction.NULL);
        DragHandller.instance.ToggleDragging(false);
        myPlayer.seat.Find("Status").GetComponent<Text>().text = "Drop";
        InGameUiManager.instance.ShowScreenMessage(InGameScreens.MessageScreen, "You dropped : " + myPlayer.playerCards.points + " points. Wait for this game to end.");
        if (IsOfflineGame())
        {
            ChangeTurn();
        }
        else
        {
            // The drop is sent with an empty payload.
            SocketController.instance.SendEvent(InGameUiEvents.Drop.ToString(), new Dictionary<string, object>());
        }
    }

    //a deal left while it runs is resumed with OnClickOnCurrentGame: online the table server plays the seat meanwhile;
    //offline the table stays, inactive, as it was (a computer player that took its card discards it first)
    public void LeaveTable()
    {
        Debug.Log("Leaving the table");
        // Decided before FlushGameData, which runs only when no deal is running.
        bool isKept = IsOfflineGame() && gameState == InGameState.GAME_RUNNING;
        if (gameState != InGameState.GAME_RUNNING)
        {
            FlushGameData(false);
        }
        if (isKept)
        {
            Player player = GetPlayer(currentTurn);
            // More cards than a hand holds means the computer player has taken a card; index 0
            // holds that card, and it is discarded before deactivation stops the coroutine.
            if (player != GetMyPlayerObject() && player.availableCards.Count > GameConstants.CARDS_COUNT_FOR_PLAYERS)
            {
                DiscardCard(player, player.availableCards[0]);
            }
            InGameUiManager.instance.ToggleScreen(InGameScreens.LeavePopUp, false);
            // Deactivating stops every coroutine here; OnEnable restarts the computer turn when
            // the table comes back.
            gameObject.SetActive(false);
        }
        else
        {
            // A table that is not kept stops here, with NULL state and no timer.
            gameState = InGameState.NULL;
            Timer.instance.StopTimer();
        }
        GlobalGameManager.instance.LoadScene(GameScenes.MainMenu);
        gameObject.SetActive(false);
    }

    public void FlushGameData(bool isGoToLobby)
    {
        Debug.Log("Flush game data");
        // Blanks the saved match details and clears the previous-match flag.
        PlayerPrefsData.SaveData(PrefsKey.PreviousMatchDetails, "");
        GlobalGameManager.instance.TogglePreviousMatchStatus(false);
        if (isGoToLobby)
        {
            // When no deal runs, LeaveTable calls back with false, which stops there.
            LeaveTable();
        }
    }

    //online the emoji comes back from the server to every seat
    public void SendOfflineChat(string receiverId, string message, string messageType, string emojiName)
    {
        // Seats are matched by socket id; an unknown receiver shows nothing.
        Player player = allPlayers.Find(seatPlayer => seatPlayer.playerCards.playerData.socketId == receiverId);
        if (player != null)
        {
            // An unknown emoji name finds no sprite, and the image is shown without one.
            StartCoroutine(WaitAndShowEmoji(player.seat.Find("Emoji").GetComponent<Image>(), Array.Find(emojiSprites, sprite => sprite.name == emojiName)));
        }
    }

    IEnumerator WaitAndShowEmoji(Image emojiImage, Sprite emojiSprite)
    {
        emojiImage.sprite = emojiSprite;
        emojiImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(GameConstants.TABLE_NOTIFICATION_DELAY);
        emojiImage.gameObject.SetActive(false);
    }
    #endregion

    #region helping functions
    bool IsOfflineGame()
    {
        return GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE;
    }

    void RefreshMyCards()
    {
        Player myPlayer = GetMyPlayerObject();
        // Empty groups are removed first, so the group count and the layout match what is left.
        myCardGroups.RemoveAll(group => group.Count == 0);
        // The flat hand follows group order, the order the other methods read.
        myPlayer.availableCards = CardsManager.ConvertInToSingleList(myCardGroups);
        myPlayer.totalCardGroups = myCardGroups.Count;
        CardsManager.SetCardGroupPos(myCardGroups, myCardsMidPos, myPlayer.availableCards.Count);
    }

    void UpdateCardActionPopUps()
    {
        int selectedCount = GetSelectedCards().Count;
        // The discard pop-up needs exactly one selected card and the put stage; two or more
        // selected cards show the group pop-up.
        InGameUiManager.instance.ToggleScreen(InGameScreens.DiscardPopUp, selectedCount == 1 && DragHandller.instance.playerAction == PlayerAction.PutCard);
        InGameUiManager.instance.ToggleScreen(InGameScreens.GroupPopUp, selectedCount > 1);
    }

    public void HideCardActionPopUps()
    {
        InGameUiManager.instance.ToggleScreen(InGameScreens.DiscardPopUp, false);
        InGameUiManager.instance.ToggleScreen(InGameScreens.GroupPopUp, false);
    }

    public void ToggleCardHighLight(bool isShow, CardType cardType, bool isShowAll = false)
    {
        // Example: isShow with DiscardedCard lights only the discard pile, isShowAll lights both,
        // and isShow false clears both.
        tableCards[(int)CardType.DiscardedCard].transform.Find("HighLight").gameObject.SetActive(isShow && (isShowAll || cardType == CardType.DiscardedCard));
        tableCards[(int)CardType.FinishCard].transform.Find("HighLight").gameObject.SetActive(isShow && (isShowAll || cardType == CardType.FinishCard));
    }

    List<Card> GetSelectedCards()
    {
        return CardsManager.ConvertInToSingleList(myCardGroups).FindAll(card => card.IsSelected());
    }

    public Card GetSelectedCard()
    {
        List<Card> selectedCards = GetSelectedCards();
        // Null unless exactly one card is selected.
        return selectedCards.Count == 1 ? selectedCards[0] : null;
    }

    Player GetPlayer(int userId)
    {
        return allPlayers.Find(player => player.playerCards.playerData.userId == userId);
    }

    public Player GetMyPlayerObject()
    {
        return GetPlayer(GlobalGameManager.USER_ID);
    }

    public List<Player> GetAllPlayers()
    {
        return allPlayers;
    }

    public int GetCurrentTurn()
    {
        return currentTurn;
    }

    public bool IsUserBlock()
    {
        return isUserBlock;
    }

    public string GetOpponentId()
    {
        // Seat 1's socket id, or empty with fewer than two players.
        return allPlayers.Count > 1 ? allPlayers[1].playerCards.playerData.socketId : "";
    }

    public string GetScoreboard()
    {
        return scoreboard.Count == 0 ? "No game finished yet" : string.Join("\n", scoreboard);
    }

    //the computer players of a table keep their names from game to game
    public string[] GetBotsName(int playerCount)
    {
        // Later calls return the same names, whatever playerCount they pass.
        if (botsName != null)
        {
            return botsName;
        }
        botsName = new string[playerCount];
        int startIndex = UnityEngine.Random.Range(0, BOTS_NAME.Length);
        for (int i = 0; i < playerCount; i++)
        {
            // Consecutive names from a random start, wrapping: with 8 names, a start of 6 and 3
            // players give names 6, 7 and 0; more than 8 players repeat names.
            botsName[i] = BOTS_NAME[(startIndex + i) % BOTS_NAME.Length];
        }
        return botsName;
    }
    #endregion
}
