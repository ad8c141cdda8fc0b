using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The TUTORIAL screen prefab: the text bubble, the Next button and the seven phases that
/// TutorialManager.ShowTutorial walks, each with the cards and marks it looks up.
/// </summary>
public static class TutorialView
{
    public static GameObject Build()
    {
        GameObject screen = MainMenuView.NewScreen("Tutorial", AnimationDirection.LEFT);
        TutorialManager tutorial = screen.AddComponent<TutorialManager>();
        tutorial.textBg = ViewBuilder.Make(screen.transform, "TextBg", typeof(Image));
        tutorial.text = MainMenuView.Label(tutorial.textBg.transform, "Text", "");
        tutorial.nextButton = MainMenuView.MakeButton(screen.transform, "NextButton", "Next");

        tutorial.tutorialPhases = new GameObject[]
        {
            Phase(screen, 0, "5H 6H 7H 8S 9S 10D", "Valid", "InValid", "Message"),
            Phase(screen, 1, "4C Joker 6C 9D 2S", "Valid", "InValid"),
            Phase(screen, 2, "7S 7H 7C 9D 9D", "Valid", "InValid"),
            Phase(screen, 3, ""),
            Phase(screen, 4, "QH Joker QS", "Valid"),
            Phase(screen, 5, "8C Joker 10C", "InValid"),
            Phase(screen, 6, "KD Joker KS 2H 3H Joker", "Texts/Set", "Texts/Impure Sequence"),
        };
        tutorial.tutorialPhases[0].transform.Find("Message").GetComponent<Text>().text = "A Pure Sequence is a must to win.";

        // Phase 3 deals the wild joker from the deck, with a Glow beside the card.
        Transform joker = ViewBuilder.Make(tutorial.tutorialPhases[3].transform, "Cards/WildJoker").transform;
        ViewBuilder.Make<Image>(joker, "Deck").sprite = MainMenuView.Art("CardBack");
        joker.Find("Deck").localPosition = new Vector3(-400, 0, 0);
        ViewBuilder.Make<Image>(joker, "Card").sprite = MainMenuView.Art("3S");
        ViewBuilder.Make<Image>(joker, "Glow").color = new Color(1, 1, 0, 0);
        return screen;
    }

    /// <summary>
    /// An inactive phase: its cards in a row, each with a faded Glow, and its marks (texts that
    /// read their names), hidden until the coroutine shows them.
    /// </summary>
    static GameObject Phase(GameObject screen, int number, string cardNames, params string[] marks)
    {
        GameObject phase = ViewBuilder.Make(screen.transform, "Phases/Phase" + number);
        ViewBuilder.Make(phase.transform, "Cards");
        string[] names = cardNames.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < names.Length; i++)
        {
            Image card = ViewBuilder.Make<Image>(phase.transform, "Cards/Card" + i);
            card.sprite = MainMenuView.Art(names[i]);
            card.transform.localPosition = new Vector3(i * 160 - 400, 0, 0);
            ViewBuilder.Make<Image>(card.transform, "Glow").color = new Color(1, 1, 0, 0);
        }
        foreach (string mark in marks)
        {
            Text text = ViewBuilder.Make<Text>(phase.transform, mark);
            text.text = text.name;
            text.gameObject.SetActive(false);
        }
        phase.SetActive(false);
        return phase;
    }
}
