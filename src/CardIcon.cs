/// <summary>
/// Names four suits plus JOKER and NULL, valued zero through five.
/// </summary>
[System.Serializable]
public enum CardIcon
{
    CLUB        ,
    DIAMOND     ,
    HEART       ,
    SPADES      ,
    JOKER       ,
    NULL        ,
}
