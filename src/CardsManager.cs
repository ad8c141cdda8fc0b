/*
 * Holds the card-table state in static fields behind a single MonoBehaviour instance, and offers
 * static helpers that build, deal, draw, classify, sort, score and lay out cards. Awake sets
 * instance. Init must then run before any sprite lookup, because it fills cardSprites with 52
 * fronts, picks the back sprites and binds the table's discard Card. Offline,
 * WaitAndGenerateRandomCardIndex builds two decks with a joker each into closeCardsList (the draw
 * pile), removes a wild joker and deals hands; GetCardFrom, SetDiscardedCard and the refill
 * methods then move CardData between closeCardsList and openCardsList (the discard pile, top card
 * at the end). Online, the stack card, the wild joker and spawned cards come from server strings
 * through SetCardStack, SetWildJokerCard(string) and SpawnCard instead. AlignCard, SortCard and
 * SetCardGroupPos turn a hand into meld or suit groups, order each group and place the groups in a
 * row with strips and a points total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class CardsManager : MonoBehaviour
{
    #region variables
    public Color[] colors;
    public Color jokerCardColor;
    public Color normalCardColor;
    public Color discardedCardColor;
    public Color secondBoardAnimationColor;
    /// <summary>
    /// Back-face sprites indexed by the selected card-back index in SettingBackSideCard;
    /// LoadCardFrontAndBack may swap this array for a per-package one.
    /// </summary>
    public Sprite[] cardBackSideVariations;

    /// <summary>
    /// Back sprite chosen by SettingBackSideCard; both SpawnCard overloads pass it to Card.Init for
    /// cards that are not turn cards.
    /// </summary>
    public static Sprite currentCardBackSideSprite;
    /// <summary>
    /// Set in Awake. The static methods reach the inspector fields and start coroutines through it,
    /// so they need this object to have awoken first.
    /// </summary>
    public static CardsManager instance;
    /// <summary>
    /// Face used for printed jokers: getCardDataBySpriteIndex gives it to any index past the loaded
    /// fronts, and GetCardSprite returns it for the JOKER number whatever the suit.
    /// </summary>
    public Sprite jokerCardSprite;
    /// <summary>
    /// Placeholder drawn on the discard slot when the pile empties or SetDiscardedCard receives
    /// null.
    /// </summary>
    public Sprite blackTransperentCard;
    /// <summary>
    /// Instantiated under allStripsParent for each laid-out group that holds more than two cards;
    /// DestroyAllCardStrip removes them before each new layout.
    /// </summary>
    public GameObject cardGroupStripPrefab;
    public Transform allStripsParent;
    /// <summary>
    /// Both stack renderers get their sprite from cardStackVariation in SettingBackSideCard.
    /// </summary>
    public SpriteRenderer backSideStackCardForAnimation;
    public SpriteRenderer backSideStackCard;
    /// <summary>
    /// Indexed by the same card-back index as cardBackSideVariations, so both arrays need an entry
    /// for that index.
    /// </summary>
    public Sprite[] cardStackVariation;

    //for multiple build only
    [Header("For MultipleBuilds...")]
    
    public Sprite[] thunderNormal;
    /// <summary>
    /// These per-package normal and stack arrays are copied into cardBackSideVariations and
    /// cardStackVariation by LoadCardFrontAndBack.
    /// </summary>
    public Sprite[] thunderStack;
    public Sprite[] rockNormal;
    public Sprite[] rockStack;
    public Sprite[] fairNormal;
    public Sprite[] fairStack;
    /// <summary>
    /// Table Card showing the top of the discard pile. It is bound in Init or lazily in
    /// SetDiscardedCard, and the refill methods redraw the kept top card on it.
    /// </summary>
    static Card discardedCard;
    /// <summary>
    /// Card whose number turns other cards into jokers in IsJokerCard. It is null until a
    /// SetWildJokerCard overload runs, and while it is null no card counts as a joker.
    /// </summary>
    static CardData wildjokerCard;
    /// <summary>
    /// Online only: the card that GetCardFrom copies on a stack draw; stored by SetCardStack.
    /// </summary>
    static CardData cardsStack;
    /// <summary>
    /// Card left on top after a discard was taken; GetCardFrom records it and TakeOutDiscardedCard
    /// shows it again.
    /// </summary>
    static CardData oldDiscardedCard;
    /// <summary>
    /// The 52 fronts loaded by Init, laid out as spades 0-12, hearts 13-25, clubs 26-38 and
    /// diamonds 39-51. Each suit runs Ace, King, Queen and down to Two.
    /// </summary>
    static Sprite[] cardSprites;
    /// <summary>
    /// Offline discard pile; the last element is the top card.
    /// </summary>
    static List<CardData> openCardsList;
    /// <summary>
    /// Offline draw pile; GetCardFrom draws from the end, while the initial deal takes from index
    /// 0.
    /// </summary>
    static List<CardData> closeCardsList;
    /// <summary>
    /// True while WaitAndShufleCards runs, so that CheckAvailableCardsInDeck does not rebuild the
    /// same lists at the same time.
    /// </summary>
    static bool isShuffling = false;
 
    #endregion


    #region helping functions

    //this method align the card in available groups 
    public static List<List<Card>> AlignCard(List<List<Card>> availableCards)
    {
        //for inner function
        bool IsAnyPureSequenceExist = false;

        //finding if pure sequence exist in list
        foreach (List<Card> cardGroup in availableCards)
        {
            // The whole hand is scanned first, because whether impure sequences and sets may stay
            // grouped depends on a pure sequence existing anywhere in it, not only before them.
            if (AIBrainScript.IsPureSequence(cardGroup)) { IsAnyPureSequenceExist = true; }
        }
        // Groups that survive intact, kept in their original order.
        List<List<Card>> newCardGroup = new List<List<Card>>();
        // Cards from broken-up groups, regrouped by suit below.
        List<Card> singleCardsList = new List<Card>();
        for (int i = 0; i < availableCards.Count(); i++)
        {
            // A pure sequence always keeps its group.
            if (AIBrainScript.IsPureSequence(availableCards[i]))
            {
                newCardGroup.Add(availableCards[i]);
            }
            else
            {
                // With no pure sequence in the hand, every non-pure group is broken into single
                // cards, even one that would pass as an impure sequence or a set.
                if (IsAnyPureSequenceExist)
                {
                    if (AIBrainScript.IsImPureSequence(availableCards[i]))
                    {
                        newCardGroup.Add(availableCards[i]);
                    }
                    else if (AIBrainScript.IsSet(availableCards[i]))
                    {
                        newCardGroup.Add(availableCards[i]);
                    }
                    else
                    {
                        // Neither a sequence nor a set, so its cards join the loose pool.
                        for (int j = 0; j < availableCards[i].Count(); j++)
                        {
                            singleCardsList.Add(availableCards[i][j]);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < availableCards[i].Count(); j++)
                    {
                        singleCardsList.Add(availableCards[i][j]);
                    }
                }
            }
        }
        // Loose cards are regrouped by suit, and GroupBy keeps the order in which each suit first
        // appears. E.g. loose cards two of spades, nine of hearts and five of spades give [two,
        // five of spades] and then [nine of hearts].
        var suitGroups = singleCardsList.GroupBy(x => x.GetCardData().cardIcon);

        List<List<Card>> modifiedList = new List<List<Card>>();

        // Kept groups come first in the result, followed by one group per suit.
        foreach (var cardGroup in newCardGroup)
        {
            modifiedList.Add(cardGroup);
        }
        foreach (var singleCards in suitGroups)
        {
            bool isAnyCardExist = false;
            List<Card> modified = new List<Card>(); ;
            foreach (Card card in singleCards)
            {
                isAnyCardExist = true;
                modified.Add(card);
            }
            if (isAnyCardExist)
            {
                modifiedList.Add(modified);
            }
        }

        // Reassigning the parameter changes only the local reference; callers get the new grouping
        // through the return value.
        availableCards = modifiedList;
        //setting dummy card should in player object for calculating while shifting and swapping cards in groups for second player
        Player myPlayerObject = InGameManager.instance.GetMyPlayerObject();
        // The local player's group count and flat card list are rebuilt from scratch so that they
        // match the new grouping exactly.
        myPlayerObject.totalCardGroups = availableCards.Count;
        myPlayerObject.availableCards = new List<Card>();
        for (int j = 0; j < availableCards.Count(); j++)
        {
            // Sorts the group once, before its cards are walked, so each card is added once and
            // in its sorted place.
            availableCards[j] = CardsManager.SortCard(availableCards[j], true);
            for (int i = 0; i < availableCards[j].Count(); i++)
            {
                // A card's group id equals its group's index in the returned list.
                availableCards[j][i].SetGroupId(j);
                myPlayerObject.availableCards.Add(availableCards[j][i]);
            }
        }

        return availableCards;
    }
    void Awake()
    {
        instance = this;
        // The flag is static, so it outlives this object; resetting it here clears a value left
        // true by a shuffle coroutine that never reached its end.
        isShuffling = false;
    }
  

    // this method calculate  card points from the list , returns the point to add in the player's point
    public static int CalculateCardPoints(List<Card> availableCards, bool isSequenceAvailable = true)
    {
        int points = 0;
        for (int i = 0; i < availableCards.Count; i++)
        {
            CardNumber cardNumberIndex = availableCards[i].GetCardData().cardNumber;
            // Jokers, printed or wild, add no points.
            if (IsJokerCard(availableCards[i].GetCardData()))
            {
                continue;
            }
            // The score is the number's enum value plus 2, capped at 10. With TWO at 0, as the
            // sprite index mapping implies, a Two scores 2, a Nine 9, and a Ten or anything higher
            // scores 10. An empty list scores 0.
            int cardPoint = (int)cardNumberIndex + 2;
            if (cardPoint > 10)
            {
                cardPoint = 10;
            }
            points += cardPoint;
        }
        return points;
    }

    //this method check if card is not available in the deck ( only in offline version ) if not available shuffles the cards and add in the deck
    public static void CheckAvailableCardsInDeck()
    {
        // Acts only offline and only when no shuffle coroutine is rebuilding the piles. It also
        // needs the draw pile to be under 8 cards and the discard pile to be non-empty.
        if (GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE)
        {
            if (!isShuffling)
            {
                if (closeCardsList.Count() < 8 && openCardsList.Count() > 0)
                {
                    // Acts only on the local user's turn; on any other turn the call returns
                    // without changing the piles.
                    if (InGameManager.instance.GetCurrentTurn() == GlobalGameManager.USER_ID)
                    {
                        // The timer and dragging are paused so the user cannot act while the piles
                        // are rebuilt.
                        Timer.instance.PauseTimer();
                        DragHandller.instance.ToggleDragging(false);

                        //get the last card on pule of discarded cards
                        CardData lastCard = openCardsList[openCardsList.Count() - 1];

                        //remove the card from the discarded card list
                        openCardsList.RemoveAt(openCardsList.Count() - 1);

                        //add all the remanining cards from discarded card to close card.
                        closeCardsList.AddRange(openCardsList);
                        openCardsList.Clear();

                        List<CardData> shuffledDatas = new List<CardData>();
                        // j fixes the starting count because closeCardsList shrinks on every pass.
                        // Each pass moves one random card, so the old draw pile and the former
                        // discards all end up in shuffledDatas.
                        for (int i = 0, j = closeCardsList.Count(); i < j; i++)
                        {
                            int randomCardIndex = UnityEngine.Random.Range(0, closeCardsList.Count());
                            shuffledDatas.Add(closeCardsList[randomCardIndex]);
                            closeCardsList.RemoveAt(randomCardIndex);
                        }

                        //this line below is for testing perpose only to check the count of remaining list
                        if (closeCardsList.Count() > 0)
                        {
                            Debug.LogError("Something went wrong card shuffling not succed");
                        }
                        closeCardsList.AddRange(shuffledDatas);

                        // The kept top card becomes the only discard and is drawn on the table
                        // again.
                        openCardsList.Add(lastCard);
                        discardedCard.ShowCardPicture(lastCard.cardsSprite);
                        Timer.instance.ResumeTimer();
                        DragHandller.instance.ToggleDragging(true);
                    }
                }
            }
        }
    }

    //converts the list of cardsGroup in single card list to calculate the points after a group declared
    public static List<Card> ConvertInToSingleList(List<List<Card>> listGroup)
    {
        // Cards come out group by group, in list order; empty groups add nothing.
        List<Card> outPutList = new List<Card>();
        for (int i = 0; i < listGroup.Count; i++)
        {
            for (int j = 0; j < listGroup[i].Count; j++)
            {
                outPutList.Add(listGroup[i][j]);
            }
        }

        return outPutList;
    }

    //this method counts the difference of the cards number in clockwise and aniclockwise / and retures in integer
    public static int CountCardsDistance(CardNumber firstCard, CardNumber secondCard)
    {

        //checking if number are same
        if (firstCard == secondCard)
        {
            // Equal numbers report 13, a full cycle.
            return 13;
        }

        //checking if any king exist ( if king : a king dirctly convert into its point.. which is 10 )
        if (firstCard == CardNumber.KING || secondCard == CardNumber.KING)
        {
            // When a king is involved, the result is 0 if the other card is an ace; otherwise it
            // is 10 minus the other card's enum value, e.g. a value of 9 gives 1.
            CardNumber tempCardNumber = firstCard;
            if (firstCard == CardNumber.KING) { tempCardNumber = secondCard; }
            if (tempCardNumber == CardNumber.ACE)
            {
                return 0;
            }
            else
            {
                return 11 - (int)tempCardNumber - 1;
            }
        }

        // checking if any joker exist..... ( it shouldn't exist )
        if (firstCard == CardNumber.JOKER || secondCard == CardNumber.JOKER)
        {
            // Jokers are not expected here; the method logs and returns 1.
            Debug.LogError("Unexpected Card Number found card number= Joker while calculating Card Distance.");
            return 1;
        }

        //starting looping for count the distance
        bool IsStop = false;
        int totalAnticlockwiseLoops = 0;
        int totalCouter = 0;
        // Counts the values strictly between the two cards, walking upward from the first and
        // wrapping from 12 back to 0. E.g. values 2 and 5 give 2 (passing 3 and 4), and 12 to 1
        // gives 1 (passing 0).
        int firstCardNumber = (int)firstCard;
        int secondCardNumber = (int)secondCard;
        while (!IsStop)
        {
            totalAnticlockwiseLoops++;
            firstCardNumber++;
            if (firstCardNumber > 12) { firstCardNumber = 0; }
            if (firstCardNumber == secondCardNumber)
            {
                return totalCouter;
            }
            totalCouter++;

            //this logic is for overflow emergency
            if (firstCardNumber > 15)
            {
                Debug.LogError("Loop Going in Infinete Hence Forcefully Breaking loop in CardsManager.CountCardsDistance");
                return 15;
            }
        }
        return 10;
    }

    //this method counts the joker card exist in the list and return the int value
    public static int CountJokerCardInList(List<Card> availableCards)
    {
        // Counts printed jokers and cards that match the wild joker, as IsJokerCard decides.
        int counter = 0;
        for (int i = 0; i < availableCards.Count; i++)
        {
            if (IsJokerCard(availableCards[i].GetCardData())) { counter++; }
        }
        return counter;
    }


    /// <summary>
    /// Splits the cards, in order, into totalGroups groups of equal size, with the leftover cards
    /// placed at the front of the first group. E.g. 13 cards into 4 groups gives sizes 4, 3, 3 and
    /// 3. A totalGroups of 0 throws DivideByZeroException at the modulo.
    /// </summary>
    public static List<List<Card>> CreateCardGroup(List<Card> availableCards, int totalGroups)
    {
        List<List<Card>> listOfGroups = new List<List<Card>>();
        int remainder = availableCards.Count % totalGroups;
        int totalCardCountInEachGroup = 0;
        if (remainder <= 0)
        {
            totalCardCountInEachGroup = availableCards.Count / totalGroups;
        }
        else
        {
            totalCardCountInEachGroup = (availableCards.Count - remainder) / totalGroups;
        }
        // The remainder cards take indexes 0 to remainder-1, so the equal-sized runs start after
        // them.
        int nextCardIndex = remainder;
        for (int i = 0; i < totalGroups; i++)
        {
            List<Card> group = new List<Card>();
            if (i == 0)
            {
                for (int j = 0; j < remainder; j++)
                {
                    group.Add(availableCards[j]);
                }
            }
            for (int j = 0; j < totalCardCountInEachGroup; j++)
            {

                group.Add(availableCards[nextCardIndex]);
                nextCardIndex++;
            }
            listOfGroups.Add(group);
        }

        return listOfGroups;
    }


    // THIS METHOT DESTROY ALL THE STIRPS UNDER ALL STRIP PARENTS
    public static void DestroyAllCardStrip()
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indexes stay
        // fixed while this loop walks them.
        for (int i = 0; i < instance.allStripsParent.childCount; i++)
        {
            Destroy(instance.allStripsParent.GetChild(i).gameObject);
        }
    }

    public static Sprite GetCardBackSideSprite()
    {
       // Null until SettingBackSideCard runs.
       return currentCardBackSideSprite;
    }

   
    /// <summary>
    /// Builds CardData for a front-sprite index using the cardSprites layout. cardId is not set.
    /// </summary>
    public static CardData getCardDataBySpriteIndex(int index)
    {
        CardData cardData = new CardData();

        //checking jokerIndex
        if (index >= GetTotalCardSpriteCount())
        {
            cardData.cardsSprite = instance.jokerCardSprite;
            cardData.cardIcon = CardIcon.JOKER;
            cardData.cardNumber = CardNumber.JOKER;
            cardData.cardIndex = index;
        }
        else
        {
            // A negative index throws here, before any suit check.
            cardData.cardsSprite = cardSprites[index];
            int CARD_INDEX = index;
            // The suit ranges are tested out of order: under 13 is spades, under 26 is hearts, 39
            // and up is diamonds, and 26-38 falls through to clubs.
            if (index < 13)//spade
            {
                cardData.cardIcon = CardIcon.SPADES;
            }
            else if (index < 26)//heart
            {
                cardData.cardIcon = CardIcon.HEART;
                CARD_INDEX -= 13;
            }
            else if (index >= 39)//diamond
            {
                cardData.cardIcon = CardIcon.DIAMOND;
                CARD_INDEX -= 39;
            }
            else//clubs
            {
                cardData.cardIcon = CardIcon.CLUB;
                CARD_INDEX -= 26;
            }

            //setting card number
            switch (CARD_INDEX)
            {
                case 0:
                    cardData.cardNumber = CardNumber.ACE;
                    break;
                case 1:
                    cardData.cardNumber = CardNumber.KING;
                    break;
                case 2:
                    cardData.cardNumber = CardNumber.QUEEN;
                    break;
                case 3:
                    cardData.cardNumber = CardNumber.JACK;
                    break;
                case 4:
                    cardData.cardNumber = CardNumber.TEN;
                    break;
                case 5:
                    cardData.cardNumber = CardNumber.NINE;
                    break;
                case 6:
                    cardData.cardNumber = CardNumber.EIGHT;
                    break;
                case 7:
                    cardData.cardNumber = CardNumber.SEVEN;
                    break;
                case 8:
                    cardData.cardNumber = CardNumber.SIX;
                    break;
                case 9:
                    cardData.cardNumber = CardNumber.FIVE;
                    break;
                case 10:
                    cardData.cardNumber = CardNumber.FOUR;
                    break;
                case 11:
                    cardData.cardNumber = CardNumber.THREE;
                    break;
                case 12:
                    cardData.cardNumber = CardNumber.TWO;
                    break;
                default:
                    cardData.cardNumber = CardNumber.ACE;
                    Debug.LogError("Card index is not valid - " + CARD_INDEX + "  index = " + index);
                    break;
            }
        }


        return cardData;
    }

    // this methos return CardData from the stack or from the discarded cards. in offline version it takes the card from the shuffled offline pool.
    public static CardData GetCardFrom(CardType cardType)
    {
        CardData output = null;
        if (cardType == CardType.Stack)
        {
            if (GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE)
            {
                // At least two cards must remain. With one or none the method logs and returns
                // null, so the last draw-pile card is never handed out.
                if (closeCardsList.Count <= 1)
                {
                    Debug.LogError("Null reference exception no card available in stack.");
                }
                else
                {
                    // Draws from the end of the list.
                    output = closeCardsList[closeCardsList.Count - 1];
                    closeCardsList.RemoveAt(closeCardsList.Count - 1);
                }
            }
            else
            {
                // Online, the stack card is not removed. Each call builds a new CardData and
                // ServerCardObject from cardsStack's fields, so edits to the result do not reach
                // cardsStack. A null serverCardObject throws.
                if (cardsStack == null)
                {
                    Debug.LogError("Null reference found cardStack is null while getting card from table");
                }
                else
                {
                    output = new CardData()
                    {
                        cardId = cardsStack.cardId,
                        cardIndex = cardsStack.cardIndex,
                        cardIcon = cardsStack.cardIcon,
                        cardNumber = cardsStack.cardNumber,
                        cardsSprite = cardsStack.cardsSprite,
                        serverCardObject = new ServerCardObject()
                        {
                            cardId = cardsStack.serverCardObject.cardId,
                            cardIndex = cardsStack.serverCardObject.cardIndex,
                            cardTitle = cardsStack.serverCardObject.cardTitle,
                            cardType = cardsStack.serverCardObject.cardType,
                            cardValue = cardsStack.serverCardObject.cardValue,
                        }
                    };
                    Debug.LogError("spawn card = " + output.serverCardObject.cardId + " may card id = " + output.cardId);
                }
            }
        }
        else if (cardType == CardType.DiscardedCard)
        {
            if (GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE)
            {
                // An empty discard pile logs and returns null after the refill attempt.
                if (openCardsList.Count <= 0)
                {
                    // The refill needs a discarded card to leave on the pile, so with an empty
                    // pile it does nothing.
                    CheckAvailableCardsInDeck();
                    Debug.LogError("Null reference exception no card available in discarded card .");
                }
                else
                {
                    output = openCardsList[openCardsList.Count - 1];
                    openCardsList.RemoveAt(openCardsList.Count - 1);
                    // The table still shows the taken card at this point. If the pile is now empty
                    // the slot is blanked; otherwise the new top is remembered so that
                    // TakeOutDiscardedCard can show it.
                    if (openCardsList.Count <= 0)
                    {
                        discardedCard.ShowCardPicture(instance.blackTransperentCard);
                        discardedCard.ToggleJokerIcon(false);
                        SetOldDiscardedCard(null);
                    }
                    else
                    {
                        SetOldDiscardedCard(openCardsList[openCardsList.Count - 1]);
                    }
                }
            }
            else
            {
                // Online, the discard is read from the table Card and nothing is removed.
                output = discardedCard.GetCardData();
            }
        }
        else
        {
            // Any other card type logs and returns null.
            Debug.LogError("Card Type Not Valid in CardsMAnager.GetCardFrom   cardType = " + cardType);
        }
        return output;
    }

    //this method use to convert string to enum of card Icon
    public static CardIcon GetCardIcon(string cardIconName)
    {
        // Matching ignores case, and "jocker" is the joker spelling it accepts. A null name throws
        // at ToLower, and an unknown name logs and yields CLUB.
        cardIconName = cardIconName.ToLower();
        if (cardIconName == "club") { return CardIcon.CLUB; }
        if (cardIconName == "heart") { return CardIcon.HEART; }
        if (cardIconName == "spade") { return CardIcon.SPADES; }
        if (cardIconName == "diamond") { return CardIcon.DIAMOND; }
        if (cardIconName == "jocker") { return CardIcon.JOKER; }
        Debug.LogError("UnhandledCard Icon Name Fonund in CardsManager.GetCardIcon = " + cardIconName);
        return CardIcon.CLUB;
    }

    //this method use to convert string to enum of card NUmber
    public static CardNumber GetCardNumber(string cardNumberName)
    {
        // Same matching as GetCardIcon; an unknown name logs and yields ACE.
        cardNumberName = cardNumberName.ToLower();
        if (cardNumberName == "ace") { return CardNumber.ACE; }
        if (cardNumberName == "two") { return CardNumber.TWO; }
        if (cardNumberName == "three") { return CardNumber.THREE; }
        if (cardNumberName == "four") { return CardNumber.FOUR; }
        if (cardNumberName == "five") { return CardNumber.FIVE; }
        if (cardNumberName == "six") { return CardNumber.SIX; }
        if (cardNumberName == "seven") { return CardNumber.SEVEN; }
        if (cardNumberName == "eight") { return CardNumber.EIGHT; }
        if (cardNumberName == "nine") { return CardNumber.NINE; }
        if (cardNumberName == "ten") { return CardNumber.TEN; }
        if (cardNumberName == "jack") { return CardNumber.JACK; }
        if (cardNumberName == "queen") { return CardNumber.QUEEN; }
        if (cardNumberName == "king") { return CardNumber.KING; }
        if (cardNumberName == "jocker") { return CardNumber.JOKER; }
        Debug.LogError("UnhandledCard card Number Name Fonund in CardsManager.GetCardNumber = " + cardNumberName);
        return CardNumber.ACE;
    }

    // this method provide the card sprite by cardData.
    public static Sprite GetCardSprite(CardData cardData)
    {
        // A JOKER number always gives the joker face, whatever the suit.
        if (cardData.cardNumber == CardNumber.JOKER)
        {
            return instance.jokerCardSprite;
        }
        else
        {
            int cardIndex = (int)cardData.cardNumber;

            //calculate the card index value BY FORMULA : INDEX = 12 - CARD NUMBER
            //ace = 0   king = 1  queen = 2  jack = 3  ten = 4  nine = 5  eight = 6  seven = 7  six = 8  five = 9  four = 10  three = 11  two = 12  
            int CARD_INDEX = 12 - cardIndex;
            // The suit offsets 0, 13, 26 and 39 match the layout read by getCardDataBySpriteIndex.
            // E.g. King of clubs, value 11, gives 12 - 11 + 26 = 27, the index that method maps
            // back to King of clubs.
            switch (cardData.cardIcon)
            {
                case CardIcon.CLUB: // club cards come after spade and heart cards, so CARD_INDEX + 26
                    {
                        CARD_INDEX += 26;
                        // An index past the array logs and returns null instead of throwing.
                        if (CARD_INDEX < cardSprites.Length)
                        {
                            return cardSprites[CARD_INDEX];
                        }

                        Debug.LogError("Index out of range exception found cardSprite not found for icon = " + cardData.cardIcon +
                                "  cardNumber = " + cardData.cardNumber + "  index = " + CARD_INDEX + "  calculated cardIndex = " + cardIndex);
                        return null;
                    }
                case CardIcon.DIAMOND: // diamond cards come after spade, heart and club cards, so CARD_INDEX + 39
                    {
                        CARD_INDEX += 39;
                        if (CARD_INDEX < cardSprites.Length)
                        {
                            return cardSprites[CARD_INDEX];
                        }

                        Debug.LogError("Index out of range exception found cardSprite not found for icon = " + cardData.cardIcon +
                                "  cardNumber = " + cardData.cardNumber + "  index = " + CARD_INDEX + "  calculated cardIndex = " + cardIndex);
                        return null;
                    }
                case CardIcon.HEART: // heart index added = 13 ... so to get the index, directly CARD_INDEX + 13 where 13 is total cards for spade icon
                    {
                        CARD_INDEX += 13;
                        if (CARD_INDEX < cardSprites.Length)
                        {
                            return cardSprites[CARD_INDEX];
                        }

                        Debug.LogError("Index out of range exception found cardSprite not found for icon = " + cardData.cardIcon +
                                "  cardNumber = " + cardData.cardNumber + "  index = " + CARD_INDEX + "  calculated cardIndex = " + cardIndex);
                        return null;
                    }
                case CardIcon.SPADES: // spade index 0 ... since the spade index is 0 so no need to change 
                    {
                        if (CARD_INDEX < cardSprites.Length)
                        {
                            return cardSprites[CARD_INDEX];
                        }

                        Debug.LogError("Index out of range exception found cardSprite not found for icon = " + cardData.cardIcon +
                                "  cardNumber = " + cardData.cardNumber + "  index = " + CARD_INDEX + "  calculated cardIndex = " + cardIndex);
                        return null;
                    }
                // Any other suit, such as JOKER paired with a non-joker number, logs and then
                // reads from the spade range.
                default:
                    {
                        Debug.LogError("Card icon not found = " + cardData.cardIcon);
                        if (CARD_INDEX < cardSprites.Length)
                        {
                            return cardSprites[CARD_INDEX];
                        }

                        Debug.LogError("Index out of range exception found cardSprite not found for icon = " + cardData.cardIcon +
                                "  cardNumber = " + cardData.cardNumber + "  index = " + CARD_INDEX + "  calculated cardIndex = " + cardIndex);
                        return null;
                    }
            }
        }
    }

    /// <summary>
    /// Picks numberOfSprites random fronts, each from its own band of card numbers, and stores them
    /// in reverse so that the higher bands come first.
    /// </summary>
    public static Sprite[] GetCardSpriteForOfflineTossAnimation(int numberOfSprites)
    {
        Sprite[] outPutSprite = new Sprite[numberOfSprites];
        int totalCardIconsCount = System.Enum.GetNames(typeof(CardIcon)).Length;
        // The JOKER name is left out so that only the 13 ranks can be drawn.
        int totalCardNumbers = System.Enum.GetNames(typeof(CardNumber)).Length - 1;//-1 during to removed joker card

        // The band width is 13 divided by the count, rounded down. Random.Range excludes its upper
        // bound, so 3 sprites give width 4 and bands 0-3, 4-7 and 8-11, and value 12 is never
        // drawn.
        int valueToGetRandom = (int)((float)totalCardNumbers / numberOfSprites);

        int randomNumber = valueToGetRandom;
        for (int i = 0; i < numberOfSprites; i++)
        {
            CardData currentData = new CardData()
            {
                cardIcon = (CardIcon)UnityEngine.Random.Range(0, totalCardIconsCount),
                cardNumber = (CardNumber)UnityEngine.Random.Range(randomNumber - valueToGetRandom, randomNumber),

            };
            // Sprite i goes to slot count-1-i, so the lowest band ends up in the last slot.
            outPutSprite[numberOfSprites - (i + 1)] = GetCardSprite(currentData);
            randomNumber += valueToGetRandom;
        }
        return outPutSprite;
    }

    public static CardData GetDiscardedCardObject()
    {
        // Reads the table Card, so discardedCard must already be bound by Init or
        // SetDiscardedCard.
        return discardedCard.GetCardData();
    }

    public static CardsGroupType GetGroupType(List<Card> cardsList)
    {
        // Uses the same priority as AlignCard: pure sequence first, then impure sequence, then
        // set, and NORMAL otherwise.
        if (AIBrainScript.IsPureSequence(cardsList))
        {
            return CardsGroupType.PURE_SEQUENCE;
        }
        else if (AIBrainScript.IsImPureSequence(cardsList))
        {
            return CardsGroupType.IMPURE_SEQUENCE;
        }
        else if (AIBrainScript.IsSet(cardsList))
        {
            return CardsGroupType.SET;
        }
        else
        {
            return CardsGroupType.NORMAL;
        }
    }

    //returns the next valid card number from given as input
    public static CardNumber GetNextValidCardNumber(CardNumber cardNumber)
    {
        // ACE wraps to TWO. Any other card gives the next value, and a step past 12 also yields
        // ACE; with ACE at 12, KING (11) steps to ACE.
        if (cardNumber == CardNumber.ACE) { return CardNumber.TWO; }
        int nextNumber = (int)cardNumber;
        nextNumber++;
        if (nextNumber > 12)
        {
            return CardNumber.ACE;
        }
        return (CardNumber)nextNumber;
    }

    //return the total count of sprite available in cardSprite
    public static int GetTotalCardSpriteCount()
    {
        // Throws if called before Init fills cardSprites; after Init it returns 52.
        return cardSprites.Length;
    }

    public static CardData GetWildJokerCard()
    {
        // Null until a SetWildJokerCard overload runs.
        return wildjokerCard;
    }

    public static void Init()
    {
        Sprite[] allCardsSprites = null;
        //checking which card front is selected
        if (GlobalGameManager.instance.GetCardFrontIndex() == 0)
        {
            allCardsSprites = Resources.LoadAll<Sprite>("Cards2/Cards");
        }
        else
        {
            allCardsSprites = Resources.LoadAll<Sprite>("Cards2/Cards2");
        }
        // Only the first 52 loaded sprites are kept, in load order. That order must match the suit
        // layout that getCardDataBySpriteIndex and GetCardSprite assume. Fewer than 52 loaded
        // sprites throws.
        cardSprites = new Sprite[52];
        for (int i = 0; i < 52; i++)
        {
            cardSprites[i] = allCardsSprites[i];
        }
        // Needs instance, so Awake must have run first.
        SettingBackSideCard();
        // When InGameManager.instance is null, discardedCard keeps its old value until
        // SetDiscardedCard binds it.
        if (InGameManager.instance != null)
        {
            discardedCard = InGameManager.instance.tableCards[(int)CardType.DiscardedCard].GetComponent<Card>();
        }

    }

    public static void InitializeOfflineGame(int playerCount, Action<List<AllPlayersCard>, int> callBackMethod)
    {
        Debug.Log("Initialization starts at " + Time.time);
        // The callback receives every player's dealt hand and the userId of a randomly chosen
        // player.
        instance.StartCoroutine(instance.WaitAndGenerateRandomCardIndex(playerCount, callBackMethod));
    }

    //this method return true id any ace exist at center.. which is not valid 
    public static bool IS_A_InCenter(List<Card> availableCards)
    {
        // Only positions 1 to Count-2 are checked, so an ace at either end is allowed, and lists
        // of fewer than three cards always give false.
        for (int i = 1; i < availableCards.Count - 1; i++)
        {
            if (availableCards[i].GetCardData().cardNumber == CardNumber.ACE)
            {
                return true;
            }
        }
        return false;
    }

    // this funtion returns true if the ace comes at left side while placing a card
    private static bool IsAceWillBeAtLeft(List<Card> availableCards)
    {
        // Counts the ranks missing near each end an ace could join: TWO to SEVEN for a low ace,
        // and KING down to EIGHT for a high one.
        int missingNumberInStartAce = 0;
        int missingNumberInLastAce = 0;
        CardNumber cardNumber = CardNumber.TWO;
        for (int i = 0; i < 6; i++)
        {
            if (!IsNumberExist(availableCards, cardNumber))
            {
                missingNumberInStartAce++;
            }
            // The first pass sets THREE directly, and each later pass steps one value up, so TWO
            // through SEVEN are covered.
            if (i == 0) { cardNumber = CardNumber.THREE; continue; }
            else
            {
                cardNumber = cardNumber + 1;
            }
        }
        cardNumber = CardNumber.KING;
        for (int i = 0; i < 6; i++)
        {
            if (!IsNumberExist(availableCards, cardNumber))
            {
                missingNumberInLastAce++;
            }
            cardNumber = cardNumber - 1;
        }

        // The ace goes left only when fewer low ranks are missing; a tie keeps it on the right.
        // E.g. Ace, Two, Three misses 4 low ranks against 6 high ones, so the result is true.
        if (missingNumberInStartAce < missingNumberInLastAce) { return true; } else { return false; }
    }

    //check icons in all cards
    public static bool IsAllCardsNumberSame(List<Card> availableCards)
    {
        // JOKER marks "no number seen yet". Jokers are skipped, so an empty or all-joker list
        // gives true.
        CardNumber distinctCardNumber = CardNumber.JOKER;
        for (int i = 0; i < availableCards.Count; i++)
        {
            CardNumber currentNumber = availableCards[i].GetCardData().cardNumber;
            if (IsJokerCard(availableCards[i].GetCardData()))
            {
                continue;
            }
            if (distinctCardNumber == CardNumber.JOKER) { distinctCardNumber = currentNumber; } else if (currentNumber != distinctCardNumber) { return false; }
        }
        return true;
    }

    //this method cheak if duplicate icon found in list 
    public static bool IsDuplicateIconExist(List<Card> availableCards)
    {
        // Compares every ordered pair of non-joker cards and returns true as soon as two share a
        // suit.
        for (int i = 0; i < availableCards.Count; i++)
        {
            if (IsJokerCard(availableCards[i].GetCardData()))
            {
                continue;
            }
            for (int j = 0; j < availableCards.Count; j++)
            {
                if (i != j)
                {
                    if (IsJokerCard(availableCards[j].GetCardData()))
                    {
                        continue;
                    }
                    if (availableCards[i].GetCardData().cardIcon == availableCards[j].GetCardData().cardIcon)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //returns true if given card is original joker accordingly card number available on setWildJokerCard
    public static bool IsJokerCard(CardData cardData)
    {
        // The null check comes first, so before a wild joker is set even a printed JOKER returns
        // false.
        if (wildjokerCard == null) { return false; }

        if (cardData.cardNumber == CardNumber.JOKER) { return true; }

        // When the wild joker is itself a printed joker, aces act as jokers. Otherwise every card
        // with the wild joker's number does, whatever its suit.
        if (wildjokerCard.cardNumber == CardNumber.JOKER)
        {
            if (cardData.cardNumber == CardNumber.ACE)
            {
                return true;
            }
        }
        else if (wildjokerCard.cardNumber == cardData.cardNumber)
        {
            return true;
        }

        return false;
    }

    //retrun true if card joker is in the discarded card open pol
    public static bool IsJokerOnDiscardedCard()
    {
        CardData cardData = discardedCard.GetCardData();
        // Needs discardedCard to be bound.
        return IsJokerCard(cardData);
    }

    //this method check if given card number is already exist in list 
    private static bool IsNumberExist(List<Card> listOfCards, CardNumber cardNumber)
    {
        // Linear scan by number only; jokers are compared like any other card.
        for (int i = 0; i < listOfCards.Count; i++)
        {
            if (listOfCards[i].GetCardData().cardNumber == cardNumber)
            {
                return true;
            }
        }
        return false;
    }

    //this method cheak if original joker card is in list or not . returns if joker exist by card number
    public static bool IsOriginalJokerExistInList(List<Card> availableCards)
    {
        // Only the printed JOKER number counts; cards that are jokers because of the wild joker do
        // not.
        for (int i = 0; i < availableCards.Count; i++)
        {
            if (availableCards[i].GetCardData().cardNumber == CardNumber.JOKER)
            {
                return true;
            }
        }
        return false;
    }

    public void LoadCardFrontAndBack()
    {
        // Other packages keep the inspector arrays. The new arrays affect only later
        // SettingBackSideCard calls, so this must run before that call to change the backs shown.
        switch (GlobalGameManager.instance.gamePackage)
        {
            case GamePackage.SelnoVan:
                cardBackSideVariations = thunderNormal;
                cardStackVariation = thunderStack;
                break; case GamePackage.GalteTec:
                cardBackSideVariations = fairNormal;
                cardStackVariation = fairStack;
                break;

            case GamePackage.PriveRex:
                cardBackSideVariations = rockNormal;
                cardStackVariation = rockStack;
                break;
        }
    }

    //this method parse card data from the string / initialize CardData class to have all necessary value
    public static CardData ParseCardData(string cardNumber, string cardIcon)
    {
        // Fills only suit, number and sprite; ids and server data stay unset.
        CardData cardData = new CardData()
        {
            cardIcon = GetCardIcon(cardIcon),
            cardNumber = GetCardNumber(cardNumber),
        };
        cardData.cardsSprite = GetCardSprite(cardData);
        return cardData;
    }

    // this methos sets the each card group position on panel. it put space between each card groups, hence want to shift card in same line ..then they can .
    public static void SetCardGroupPos(List<List<Card>> cardGroups, Vector3 cardMidlePos, float totalCards, bool isAnimate = true)
    {
        float DEFAULT_CARD_GAP = GameConstants.DISTANCE_BETWEEN_CARDS;
        float DEFAULT_CARD_GROUP_GAP = GameConstants.DISTANCE_BETWEEN_CARDS_GROUP;
        // Above 9 groups, both gaps shrink in proportion to the group count. E.g. 10 groups take
        // 0.7153 off the card gap and 0.5007 off the group gap.
        if (cardGroups.Count() > 9)
        {
            DEFAULT_CARD_GAP = DEFAULT_CARD_GAP - (0.07153f * cardGroups.Count());
            DEFAULT_CARD_GROUP_GAP = DEFAULT_CARD_GROUP_GAP - (0.05007f * cardGroups.Count());
        }
        List<CardStrip> allCardStrip = new List<CardStrip>();
        // One counter per group type, filled as strips are built and then passed to every strip.
        int[] points = new int[System.Enum.GetNames(typeof(CardsGroupType)).Length];

        // Old strips are cleared first, because each call makes a new strip for every qualifying
        // group.
        DestroyAllCardStrip();
        int totalSpace = cardGroups.Count - 1;
        if (totalSpace < 0) { totalSpace = 0; }
        int sortingOrder = 10;
        float cardGap = DEFAULT_CARD_GAP;
        // totalCards is reduced by the group count before the width sums below use it.
        totalCards = totalCards - cardGroups.Count;
        float totalCardSize = GameConstants.CARDS_COUNT_FOR_PLAYERS * DEFAULT_CARD_GAP;
        // Width beyond the budget of CARDS_COUNT_FOR_PLAYERS card gaps is taken evenly off each
        // card gap. Substituting back, cards times the new gap plus the group gaps equals that
        // budget exactly, so the row keeps one width however many groups there are, unless the 0.5
        // floor applies.
        float totalDistance = (totalCards * DEFAULT_CARD_GAP + totalSpace * DEFAULT_CARD_GROUP_GAP) - totalCardSize;
        if (totalDistance < 0) { totalDistance = 0; }
        totalDistance = totalDistance / totalCards;
        cardGap = cardGap - totalDistance;
        if (cardGap < 0.5f) { cardGap = 0.5f; }
        float halfRowWidth = totalCards * cardGap + totalSpace * DEFAULT_CARD_GROUP_GAP;
        halfRowWidth = halfRowWidth / 2f;
        // The row starts half its width to the left of cardMidlePos, so it ends up centred.
        Vector3 cardPos = cardMidlePos;
        cardPos.x = cardPos.x + (-halfRowWidth);
        float originalCardPosY = cardPos.y;
        List<List<Card>> finalList = new List<List<Card>>();
        for (int j = 0; j < cardGroups.Count; j++)
        {
            // minX and maxX track the span of the group's placed cards for its strip.
            float minX = 1000;
            float maxX = -1000;

            //for card Strip
            int totalSkippedCard = 0;

            List<Card> filteredCards = new List<Card>();
            for (int i = 0; i < cardGroups[j].Count; i++)
            {
                // Submitted cards are skipped entirely: no layer, no move, no gap and no place in
                // finalList.
                if (cardGroups[j][i].ISSubmited())
                {
                    totalSkippedCard++;
                    continue;
                }

                // The sorting order rises along the row, so each card draws over the one to its
                // left.
                cardGroups[j][i].SetLayer(sortingOrder);
                sortingOrder++;
                filteredCards.Add(cardGroups[j][i]);

                //// checking if card is alred selected

                if (cardGroups[j][i].IsSelected())
                {
                    // Selected cards are raised by the selected offset; all others sit on the
                    // row's base y.
                    cardPos.y = originalCardPosY + GameConstants.SELECTED_CARD_UPWARD_POS;
                }
                else
                {
                    cardPos.y = originalCardPosY;
                }
                cardGroups[j][i].Move(cardPos, GameConstants.CARD_MOVE_ANIMATION_DURATION, isAnimate);
                if (cardPos.x < minX)
                {
                    minX = cardPos.x;
                }
                if (cardPos.x > maxX)
                {
                    maxX = cardPos.x;
                }

                // No card gap is added after a group's last entry, so the group gap alone
                // separates groups.
                if (i < cardGroups[j].Count - 1)
                {
                    cardPos.x = cardPos.x + cardGap;
                }
                ////this condition check if node to make space to put dummy card // this logic is valid for online game only 
                if (cardGroups[j][i].IsMakeForSpaceForDummyCard())
                {
                    // A card marked for a dummy space adds a second gap, which leaves a free slot
                    // after it.
                    cardPos.x = cardPos.x + cardGap;
                }
            }
            // finalList also keeps groups left empty because all of their cards were submitted.
            finalList.Add(filteredCards);
            cardPos.x = cardPos.x + DEFAULT_CARD_GROUP_GAP;

            // filling all the strip list with data .
            if (filteredCards.Count > 2)
            {
                // Only groups with more than two remaining cards get a strip. Its width scale
                // grows with the span from first to last card, and it sits 1.2 units below the
                // row.
                float distInTween = Vector3.Distance(new Vector3(minX, 0, 0), new Vector3(maxX, 0, 0));

                float scaleX = (distInTween / 0.5f) * GameConstants.CARD_GROUP_SCALE_FACTOR + 1f;
                Vector3 mid = new Vector3(minX + ((distInTween / 2f)), cardMidlePos.y - 1.2f, 0f);
                mid.x += GameConstants.CARD_GROUP_PADDING;
                CardStrip cardStrip = Instantiate(instance.cardGroupStripPrefab, instance.allStripsParent).GetComponent<CardStrip>();
                CardsGroupType cardsGroupType = GetGroupType(filteredCards);
                // Counts this group's type for the strip messages set below.
                points[((int)cardsGroupType)]++;
                cardStrip.SetStrip(mid, scaleX, minX + -0.86f, maxX + 0.956f, cardsGroupType);
                allCardStrip.Add(cardStrip);
            }

        }

        //sorting card strip by group order
        allCardStrip = allCardStrip.OrderBy(o => o.cardGroupOrder).ToList();
        // CardStrip's static totals are reset before any strip's message is set, so counts from a
        // previous layout do not carry over.
        CardStrip.totalPureSequenceCount = CardStrip.totalImpureSequenceCount = 0;
        for (int i = 0; i < allCardStrip.Count; i++)
        {
            allCardStrip[i].SetGroupMessage(points, i);
        }

        // Points are computed from finalList, so submitted cards are left out of the total.
        InGameUiManager.instance.UpdatePointsText("Points : " + AIBrainScript.CalculateCardPoints(finalList).totalCardGroupPoint);
    }

    //set the card in stack
    public static void SetCardStack(CardData cardData)
    {
        Debug.Log("set card stack for me to make chaal data = ");
        Debug.Log("set card stack for me to make chaal data = " + cardData);
        // Stores the reference; GetCardFrom copies it on every online stack draw.
        cardsStack = cardData;
    }

    public static void SetDiscardedCard(CardData cardData, bool isAddIntoQueue = true)
    {
        // A card joins openCardsList only offline and with isAddIntoQueue set, and a null card is
        // never pushed. TakeOutDiscardedCard passes false so that a card shown again is not added
        // twice.
        if (isAddIntoQueue)
        {
            if (GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE)
            {
                if (cardData != null)
                    openCardsList.Add(cardData);
            }
        }
        // Binds the table Card lazily when Init could not.
        if (discardedCard == null)
        {
            discardedCard = InGameManager.instance.tableCards[(int)CardType.DiscardedCard].GetComponent<Card>();
        }
        // Null blanks the slot and hides its joker icon.
        if (cardData == null)
        {
            discardedCard.ShowCardPicture(instance.blackTransperentCard);
            discardedCard.ToggleJokerIcon(false);
            return;
        }
        discardedCard.Init(cardData);

        discardedCard.ShowCardPicture(false);
    }

    public static void SetOldDiscardedCard(CardData cardData)
    {
        oldDiscardedCard = cardData;
    }

    public static void SettingBackSideCard()
    {
        // The selected back index must be valid for both cardStackVariation and
        // cardBackSideVariations.
        int selectedCardBackIndex = GlobalGameManager.instance.GetCardBackIndex();
        instance.backSideStackCard.sprite = instance.cardStackVariation[selectedCardBackIndex];
        instance.backSideStackCardForAnimation.sprite = instance.cardStackVariation[selectedCardBackIndex];
        currentCardBackSideSprite = instance.cardBackSideVariations[selectedCardBackIndex];
    }

    public static void SetWildJokerCard(CardData cardData)
    {
        // Only number, suit and sprite are copied, so the source's ids and server data are dropped
        // and later edits to the source do not change the wild joker.
        wildjokerCard = new CardData()
        {
            cardNumber = cardData.cardNumber,
            cardIcon = cardData.cardIcon,
            cardsSprite = cardData.cardsSprite,
        };
        // Needs InGameManager.instance to set the table sprite.
        InGameManager.instance.tableCards[(int)CardType.WILD_JOKER_CARD].GetComponent<SpriteRenderer>().sprite = wildjokerCard.cardsSprite;
    }

    public static void SetWildJokerCard(string serverResponse)
    {
        Debug.Log("Enter in set wild joker card = " + serverResponse);
        // Reads the first element of a JSON array. cardType gives the suit and cardTitle the
        // number, and int.Parse throws on non-numeric ids.
        LitJson.JsonData itemData = LitJson.JsonMapper.ToObject(serverResponse);
        Debug.Log(int.Parse(itemData[0]["cardId"].ToString()) + int.Parse(itemData[0]["cardIndex"].ToString()) + itemData[0]["cardTitle"].ToString() + itemData[0]["cardType"].ToString() + int.Parse(itemData[0]["cardValue"].ToString()));
        wildjokerCard = new CardData()
        {
            serverCardObject = new ServerCardObject()
            {
                cardId = int.Parse(itemData[0]["cardId"].ToString()),
                cardIndex = int.Parse(itemData[0]["cardIndex"].ToString()),
                cardTitle = itemData[0]["cardTitle"].ToString(),
                cardType = itemData[0]["cardType"].ToString(),
                cardValue = int.Parse(itemData[0]["cardValue"].ToString()),
            }
        };
        wildjokerCard.cardId = wildjokerCard.serverCardObject.cardId;
        wildjokerCard.cardIndex = wildjokerCard.serverCardObject.cardIndex;
        wildjokerCard.cardIcon = GetCardIcon(wildjokerCard.serverCardObject.cardType);
        wildjokerCard.cardNumber = GetCardNumber(wildjokerCard.serverCardObject.cardTitle);
        // The sprite is derived from suit and number, so Init must already have loaded
        // cardSprites.
        wildjokerCard.cardsSprite = GetCardSprite(wildjokerCard);
        Debug.LogError("spawn card = " + wildjokerCard.serverCardObject.cardId + " may card id = " + wildjokerCard.cardId);
        InGameManager.instance.tableCards[(int)CardType.WILD_JOKER_CARD].GetComponent<SpriteRenderer>().sprite = wildjokerCard.cardsSprite;
    }

    public static void ShowCardAnimation(AllPlayersCard[] listOfCards, int playerWhosTurn, Action<int, bool> callbackMethod)
    {
        // The coroutine runs on instance, so it stops if that object is disabled or destroyed.
        instance.StartCoroutine(instance.WaitAndShowCardAnimation(listOfCards, playerWhosTurn, callbackMethod));
    }

    public static List<Card> SortCard(List<Card> listOfCards, bool isShortInAscendingOrder)
    {
        // An empty list throws ArgumentOutOfRangeException here.
        Card emptyCard = listOfCards[0];
        // Bubble sort by number value, ascending and in place; the strict comparison keeps cards
        // with equal numbers in their original order.
        for (int j = 0; j < listOfCards.Count; j++)
        {
            for (int i = 0; i < listOfCards.Count - 1; i++)
            {
                if ((int)listOfCards[i].GetCardData().cardNumber > (int)listOfCards[i + 1].GetCardData().cardNumber)
                {
                    Card tempCard = listOfCards[i];
                    listOfCards[i] = listOfCards[i + 1];
                    listOfCards[i + 1] = tempCard;
                }
            }
        }
        // Aces move to the front when IsAceWillBeAtLeft finds the low ranks closer. E.g. 3, Ace, 2
        // sorts to 2, 3, Ace and then becomes Ace, 2, 3.
        if (IsNumberExist(listOfCards, CardNumber.ACE) && IsAceWillBeAtLeft(listOfCards))
        {
            List<Card> cardsToBeInIconWise = new List<Card>();
            // Aces are pulled out from index 1 onward, stepping back after each removal so the
            // next card is not skipped.
            for (int i = 1; i < listOfCards.Count; i++)
            {
                if (listOfCards[i].GetCardData().cardNumber == CardNumber.ACE)
                {
                    cardsToBeInIconWise.Add(listOfCards[i]);
                    listOfCards.RemoveAt(i);
                    i--;
                }
            }
            // Aces are ordered by suit and then inserted from last to first at index 0, so they
            // end at the front in that suit order.
            cardsToBeInIconWise = new List<Card>(SortCardIconWise(cardsToBeInIconWise));
            for (int i = cardsToBeInIconWise.Count() - 1; i >= 0; i--)
            {
                listOfCards.Insert(0, cardsToBeInIconWise[i]);
            }

        }

        // Ascending returns the same list, sorted in place. Descending builds a new reversed list
        // and leaves the input in ascending order.
        if (isShortInAscendingOrder)
        {
            return listOfCards;
        }
        else
        {
            List<Card> shorted = new List<Card>();
            for (int i = (listOfCards.Count - 1); i >= 0; i--)
            {
                shorted.Add(listOfCards[i]);
            }
            return shorted;
        }
    }

    private static List<Card> SortCardIconWise(List<Card> availableCards)
    {
        //sorting all card in ascending order
        for (int j = 0; j < availableCards.Count(); j++)
        {
            // Bubble sort by suit value, in place; cards of equal suit keep their order.
            for (int i = 0; i < availableCards.Count() - 1; i++)
            {
                if ((int)availableCards[i].GetCardData().cardIcon > (int)availableCards[i + 1].GetCardData().cardIcon)
                {
                    Card tempCard = availableCards[i];
                    availableCards[i] = availableCards[i + 1];
                    availableCards[i + 1] = tempCard;
                }
            }
        }
        return availableCards;
    }

    //this method spawn the card from there card id and all other value retrieves from server response inside the scene
    public static Card SpawnCard(string cardId, string cardIndex, string cardTitle, string cardType, string cardValue,
        GameObject cardPrfab, Transform spawnTransform, Transform cardParent, int orderInLayer = 0, bool isTurnCard = false, bool IsHideJokerIcon = false)
    {
        // The id, index and value strings go through int.Parse, which throws on non-numeric text.
        // The suit comes from cardType and the number from cardTitle.
        CardData cardData = new CardData()
        {
            serverCardObject = new ServerCardObject()
            {
                cardId = int.Parse(cardId),
                cardIndex = int.Parse(cardIndex),
                cardTitle = cardTitle,
                cardType = cardType,
                cardValue = int.Parse(cardValue),
            },
            cardId = int.Parse(cardId),
            cardIndex = int.Parse(cardIndex),
            cardIcon = GetCardIcon(cardType),
            cardNumber = GetCardNumber(cardTitle),
        };
        Debug.LogError("spawn card = " + cardData.serverCardObject.cardId + " may card id = " + cardData.cardId);
        cardData.cardsSprite = GetCardSprite(cardData);
        Card spawnedCard = null;

        // Without a spawn point, the card is created far off screen, at 1000 on every axis, and
        // initialised with no back sprite, passing true where the other branch passes
        // IsHideJokerIcon.
        if (spawnTransform == null)
        {
            spawnedCard = Instantiate(cardPrfab, Vector3.one * 100, Quaternion.identity).GetComponent<Card>();
            spawnedCard.transform.parent = cardParent;
            spawnedCard.transform.position = Vector3.one * 1000;
            spawnedCard.Init(cardData, null, true);
        }
        else
        {
            spawnedCard = Instantiate(cardPrfab, cardParent).GetComponent<Card>();
            spawnedCard.transform.position = spawnTransform.position;
            // A turn card gets no back sprite and has ShowCardPicture(false) applied after
            // layering; any other card gets the current back sprite.
            if (isTurnCard)
            {
                spawnedCard.Init(cardData, null, IsHideJokerIcon);
            }
            else
            {

                spawnedCard.Init(cardData, currentCardBackSideSprite, IsHideJokerIcon);
            }
        }
        spawnedCard.SetLayer(orderInLayer);
        if (isTurnCard) { spawnedCard.ShowCardPicture(false); }
        return spawnedCard;
    }

    //this method spawn the card Instantiate
    public static Card SpawnCard(GameObject cardPrefab, Transform cardSpawnTransform, CardData cardData, Transform allCardsParent, int orderInLayer = 0, bool isTurnCard = false, bool isHideJokerCard = false)
    {
        // Created at the spawn point's position. Assigning the parent keeps that world position,
        // and the spawn point's localScale is then applied relative to the new parent.
        Card spawnedCard = Instantiate(cardPrefab, cardSpawnTransform.position, Quaternion.identity).GetComponent<Card>();
        spawnedCard.gameObject.transform.parent = allCardsParent;
        spawnedCard.transform.localScale = cardSpawnTransform.localScale;
        // With null data, the card is spawned but never initialised.
        if (cardData != null)
        {
            if (isTurnCard)
            {
                spawnedCard.Init(cardData, null, isHideJokerCard);
            }
            else
            {
                spawnedCard.Init(cardData, currentCardBackSideSprite, isHideJokerCard);
            }
        }

        if (isTurnCard) { spawnedCard.ShowCardPicture(false); }
        spawnedCard.SetLayer(orderInLayer);
        return spawnedCard;
    }

    public static void TakeOutDiscardedCard()
    {
        // Shows the card recorded by GetCardFrom without pushing it onto openCardsList, where it
        // is still the last element; null blanks the slot.
        SetDiscardedCard(oldDiscardedCard, false);
    }

    IEnumerator WaitAndGenerateRandomCardIndex(int playerCount, Action<List<AllPlayersCard>, int> callBackMethod)
    {
        int totalCardSprite = GetTotalCardSpriteCount();
        List<CardData> cardDatas = new List<CardData>();
        //generating all cards prefab
        for (int i = 0; i < totalCardSprite; i++)
        {
            // One CardData per front sprite, yielding a frame each, so the build is spread over
            // many frames.
            cardDatas.Add(getCardDataBySpriteIndex(i));
            yield return new WaitForEndOfFrame();
        }

        //generating jokers
        cardDatas.Add(getCardDataBySpriteIndex(totalCardSprite));
        // The index equal to the sprite count yields the printed joker. Doubling then gives two
        // decks with a joker each, 106 entries for 52 fronts, with each CardData object appearing
        // twice.
        cardDatas.AddRange(cardDatas);//for second deck of cards
        closeCardsList = new List<CardData>();
        openCardsList = new List<CardData>();


        for (int i = 0; i < cardDatas.Count; i++)
        {
            // Each pass moves a random remaining card to the draw pile. The i-- keeps i at 0, so
            // the loop runs until cardDatas is empty, one frame per card.
            int randomIndex = UnityEngine.Random.Range(0, cardDatas.Count);
            closeCardsList.Add(cardDatas[randomIndex]);
            cardDatas.RemoveAt(randomIndex);
            i--;
            yield return new WaitForEndOfFrame();
        }

        //setting the wild joker card
        bool IsWildJokerCardFound = false;
        int indexOfRandomJokerCard = 0;
        while (!IsWildJokerCardFound)
        {
            // The wild joker is the first card from the start of the shuffled pile that is not a
            // printed joker, and it is removed from the draw pile.
            CardData jokerCardData = closeCardsList[indexOfRandomJokerCard];
            if (jokerCardData.cardNumber != CardNumber.JOKER)
            {
                IsWildJokerCardFound = true;
                SetWildJokerCard(jokerCardData);
                closeCardsList.RemoveAt(indexOfRandomJokerCard);
            }
            if (indexOfRandomJokerCard < closeCardsList.Count)
            {
                indexOfRandomJokerCard++;
            }
            yield return new WaitForEndOfFrame();
        }

        // now you can distribute the card

        List<AllPlayersCard> allPlayersCards = new List<AllPlayersCard>();
        PlayerPersonalDetails playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        string[] allBotsName = InGameManager.instance.GetBotsName(playerCount);
        // Player 0 is the local user. Bots get userId i - 100 (bot 1 gets -99) and the bot name at
        // their own index.
        for (int i = 0; i < playerCount; i++)
        {
            AllPlayersCard player = new AllPlayersCard();
            PlayerData playerData = new PlayerData();
            player.profileUrl = "";
            if (i != 0)
            {
                playerData.userId = i - 100;
                playerData.userName = allBotsName[i];
                playerData.socketId = "" + playerData.userId;

            }
            else
            {
                playerData.userId = GlobalGameManager.USER_ID;
                playerData.userName = playerPersonalDetails.userName;
                playerData.socketId = "" + playerData.userId;
            }
            player.playerData = playerData;
            player.cardData = new List<Card>();
            for (int j = 0; j < GameConstants.CARDS_COUNT_FOR_PLAYERS; j++)
            {
                // Each player in turn takes the next CARDS_COUNT_FOR_PLAYERS cards from the front
                // of the draw pile, spawned with the back sprite and their joker icons hidden.
                Card card = SpawnCard(InGameManager.instance.cardsPrefab, InGameManager.instance.cardsAnimationStartPos, closeCardsList[0], InGameManager.instance.allCardsParent, 0, false, true);
                closeCardsList.RemoveAt(0);
                player.cardData.Add(card);
                yield return new WaitForEndOfFrame();
            }
            allPlayersCards.Add(player);
            player = null;
        }
        yield return new WaitForEndOfFrame();
        Debug.LogError("allplayer list" + allPlayersCards.Count + " ");
        // The starting turn goes to the userId of a random player.
        callBackMethod.Invoke(allPlayersCards, allPlayersCards[UnityEngine.Random.Range(0, allPlayersCards.Count)].playerData.userId);
        Debug.Log("Initialization ends at " + Time.time);

    }

    IEnumerator WaitAndShowCardAnimation(AllPlayersCard[] listOfCards, int playerWhosTurn, Action<int, bool> callbackMethod)
    {
        yield return new WaitForSeconds(0.10f);
        int ownDataIndex = 0;
        Vector3 cardTargetPos = Vector3.zero;
        for (int i = 0; i < listOfCards.Length; i++)
        {
            // Finds the local user's hand. If no hand matches USER_ID, index 0 and a zero target
            // are used.
            if (listOfCards[i].playerData.userId == GlobalGameManager.USER_ID)
            {
                ownDataIndex = i;
                cardTargetPos = listOfCards[i].cardTargetPos;
            }
        }
        // The local user's cards start 7.8 units right of the target and step left, so hand index
        // 12 ends rightmost and index 0 leftmost.
        cardTargetPos.x = cardTargetPos.x + 7.8f;
        int sortOrder = 1;
        bool isOffline = GlobalGameManager.instance.GetGameMode() == GameMode.OFFLINE;
        SoundManager.instance.PlayCardMoveSound();
        // Indexes 12 down to 0 are read in every hand, so each hand needs at least 13 entries. One
        // card per hand is handled per round, 0.01 seconds apart.
        for (int i = 12; i >= 0; i--)
        {
            for (int j = 0; j < listOfCards.Length; j++)
            {
                if (listOfCards[j].cardData[i] != null)
                {
                    Card cardScript = listOfCards[j].cardData[i];
                    if (cardScript.IsSelected()) { cardScript.UnSelectCard(); }
                    if (j == ownDataIndex)
                    {
                        cardScript.Move(cardTargetPos, 1f);
                        cardTargetPos.x = cardTargetPos.x + -GameConstants.DISTANCE_BETWEEN_CARDS;
                        cardScript.SetLayer(sortOrder);
                        sortOrder++;
                    }
                    else
                    {
                        // Other players' cards are parked off screen when offline, where the
                        // objects are kept, and destroyed when online.
                        if (isOffline)
                        {
                            cardScript.transform.position = Vector3.one * 100;
                        }
                        else
                        {
                            Destroy(cardScript.gameObject);
                        }
                    }
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        if (InGameManager.instance != null)
        {
            InGameManager.instance.HideCardActionPopUps();
        }
        yield return new WaitForSeconds(1f);
        // The callback fires one second after the last card starts moving, with the turn owner and
        // true.
        callbackMethod.Invoke(playerWhosTurn, true);
        yield return new WaitForSeconds(3f);
    }


    //this method only execute after long drag and move the card to discard deck..
    IEnumerator WaitAndShufleCards()
    {
        // Sets isShuffling so CheckAvailableCardsInDeck stays out while this runs. The discard
        // pile must not be empty, or the top-card read below throws.
        isShuffling = true;
        Timer.instance.PauseTimer();
        DragHandller.instance.ToggleDragging(false);
        InGameUiManager.instance.ShowSocketMessage("Shuffling Cards...");

        //get the last card on pule of discarded cards
        CardData lastCard = openCardsList[openCardsList.Count() - 1];

        //remove the card from the discarded card list
        openCardsList.RemoveAt(openCardsList.Count() - 1);

        List<CardData> shuffledDatas = new List<CardData>();
        closeCardsList.AddRange(openCardsList);
        openCardsList.Clear();
        yield return new WaitForSeconds(1f);
        // Same random-pick shuffle as CheckAvailableCardsInDeck, yielding briefly after every 10
        // cards.
        for (int i = 0, j = closeCardsList.Count(); i < j; i++)
        {
            int randomCardIndex = UnityEngine.Random.Range(0, closeCardsList.Count());
            shuffledDatas.Add(closeCardsList[randomCardIndex]);
            closeCardsList.RemoveAt(randomCardIndex);
            if (shuffledDatas.Count() % 10 == 0)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.1f);
        //this line below is for testing perpose only to check the count of remaining list
        if (closeCardsList.Count() > 0)
        {
            Debug.LogError("Something went wrong card shuffling not succed");
        }
        closeCardsList.AddRange(shuffledDatas);

        // Only the old top card remains as the discard.
        openCardsList.Add(lastCard);
        discardedCard.ShowCardPicture(lastCard.cardsSprite);
        // Input stays blocked for 4 more seconds while the message shows. Then the timer, message
        // and dragging are restored and the flag is cleared.
        yield return new WaitForSeconds(4f);
        Timer.instance.ResumeTimer();
        InGameUiManager.instance.DestroyOldScreen(InGameScreens.SocketMessage);
        DragHandller.instance.ToggleDragging(true);
        isShuffling = false;
    }


    #endregion
}
