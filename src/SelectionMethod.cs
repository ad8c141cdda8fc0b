/// <summary>
/// Names capture or file selection, with None at value two.
/// </summary>
public enum SelectionMethod
{
    Capture,
    File,
    None
}
