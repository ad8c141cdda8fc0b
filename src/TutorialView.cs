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
        GameObject root = ViewBuilder.Prefab("Tutorial");
        root.AddComponent<ScreenScript>();
        TutorialManager manager = root.AddComponent<TutorialManager>();

        manager.textBg = ViewBuilder.Make(root.transform, "TextBg", typeof(Image));
        manager.text = ViewBuilder.Make<Text>(manager.textBg.transform, "Text");
        manager.nextButton = ViewBuilder.Make(root.transform, "NextButton", typeof(Image), typeof(Button));
        ViewBuilder.Make<Text>(manager.nextButton.transform, "Text").text = "Next";

        manager.tutorialPhases = new GameObject[7];
        manager.tutorialPhases[0] = Phase(root, 0, "5H 6H 7H 8S 9S 10D", "Valid", "InValid", "Message");
        manager.tutorialPhases[1] = Phase(root, 1, "4C Joker 6C 9D 2S", "Valid", "InValid");
        manager.tutorialPhases[2] = Phase(root, 2, "7S 7H 7C 9D 9D", "Valid", "InValid");
        manager.tutorialPhases[3] = Phase(root, 3, "");
        manager.tutorialPhases[4] = Phase(root, 4, "QH Joker QS", "Valid");
        manager.tutorialPhases[5] = Phase(root, 5, "8C Joker 10C", "InValid");
        manager.tutorialPhases[6] = Phase(root, 6, "KD Joker KS 2H 3H Joker", "Texts/Set", "Texts/Impure Sequence");
        manager.tutorialPhases[0].transform.Find("Message").GetComponent<Text>().text = "A Pure Sequence is a must to win.";

        // Phase 3 deals the wild joker from the deck, with a Glow beside the card.
        Transform joker = ViewBuilder.Make(manager.tutorialPhases[3].transform, "Cards/WildJoker").transform;
        ViewBuilder.Make<Image>(joker, "Deck").sprite = Blank("CardBack");
        joker.Find("Deck").localPosition = new Vector3(-400, 0, 0);
        ViewBuilder.Make<Image>(joker, "Card").sprite = Blank("3S");
        ViewBuilder.Make<Image>(joker, "Glow").color = new Color(1, 1, 0, 0);
        return root;
    }

    /// <summary>
    /// An inactive phase with its cards in a row (each with a faded Glow) and its marks, hidden
    /// until the coroutine shows them; a mark's text is its name.
    /// </summary>
    static GameObject Phase(GameObject root, int number, string cardNames, params string[] marks)
    {
        GameObject phase = ViewBuilder.Make(root.transform, "Phases/Phase" + number);
        ViewBuilder.Make(phase.transform, "Cards");
        string[] names = cardNames.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < names.Length; i++)
        {
            Image card = ViewBuilder.Make<Image>(phase.transform, "Cards/Card" + i);
            card.sprite = Blank(names[i]);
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

    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(100, 140), new Rect(0, 0, 100, 140), new Vector2(.5f, .5f));
        sprite.name = name;
        return sprite;
    }
}
