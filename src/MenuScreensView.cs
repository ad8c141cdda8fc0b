using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu screens that the start's jobs only open: each gets its component and the objects
/// that its Start looks up. The screens' own issues give them their full content.
/// </summary>
public static class MenuScreensView
{
    public static GameObject Build(ScreenType screenType)
    {
        GameObject screen = MainMenuView.NewScreen(screenType.ToString(), AnimationDirection.LEFT);
        switch (screenType)
        {
            case ScreenType.PLAYER_PROFILE:
                PlayerProfile(screen);
                break;
            case ScreenType.TOURNAMENT:
                TournamentManager tournament = screen.AddComponent<TournamentManager>();
                tournament.tournamentListPanel = ViewBuilder.Make(screen.transform, "ListPanel");
                tournament.container = ViewBuilder.Make(screen.transform, "ListPanel/Content").transform;
                tournament.tournamentDetailsPanel = ViewBuilder.Make(screen.transform, "DetailsPanel");
                tournament.tournamentWinnerPopUp = ViewBuilder.Make(screen.transform, "WinnersPopUp");
                break;
        }
        return screen;
    }

    static void PlayerProfile(GameObject screen)
    {
        PlayerProfileManager profile = screen.AddComponent<PlayerProfileManager>();
        profile.headerText = MainMenuView.Label(screen.transform, "Header", "");
        profile.dummyDataIndices = new List<int>();
        profile.loadingScreen = ViewBuilder.Make(screen.transform, "Loading");
        profile.loadingScreen.SetActive(false);
        profile.profileImage = ViewBuilder.Make<Image>(screen.transform, "ProfileImage");
        ViewBuilder.Make(screen.transform, "ProfileImage/Mask/Photo", typeof(RawImage));
        ViewBuilder.Make(screen.transform, "ProfileImage/Loading", typeof(Image));
        profile.playerDetailsPanel = ViewBuilder.Make(screen.transform, "PlayerDetails");
        ViewBuilder.Make(screen.transform, "PlayerDetails/PlayerProfile/Mask/Photo", typeof(RawImage));
        profile.subScreens = new GameObject[10];
        for (int i = 0; i < profile.subScreens.Length; i++)
        {
            profile.subScreens[i] = ViewBuilder.Make(screen.transform, "SubScreens/Screen" + i);
        }
    }
}
