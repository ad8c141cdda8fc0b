/// <summary>
/// Carries a user id and a bonus amount, both kept as strings.
/// </summary>
public class AddBonus
{
    public string userId;
    public string amount;
}
