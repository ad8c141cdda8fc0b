/*
 * Finds, for a hand of cards, the split into consecutive groups that scores the fewest points, and
 * classifies card groups as pure sequence, impure sequence, set or loose cards. Start builds two
 * index tables once: every rotation of the hand positions, and every list of group sizes that sums
 * to the hand size. FindBestCardSequence runs a coroutine over several frames. Each pass reorders
 * the hand by a rotation, cuts it by each size list, scores the cut with CalculateCardPoints, and
 * finally hands the best grouping, its score and an optional card to drop to a callback. The
 * static classifiers and scorer need no instance, but the search needs Start to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBrainScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at whichever instance awoke last.
	/// </summary>
	public static AIBrainScript instance;

	/// <summary>
	/// Every rotation of positions 0..N-1, for N=3: [0,1,2], [1,2,0], [2,0,1].
	/// </summary>
	private List<List<int>> cardSequence;

	/// <summary>
	/// The same list object as mainVariationList, so calling GetAllPossibleGroupSequence again
	/// would clear it.
	/// </summary>
	private List<List<int>> cardGroups;

	/// <summary>
	/// One text label per cardGroups entry in the same index order, for example "1-3-1".
	/// </summary>
	public List<string> allCardsGroupDummy = new List<string>();

	void Awake()
	{
		instance = this;
	}


	/// <summary>
	/// Scratch list shared by FindSequence and GetAllPossibleGroupSequence; it is returned as is
	/// rather than copied.
	/// </summary>
	private List<List<int>> mainVariationList = new List<List<int>>();

	/// <summary>
	/// While currentNumber is above 3, records the prefix plus (currentNumber-1, remainingNumber+1)
	/// and recurses, so the recorded sizes keep their sum. At 3 or below it only appends to
	/// groupVariations, which is a copy the caller throws away. Example: (4, 0, [1]) records
	/// [1,3,1].
	/// </summary>
	private void FindSequence(int currentNumber, int remainingNumber, List<int> groupVariations)
	{
		if (currentNumber <= 3)
		{
			if (currentNumber > 0)
			{
				groupVariations.Add(currentNumber);
				FindSequence(remainingNumber, 0, groupVariations);
			}
			return;
		}
		List<int> newGroupVariations = new List<int>(groupVariations);
		currentNumber--;
		remainingNumber++;
		newGroupVariations.Add(currentNumber);
		newGroupVariations.Add(remainingNumber);
		mainVariationList.Add(newGroupVariations);
		FindSequence(currentNumber, remainingNumber, groupVariations);
	}

	/// <summary>
	/// Every list sums to cardsCount: a leading size cardsCount-i, then i, plus FindSequence's
	/// splits of i. For 5 this gives [5], [4,1], [3,2], [2,3], [1,3,1], [1,4]; for 0 it gives an
	/// empty list.
	/// </summary>
	private List<List<int>> GetAllPossibleGroupSequence(int cardsCount)
	{
		mainVariationList.Clear();
		for (int i = 0; i < cardsCount; i++)
		{
			List<int> newVariations = new List<int>() { cardsCount - i };
			if (i <= 0)
			{
				mainVariationList.Add(newVariations);
			}
			else
			{
				FindSequence(i, 0, new List<int>(newVariations));
				newVariations.Add(i);
				mainVariationList.Add(newVariations);
			}
		}
		return mainVariationList;
	}

	// Use this for initialization
	void Start()
	{
		// FindBestCardSequence reads both tables, so it must not be called before Start has run.
		cardSequence = GetSomeCardSequence(GameConstants.CARDS_COUNT_FOR_PLAYERS);
		cardGroups = GetAllPossibleGroupSequence(GameConstants.CARDS_COUNT_FOR_PLAYERS);

		for (int i = 0; i < cardGroups.Count; i++)
		{
			allCardsGroupDummy.Add(GetSequence(cardGroups[i]));
		}
	}

	private string GetSequence(List<int> listOfNum)
	{
		string seqInString = "";
		for (int i = 0; i < listOfNum.Count; i++)
		{
			seqInString += listOfNum[i];
			if (i < listOfNum.Count - 1)
			{
				seqInString += "-";
			}
		}
		return seqInString;
	}
	public void FindBestCardSequence(List<Card> availableCards, Action<List<List<Card>>, int, Card> callBackMethod, bool isGetRemovableCard)
	{
		StartCoroutine(WaitAndFindBestCardSequence(availableCards, callBackMethod, isGetRemovableCard));
	}

	IEnumerator WaitAndFindBestCardSequence(List<Card> availableCards, Action<List<List<Card>>, int, Card> callBackMethod, bool isGetRemovableCard)
	{
		// Waiting here and yielding after each pass spreads the search over frames, so the
		// callback runs several frames after the call.
		yield return new WaitForEndOfFrame();
		float startTime = Time.time;
		float iterationTime = 0;
		// The same cap as in CalculateCardPoints, so a split only replaces the result when it
		// scores below the cap.
		int minimumPoint = GameConstants.MAX_CARDS_POINT;
		List<List<Card>> finalCardGroup = null;

		// Starts null, so the first non-joker card tried stands as the drop until a grouping scores
		// below the cap.
		Card bestCardTillNow = null;

		// An index into cardGroups used as a fallback grouping on the first pass; an index at or
		// past cardGroups.Count never matches.
		int prefferedGroup = GetRandomGroupForBots();

		// One pass per rotation; with isGetRemovableCard, one pass per card of the hand with card k
		// removed, so availableCards must then hold one card more than a rotation.
		for (int k = 0; k < (isGetRemovableCard ? availableCards.Count : cardSequence.Count); k++)
		{
			// A fresh copy, so RemoveAt leaves the caller's list intact.
			List<Card> cardsToConsider = new List<Card>(availableCards);
			Card cardToDrop = null;
			if (isGetRemovableCard)
			{
				cardToDrop = cardsToConsider[k];
				if (bestCardTillNow == null)
				{
					if (!CardsManager.IsJokerCard(cardToDrop.GetCardData()))
					{
						bestCardTillNow = cardToDrop;
					}
				}
				cardsToConsider.RemoveAt(k);
			}

			// The rotation picks the starting card and the size list then cuts consecutive runs.
			// For 5 cards, rotation [2,3,4,0,1] with sizes [3,2] gives {c2,c3,c4} and {c0,c1}.
			List<Card> originalCardData = ChangeCardOrder(cardsToConsider, cardSequence[k % cardSequence.Count]);
			for (int m = 0; m < cardGroups.Count; m++)
			{
				List<List<Card>> cardsGroup = MakeCardGroup(originalCardData, cardGroups[m]);
				int totalPoint = CalculateCardPoints(cardsGroup).totalCardGroupPoint;
				if (totalPoint < minimumPoint)
				{
					minimumPoint = totalPoint;
					finalCardGroup = cardsGroup;
					// Without isGetRemovableCard, cardToDrop is null, so the callback receives
					// null.
					bestCardTillNow = cardToDrop;
				}
				else if (finalCardGroup == null && k == 0)
				{
					// On the first pass, if nothing has scored below the cap, the preferred
					// grouping is kept so the callback can still get a grouping; a later grouping
					// below the cap replaces it.
					if (prefferedGroup == m)
					{
						finalCardGroup = cardsGroup;
					}
				}

				float endTime = Time.time;
				iterationTime += (Time.time - endTime);
			}

			yield return new WaitForEndOfFrame();
		}
		// With no callback the result is only logged as an error and then dropped.
		if (callBackMethod == null)
		{
			Debug.LogError("Null reference exception found callBackMethod is null...");
		}
		else
		{
			callBackMethod(finalCardGroup, minimumPoint, bestCardTillNow);
		}
	}

	private int GetRandomGroupForBots()
	{
		// The int overload of Random.Range excludes its maximum, so this picks 0 to 3 and the
		// results are 15–17, 21–25, 29–35 or 39–48.
		int randomGroupIndex = UnityEngine.Random.Range(0, 4);

		switch (randomGroupIndex) {
		case 0:
			return UnityEngine.Random.Range (15, 18);
		case 1:
			return UnityEngine.Random.Range (21, 26);
		case 2:
			return UnityEngine.Random.Range (29, 36);
		case 3:
			return UnityEngine.Random.Range (39, 49);
		default:
			Debug.LogError ("Unhandled group index found in AiBrainScript");
			return UnityEngine.Random.Range (39, 49);
		}
	}


	/// <summary>
	/// Every index in cardIndexes must be below availableCards.Count.
	/// </summary>
	private List<Card> ChangeCardOrder(List<Card> availableCards, List<int> cardIndexes)
	{
		List<Card> cards = new List<Card>();
		for (int i = 0; i < cardIndexes.Count; i++)
		{
			cards.Add(availableCards[cardIndexes[i]]);
		}
		return cards;
	}
	/// <summary>
	/// Takes cards in order, cardGroups[i] at a time; the sizes must not add up to more than
	/// availableCards.Count.
	/// </summary>
	private List<List<Card>> MakeCardGroup(List<Card> availableCards, List<int> cardGroups)
	{
		List<List<Card>> cards = new List<List<Card>>();
		int count = 0;
		for (int i = 0; i < cardGroups.Count; i++)
		{
			List<Card> cardsSeq = new List<Card>();
			for (int j = 0; j < cardGroups[i]; j++)
			{
				cardsSeq.Add(availableCards[count]);
				count++;
			}
			cards.Add(cardsSeq);
		}
		return cards;
	}

	/// <summary>
	/// Classifies each group, testing pure sequence first, then impure sequence, then set. Only
	/// some groups are then scored, and the total is capped.
	/// </summary>
	public static CardGroupData CalculateCardPoints(List<List<Card>> availableCards)
	{
		CardGroupData cardGroupData = new CardGroupData();
		cardGroupData.cardGroupType = new List<CardsGroupType>();
		cardGroupData.totalCardGroupPoint = 0;
		int pureCount = 0, ImPureCount = 0, setCount = 0;
		for (int i = 0; i < availableCards.Count; i++)
		{
			if (IsPureSequence(availableCards[i]))
			{
				// A pure run of six or more counts twice, so it alone meets the two-sequence
				// condition below.
				if (availableCards[i].Count < 6)
				{
					pureCount++;
				}
				else
				{
					pureCount += 2;
				}
				cardGroupData.cardGroupType.Add(CardsGroupType.PURE_SEQUENCE);
			}
			else if (IsImPureSequence(availableCards[i]))
			{
				ImPureCount++;
				cardGroupData.cardGroupType.Add(CardsGroupType.IMPURE_SEQUENCE);
			}
			else if (IsSet(availableCards[i]))
			{
				setCount++;
				cardGroupData.cardGroupType.Add(CardsGroupType.SET);
			}
			else{
				cardGroupData.cardGroupType.Add(CardsGroupType.NORMAL);
			}
		}
		bool isPureSequenceExist = false;
		bool isSetExist = false;
		// isSetExist is true only when there is at least one pure sequence and pure plus impure
		// counts reach two.
		if (pureCount >= 1)
		{
			isPureSequenceExist = true;
			if ((pureCount + ImPureCount) >= 2)
			{
				isSetExist = true;
			}
		}

		// With both flags set, only NORMAL groups score. With no pure sequence, every group
		// scores. With a pure sequence but no second one, NORMAL and SET groups score. Example:
		// pure, impure, set, normal groups mean only the normal group adds points.
		for (int i = 0; i < availableCards.Count; i++)
		{
			if (isPureSequenceExist & isSetExist)
			{
				if (cardGroupData.cardGroupType[i] == CardsGroupType.NORMAL)
				{
					int point = CardsManager.CalculateCardPoints(availableCards[i], isPureSequenceExist);
					cardGroupData.totalCardGroupPoint += point;
				}
			}
			else if (!isPureSequenceExist)
			{
				int point = CardsManager.CalculateCardPoints(availableCards[i], isPureSequenceExist);
				cardGroupData.totalCardGroupPoint += point;
			}
			else if ((cardGroupData.cardGroupType[i] == CardsGroupType.NORMAL) || (cardGroupData.cardGroupType[i] == CardsGroupType.SET))
			{
				int point = CardsManager.CalculateCardPoints(availableCards[i], isPureSequenceExist);
				cardGroupData.totalCardGroupPoint += point;
			}
		}
		// Capping at MAX_CARDS_POINT is why the search compares with strict less-than.
		if (cardGroupData.totalCardGroupPoint > GameConstants.MAX_CARDS_POINT)
		{
			cardGroupData.totalCardGroupPoint = GameConstants.MAX_CARDS_POINT;
		}

		return cardGroupData;
	}
	public static bool IsImPureSequence(List<Card> cardData)
	{
		if (cardData.Count < 3)
		{
			return false;
		}
		List<Card> availableCards = new List<Card>(cardData);

		if (availableCards.Count < 3)
		{
			return false;
		}
		else
		{
			// No joker means not impure. All jokers, or all but one, means impure. Otherwise the
			// non-joker cards must share a suit and have gaps that the jokers can fill.
			int jokerCount = CardsManager.CountJokerCardInList(availableCards);
			if (jokerCount == 0)
			{
				return false;
			}
			else if (jokerCount >= availableCards.Count)
			{
				return true;
			}
			else if (jokerCount == (availableCards.Count - 1))
			{
				return true;
			}
			else
			{
				CardIcon currentIcon = availableCards[0].GetCardData().cardIcon;
				int currentNumber = -1;
				CardNumber lastJokerNumber = CardNumber.ACE;

				// Stepping k back after RemoveAt keeps the index on the element that shifted into
				// its place.
				for (int k = 0; k < availableCards.Count; k++)
				{
					if (CardsManager.IsJokerCard(availableCards[k].GetCardData()))
					{
						availableCards.RemoveAt(k);
						k--;
					}
				}
				availableCards = CardsManager.SortCard(availableCards, true);

				int distanceConunter = 0;
				for (int i = 0; i < availableCards.Count; i++)
				{
					if (currentNumber == -1)
					{
						currentIcon = availableCards[i].GetCardData().cardIcon;
						currentNumber = (int)availableCards[i].GetCardData().cardNumber;
						lastJokerNumber = availableCards[i].GetCardData().cardNumber;
					}
					else
					{
						if (availableCards[i].GetCardData().cardIcon != currentIcon)
						{
							return false;
						}
					}
					if (i < availableCards.Count - 1)
					{
						// Each adjacent pair adds the smaller of the two directional distances
						// from CountCardsDistance.
						int distanceOne = CardsManager.CountCardsDistance(availableCards[i].GetCardData().cardNumber, availableCards[i + 1].GetCardData().cardNumber);
						int distanceTwo = CardsManager.CountCardsDistance(availableCards[i + 1].GetCardData().cardNumber, availableCards[i].GetCardData().cardNumber);
						if (distanceOne < distanceTwo)
						{
							distanceConunter += distanceOne;
						}
						else
						{
							distanceConunter += distanceTwo;
						}
					}
				}
				// With 2 jokers, a summed distance of 2 passes and 3 fails.
				if ((distanceConunter == 0) || (distanceConunter <= jokerCount))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool IsPureSequence(List<Card> cardData)
	{
		if (cardData.Count < 3)
		{
			return false;
		}
		List<Card> availableCards = new List<Card>(cardData);
		if (availableCards.Count < 3)
		{
			return false;
		}
		else
		{
			// A group that CardsManager.IsOriginalJokerExistInList reports as holding an original
			// joker is never pure.
			if (CardsManager.IsOriginalJokerExistInList(availableCards))
			{
				return false;
			}
			availableCards = CardsManager.SortCard(availableCards, true);
			CardIcon currentIcon = availableCards[0].GetCardData().cardIcon;
			for (int i = 1; i < availableCards.Count; i++)
			{
				if (availableCards[i].GetCardData().cardIcon != currentIcon)
				{
					return false;
				}
				// After sorting, each card must share the first card's suit and equal
				// GetNextValidCardNumber of the card before it.
				CardNumber nextNumber = CardsManager.GetNextValidCardNumber(availableCards[i - 1].GetCardData().cardNumber);

				if (availableCards[i].GetCardData().cardNumber != nextNumber)
				{
					return false;
				}
			}
		}
		return true;
	}

	public static bool IsSet(List<Card> cardData)
	{
		if (cardData.Count < 3)
		{
			return false;
		}
		else
		{
			List<Card> availableCards = new List<Card>(cardData);
			int jokerCount = CardsManager.CountJokerCardInList(availableCards);
			bool isDuplicateCardIconExist = CardsManager.IsDuplicateIconExist(availableCards);
			bool isAllCardsNumberSame = CardsManager.IsAllCardsNumberSame(availableCards);
			// Distinct suits with one shared number makes a set whatever the joker count.
			if ((!isDuplicateCardIconExist) && isAllCardsNumberSame)
			{
				return true;
			}
			else if (jokerCount == availableCards.Count)
			{
				// An all-joker group is not a set, but IsImPureSequence accepts it, and the scorer
				// tests that first.
				return false;
			}
			else if (jokerCount == (availableCards.Count - 1))
			{
				// One non-joker card plus jokers counts as a set.
				return true;
			}
			else if (isDuplicateCardIconExist)
			{
				return false;
			}
			else if (!isAllCardsNumberSame)
			{
				return false;
			}
			return true;
		}
	}

	public static Card GetDiscardableCard(List<Card> availableCards)
	{
		// The int overload excludes the maximum, so each card is equally likely; an empty list
		// makes the index out of range and throws.
		return availableCards[UnityEngine.Random.Range(0, availableCards.Count)];
	}

	/// <summary>
	/// For 4 cards the rotations are [0,1,2,3], [1,2,3,0], [2,3,0,1], [3,0,1,2].
	/// </summary>
	private List<List<int>> GetSomeCardSequence(int numberOfCards)
	{
		List<List<int>> cardSequece = new List<List<int>>();
		for (int j = 0; j < numberOfCards; j++)
		{
			int start = j;
			int count = 0;
			List<int> seq = new List<int>();
			while (count < numberOfCards)
			{
				seq.Add(start);
				start++;
				count++;
				if (start >= numberOfCards)
				{
					start = 0;
				}
			}
			cardSequece.Add(seq);
		}
		return cardSequece;
	}

	public static Card ChooseRightCard(Card firstCard, Card secondCard, List<Card> availableCards)
	{
		// The result is either card with even odds; the list is not consulted.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			return firstCard;
		}
		else
		{
			return secondCard;
		}
	}
}
