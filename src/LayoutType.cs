/// <summary>
/// Names three layout kinds, horizontal, vertical and grid, valued zero to two.
/// </summary>
public enum LayoutType
{
    Horizontal,
    Vertical,
    Grid
}
