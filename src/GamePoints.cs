/// <summary>
/// Names six balance kinds, from Coin at zero to TotalCoinSpent at five.
/// </summary>
public enum GamePoints
{
    Coin,
    AvailablePoints,
    Wallet,
    Bonus,
    Reward,
    TotalCoinSpent,
}
