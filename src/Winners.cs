/// <summary>
/// Pairs a winner's name with the prize, held as text.
/// </summary>
public class Winners
{
    public string name;
    public string winningPrize;
}
