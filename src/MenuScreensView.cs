using UnityEngine;

/// <summary>
/// The main menu screens without a view of their own (settings, table, card and ambience choice,
/// coupons, support): a bare screen each.
/// </summary>
public static class MenuScreensView
{
    public static GameObject Build(ScreenType screenType)
    {
        return MainMenuView.NewScreen(screenType.ToString(), AnimationDirection.LEFT);
    }
}
