/// <summary>
/// Names five card categories; Stack is zero, so it is the default.
/// </summary>
public enum CardType
{
    Stack,
    DiscardedCard,
    FinishCard,
    WILD_JOKER_CARD,
    NULL,
}
