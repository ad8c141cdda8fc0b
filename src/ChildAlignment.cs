/// <summary>
/// Names nine alignments, top, middle and bottom rows, valued zero to eight.
/// </summary>
public enum ChildAlignment
{
    TopCenter,
    TopLeft,
    TopRight,
    MiddleCenter,
    MiddleLeft,
    MiddleRight,
    BottomCenter,
    BottomLeft,
    BottomRight,
}
