public enum CardNumber
{
    // TWO = 0 ... KING = 11, ACE = 12, JOKER = 13: CardsManager's arithmetic needs this order.
    TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE, TEN, JACK, QUEEN, KING, ACE, JOKER
}
