/*
 * Holds a hand's group types and the total points of that grouping.
 */
using System.Collections.Generic;

public class CardGroupData
{
    public List<CardsGroupType> cardGroupType;
    public int totalCardGroupPoint;
}
