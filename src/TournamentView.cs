/*
 * Builds the tournament screen's object tree in code and hands its parts to a TournamentManager on
 * the root. The parts are a clickable row prefab with text children, the list panel with its
 * content, the details panel with its texts and action button, and a winner row prefab with the
 * pop-up's scroll content. ViewBuilder.Make creates each missing part of a slash path and reuses
 * existing ones. So "ListPanel" and then "ListPanel/Content" give one panel with one child.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The TOURNAMENT screen prefab: the list, the details panel and the winners pop-up, with their row prefabs.
/// </summary>
public static class TournamentView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("Tournament", AnimationDirection.LEFT);
        TournamentManager manager = root.AddComponent<TournamentManager>();

        GameObject row = ViewBuilder.Prefab("TournamentRow");
        row.AddComponent<Button>();
        // These row texts are only created here; none is assigned to a manager field.
        foreach (string path in new[] { "Name", "Entry/Text", "Players/Text", "Prize/Text", "StartTime/Text" })
        {
            ViewBuilder.Make(row.transform, path, typeof(Text));
        }
        manager.tournamentPrefab = row;
        manager.tournamentListPanel = ViewBuilder.Make(root.transform, "ListPanel");
        manager.container = ViewBuilder.Make(root.transform, "ListPanel/Content").transform;

        GameObject details = ViewBuilder.Make(root.transform, "DetailsPanel");
        // Paths sharing a first part, such as Other/EntryAmt and Other/WinningAmt, end up under
        // one Other object.
        foreach (string path in new[] { "Heading/Title", "Other/EntryAmt", "Other/WinningAmt", "Other/StartTime", "Status/RegisteredUsers", "Round/MatchTime", "Round/TournamentRound", "Round/UserRound" })
        {
            ViewBuilder.Make(details.transform, path, typeof(Text));
        }
        manager.tournamentDetailsPanel = details;
        manager.tournamentStatusText = ViewBuilder.Make<Text>(details.transform, "Status/Status");
        manager.tournamentRemainingTimeText = ViewBuilder.Make<Text>(details.transform, "Status/RemainingTime");
        manager.tournamentStatusDescText = ViewBuilder.Make<Text>(details.transform, "Status/Description");
        manager.tournamentButton = MainMenuView.MakeButton(details.transform, "ActionButton", "");
        // Needs a child named Text on the button; without one, Find gives null and GetComponent
        // throws.
        manager.tournamentButtonText = manager.tournamentButton.transform.Find("Text").GetComponent<Text>();

        GameObject winner = ViewBuilder.Prefab("WinnerRow");
        foreach (string path in new[] { "Rank", "Name", "Prize" })
        {
            ViewBuilder.Make(winner.transform, path, typeof(Text));
        }
        manager.tournamentWinnerPrefab = winner;
        manager.tournamentWinnerPopUp = ViewBuilder.Make(root.transform, "WinnersPopUp");
        // The ScrollRect is added to Scroll first; the next call reuses that object and puts
        // Content under it.
        ViewBuilder.Make(root.transform, "WinnersPopUp/Scroll", typeof(ScrollRect));
        manager.winnersListContainer = ViewBuilder.Make(root.transform, "WinnersPopUp/Scroll/Content").transform;
        return root;
    }
}
