/// <summary>
/// Represents valid card group.
/// </summary>
[System.Serializable]
public enum CardsGroupType
{
    /// <summary>
    /// SET Contains 3 or 4 Cards of similar Numbers
    /// </summary>
    SET,

    /// <summary>
    /// Pure Sequence Contains 3 or more Cards of similar Cards within Numbers and without Joker
    /// </summary>
    PURE_SEQUENCE,

    /// <summary>
    /// Impure Sequence Contains 3 or more Cards of similar Cards within Numbers and with Joker
    /// </summary>
    IMPURE_SEQUENCE,
    /// <summary>
    /// NORMAL has value 3; default(CardsGroupType) is SET, not NORMAL.
    /// </summary>
    NORMAL
}
