/// <summary>
/// Names two login kinds; Normal is zero and so the default.
/// </summary>
public enum LoginType
{
    Normal,
    Facebook
}
