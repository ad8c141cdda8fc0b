/// <summary>
/// Names three UI areas: MainMenu zero, InGame one, Registration two.
/// </summary>
public enum UIHandllerScreen
{
    MainMenu,
    InGame,
    Registration
}
