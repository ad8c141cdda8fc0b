/// <summary>
/// Names front, back and face captures, with None at value three.
/// </summary>
public enum Sceeen_Capture
{
    Front_Capture,
    Back_Capture,
    Face_Capture,
    None
}
