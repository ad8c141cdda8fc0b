/// <summary>
/// Names taking or putting a card, with NULL at value two.
/// </summary>
public enum PlayerAction
{
    TakeCard,
    PutCard,
    NULL
}
