/// <summary>
/// Names two scenes plus NULL at two; the zero default is MainMenu.
/// </summary>
public enum GameScenes
{
    MainMenu,
    GamePlay,
    NULL,
}
