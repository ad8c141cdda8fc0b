using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The LEADERBOARD screen prefab: the row container and the row prefab (sr, name, winnings, Outline).
/// </summary>
public static class LeaderboardView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("LeaderboardScreen", AnimationDirection.SCALE);

        GameObject row = ViewBuilder.Prefab("LeaderboardRow");
        ViewBuilder.Make(row.transform, "sr", typeof(Text));
        ViewBuilder.Make(row.transform, "name", typeof(Text));
        ViewBuilder.Make(row.transform, "winnings", typeof(Text));
        row.AddComponent<Outline>();

        LeaderboardScreen leaderboard = root.AddComponent<LeaderboardScreen>();
        leaderboard.leaderboardObj = row;
        leaderboard.container = ViewBuilder.Make(root.transform, "ScrollView/Viewport/Content").transform;
        return root;
    }
}
