/// <summary>
/// Names front, back and face files, with None at value three.
/// </summary>
public enum Screen_File
{
    Front_File,
    Back_File,
    Face_File,
    None
}
