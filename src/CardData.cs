/*
 * Serializable card record: ids, icon, number, face sprite and server object.
 */
using UnityEngine;

[System.Serializable]
public class CardData
{
    public int cardId;
    public int cardIndex;
    public CardIcon cardIcon;
    public CardNumber cardNumber;
    public Sprite cardsSprite;
    public ServerCardObject serverCardObject;
}
