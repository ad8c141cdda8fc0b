/// <summary>
/// Names five profile screens, profile at zero through kyc at four.
/// </summary>
public enum profile_screens_enums
{
    profile,
    support,
    transaction,
    withdraw,
    kyc,
}
