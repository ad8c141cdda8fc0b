/*
 * Holds one table seat: the seat's Transform and that player's cards. ToggleFoldCard folds or
 * unfolds by passing the fold flag to each card in availableCards, which the constructor takes
 * from playerCards.cardData.
 */
using System.Collections.Generic;
using UnityEngine;

//one seat of the table
public class Player
{
    public AllPlayersCard playerCards;
    public Transform seat;
    public int totalCardGroups;
    public List<Card> availableCards;

    public Player(AllPlayersCard playerCards, Transform seat)
    {
        this.playerCards = playerCards;
        this.seat = seat;
        availableCards = playerCards.cardData;
    }

    //folded cards show their back side
    public void ToggleFoldCard(bool isFold)
    {
        Debug.Log("Fold cards of " + playerCards.playerData.userName + " = " + isFold);
        for (int i = 0; i < availableCards.Count; i++)
        {
            availableCards[i].ShowCardPicture(isFold);
        }
    }
}
