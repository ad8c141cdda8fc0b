/*
 * Runs a scripted rummy tutorial as one long coroutine, started from Start. For each step,
 * ShowText pops up a speech panel and types a line while one phase object is shown. Its cards
 * slide in from the left, and glow overlays blink over the cards that form a valid or invalid
 * group. Between steps, the coroutine shows the Next button and waits until OnClickOnNext sets the
 * shared isGoNext flag. After the last step, the button is relabelled Close and the final click
 * removes the tutorial screen through MainMenuController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{

    public GameObject textBg;
    public GameObject nextButton;
    public Text text;

    /// <summary>
    /// Total time of one text reveal: WaitAndShowText spends 0.3 s popping the panel and the
    /// remaining 1.7 s typing. ShowTutorial waits this full value after each ShowText so the Next
    /// button appears once typing ends.
    /// </summary>
    float textTypeDuration = 2f;

    /// <summary>
    /// Handshake between the button click and the coroutine. ShowText clears it, OnClickOnNext sets
    /// it, and each WaitUntil in ShowTutorial resumes once it is true.
    /// </summary>
    bool isGoNext;

    /// <summary>
    /// The panel's scale as set up in the scene, kept so each pop-up can grow back to it from zero.
    /// </summary>
    Vector3 textBgScale;
    /// <summary>
    /// Indexed 0 to 6 by ShowTutorial. Each entry is looked up by child names: "Cards" (each card
    /// with a "Glow" Image), "Valid", "InValid", "Message" or "Texts", depending on the step.
    /// Transform.Find returns null when a name is missing.
    /// </summary>
    public GameObject[] tutorialPhases;

    // Start is called before the first frame update
    void Start()
    {
        // The scale must be read before it is zeroed on the next line; otherwise textBgScale would
        // be zero and the panel would never become visible.
        textBgScale = textBg.transform.localScale;
        textBg.transform.localScale = Vector3.zero;
        ToggleNextButton(false);
        StartCoroutine(ShowTutorial());
    }
    void ToggleNextButton(bool isShow)
    {
        nextButton.SetActive(isShow);
    }

    /// <summary>
    /// Turns on only the phase at phaseNumber and turns off all others. An index outside the array
    /// leaves every phase off, the same result as DeactivateAllPhase.
    /// </summary>
    void ActivatePhase(int phaseNumber)
    {
        for (int i = 0; i < tutorialPhases.Length; i++)
        {
            if (i != phaseNumber)
            {
                tutorialPhases[i].SetActive(false);
            }
            else
            {
                tutorialPhases[i].SetActive(true);
            }
        }
    }

    void DeactivateAllPhase()
    {
        for (int i = 0; i < tutorialPhases.Length; i++)
        {
            tutorialPhases[i].SetActive(false);
        }
    }

    public void OnClickOnClose()
    {
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.DestroyOldScreens(ScreenType.TUTORIAL, true, false);
    }

    /// <summary>
    /// Hiding the button right away means a second click cannot land before the coroutine shows it
    /// again for the next step.
    /// </summary>
    public void OnClickOnNext()
    {
        SoundManager.instance.PlayClickSound();
        isGoNext = true;
        ToggleNextButton(false);
    }

    /// <summary>
    /// Resets the handshake and clears the label so DOText types from empty. The animation runs in
    /// its own coroutine, so the caller is not blocked and must do its own waiting.
    /// </summary>
    void ShowText(string textToShow)
    {
        isGoNext = false;
        text.text = "";
        StartCoroutine(WaitAndShowText(textToShow));
    }

    /// <summary>
    /// Scales the panel up from zero with an overshooting ease over 0.3 s, then types the text over
    /// textTypeDuration - 0.3 = 1.7 s. The final wait has no effect on the caller, which only
    /// started this coroutine.
    /// </summary>
    IEnumerator WaitAndShowText(string textToShow)
    {
        textBg.transform.localScale = Vector3.zero;
        textBg.transform.DOScale(textBgScale, .3f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(.3f);
        text.DOText(textToShow, textTypeDuration - .3f);
        yield return new WaitForSeconds(textTypeDuration - .3f);
    }


    /// <summary>
    /// Runs seven phases in order, each gated by a Next click. The per-phase pattern: capture each
    /// card's world position, shift it 20 units left, and slide it back over 1 s. Slides start 0.5
    /// s apart, so they overlap. Glows blink in cycles of a 0.2 s fade to 0.7 alpha, a 0.3 s hold,
    /// then a 0.4 s fade out and a 0.4 s wait, so three blinks take 2.1 s.
    /// </summary>
    IEnumerator ShowTutorial()
    {
        yield return new WaitForSeconds(1.0f);
        isGoNext = false;
        ShowText("Rummy is all about SEQUENCES and SETS.");
        yield return new WaitForSeconds(textTypeDuration);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        ShowText("Three or more running cards of the same suit form a Pure sequence.");
        // Unlike the later phases, phase 0 is activated at once, so its cards move in while the
        // sentence is still typing.
        ActivatePhase(0);
        Transform[] cards = new Transform[tutorialPhases[0].transform.Find("Cards").childCount];
        Vector3[] cardPositions = new Vector3[cards.Length];
        // Only four glows are used here: slots 0 to 2 come from the first three cards, and slot 3
        // from the card at child index 5. Children 3 and 4 get no glow reference.
        Image[] glowImages = new Image[4];
        for (int i = 0; i < tutorialPhases[0].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[0].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            // Cards start displaced so DOMove can bring them back to where the scene placed them.
            // The offset is in world units because position, not localPosition, is used.
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            if (i < 3)
            {
                glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
            }
            else if (i == 5)
            {
                glowImages[3] = cards[i].Find("Glow").GetComponent<Image>();
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            // Once the third card has landed, the first three are marked "Valid" and blink
            // together. The loop pauses here, so the remaining cards start only after this
            // highlight.
            if (i == 2)
            {
                yield return new WaitForSeconds(1.5f);
                tutorialPhases[0].transform.Find("Valid").gameObject.SetActive(true);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 0; j < 3; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
            else if (i == cards.Length - 1)
            {
                tutorialPhases[0].transform.Find("InValid").gameObject.SetActive(true);
                yield return new WaitForSeconds(1.5f);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    glowImages[3].DOFade(.7f, duration);
                    yield return new WaitForSeconds(duration + .1f);
                    glowImages[3].DOFade(0, 0.4f);
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }

        // The message is grown from zero back to its scene scale with an overshoot, in the same
        // way as the text panel.
        Transform message = tutorialPhases[0].transform.Find("Message");
        message.gameObject.SetActive(true);
        Vector3 scale = message.localScale;
        message.localScale = Vector3.zero;
        message.DOScale(scale, .5f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.0f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();

        // From here on, each phase waits the full textTypeDuration before activating, so the
        // sentence finishes before any card moves.
        ShowText("Printed Joker can also be used to create an Impure Sequence.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(1);

        cards = new Transform[tutorialPhases[1].transform.Find("Cards").childCount];
        cardPositions = new Vector3[cards.Length];
        // Glow slots follow the first five cards directly. Slots 0 to 2 blink for the valid mark
        // and slots 3 to 4 for the invalid mark further down.
        glowImages = new Image[5];
        for (int i = 0; i < tutorialPhases[1].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[1].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            if (i < 5)
            {
                glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            if (i == 2)
            {
                yield return new WaitForSeconds(1.5f);
                tutorialPhases[1].transform.Find("Valid").gameObject.SetActive(true);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 0; j < 3; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
            else if (i == cards.Length - 1)
            {
                // On the last card, the glows of cards 3 and 4 blink three times to show the
                // invalid group, with the same timing as the valid blink.
                tutorialPhases[1].transform.Find("InValid").gameObject.SetActive(true);
                yield return new WaitForSeconds(1.5f);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 3; k < 5; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 3; k < 5; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 3; j < 5; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
        }
        yield return new WaitForSeconds(0.5f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();


        ShowText("3 or more cards of different suits but same face value form a Set.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(2);

        // Phase 2 repeats phase 1's layout: five glows, valid blink on cards 0 to 2 after the
        // third card, invalid blink on cards 3 to 4 after the last.
        cards = new Transform[tutorialPhases[2].transform.Find("Cards").childCount];
        cardPositions = new Vector3[cards.Length];
        glowImages = new Image[5];
        for (int i = 0; i < tutorialPhases[2].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[2].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            if (i < 5)
            {
                glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
            }
        }
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            if (i == 2)
            {
                yield return new WaitForSeconds(1.5f);
                tutorialPhases[2].transform.Find("Valid").gameObject.SetActive(true);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 0; j < 3; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
            else if (i == cards.Length - 1)
            {
                tutorialPhases[2].transform.Find("InValid").gameObject.SetActive(true);
                yield return new WaitForSeconds(1.5f);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 3; k < 5; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 3; k < 5; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 3; j < 5; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
        }

        yield return new WaitForSeconds(.5f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();

        ShowText("Wild Jokers can be used as alternate for any card to create a set or an impure Sequence.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(3);

        // Phase 3 animates one card that lives under the first child of "Cards", next to a "Deck"
        // marker and a "Glow" image.
        Transform card = tutorialPhases[3].transform.Find("Cards").GetChild(0).Find("Card");
        Transform deck = tutorialPhases[3].transform.Find("Cards").GetChild(0).Find("Deck");
        Image glowImage = tutorialPhases[3].transform.Find("Cards").GetChild(0).Find("Glow").GetComponent<Image>();

        Vector3 cardPos = card.position;
        // The card first snaps onto the deck's position and rotation. It then moves to its scene
        // position while rotating to 30 degrees on z, both over 0.5 s, so it appears to be dealt
        // from the deck.
        card.position = deck.position;
        card.rotation = deck.rotation;
        card.DOMove(cardPos, 0.5f);
        card.DORotate(new Vector3(0, 0, 30), 0.5f);
        yield return new WaitForSeconds(0.5f);
        float fadeInDuration = .2f;
        for (int j = 0; j < 3; j++)
        {
            glowImage.DOFade(.7f, fadeInDuration);
            yield return new WaitForSeconds(fadeInDuration + .1f);
            glowImage.DOFade(0, 0.4f);
            yield return new WaitForSeconds(0.4f);
        }

        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();

        ShowText("Printed and Wild Jokers can be used to create Sets & Impure Sequences.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(4);

        cards = new Transform[tutorialPhases[4].transform.Find("Cards").childCount];
        cardPositions = new Vector3[cards.Length];
        // Every card writes its own glow slot by index, so this phase's "Cards" must hold at most
        // three children. The same holds for phase 5.
        glowImages = new Image[3];
        for (int i = 0; i < tutorialPhases[4].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[4].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
        }
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            // Here the whole group is judged only after the last card arrives, and all three glows
            // blink under the "Valid" mark.
            if (i == cards.Length - 1)
            {
                yield return new WaitForSeconds(1.5f);
                tutorialPhases[4].transform.Find("Valid").gameObject.SetActive(true);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 0; j < 3; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
        }

        yield return new WaitForSeconds(.5f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();

        ShowText("Sequence completed using a Joker is an Impure Sequence.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(5);

        cards = new Transform[tutorialPhases[5].transform.Find("Cards").childCount];
        cardPositions = new Vector3[cards.Length];
        glowImages = new Image[3];
        for (int i = 0; i < tutorialPhases[5].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[5].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
        }
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            if (i == cards.Length - 1)
            {
                yield return new WaitForSeconds(1.5f);
                // Same flow as phase 4, but the three cards are flagged with "InValid".
                tutorialPhases[5].transform.Find("InValid").gameObject.SetActive(true);
                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = 0; k < 3; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }

                for (int j = 0; j < 3; j++)
                {
                    glowImages[j].DOFade(0, 0.4f);
                }
            }
        }

        yield return new WaitForSeconds(.5f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        DeactivateAllPhase();

        ShowText("Printed and Wild Jokers can be used to create a Set or an Impure Sequence.");
        yield return new WaitForSeconds(textTypeDuration);
        ActivatePhase(6);

        cards = new Transform[tutorialPhases[6].transform.Find("Cards").childCount];
        cardPositions = new Vector3[cards.Length];
        // Sized to the card count, since phase 6 may hold any number of cards grouped in threes.
        glowImages = new Image[cards.Length];
        for (int i = 0; i < tutorialPhases[6].transform.Find("Cards").childCount; i++)
        {
            cards[i] = tutorialPhases[6].transform.Find("Cards").GetChild(i);
            cardPositions[i] = cards[i].position;
            cards[i].position = new Vector3(cardPositions[i].x - 20, cardPositions[i].y, cardPositions[i].z);
            glowImages[i] = cards[i].Find("Glow").GetComponent<Image>();
        }
        // index points at the last card of the current group of three, and textIndex at the
        // "Texts" child that labels it.
        int textIndex = 0;
        int index = 2;
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].DOMove(cardPositions[i], 1.0f);
            yield return new WaitForSeconds(.5f);
            // Worked example: at i = 2, text child 0 appears and cards 0 to 2 blink. index then
            // becomes 5, so at i = 5 text child 1 appears and cards 3 to 5 blink, and so on. Cards
            // after the last full group of three get no label or blink.
            if (i == index)
            {
                yield return new WaitForSeconds(1.0f);
                tutorialPhases[6].transform.Find("Texts").GetChild(textIndex).gameObject.SetActive(true);

                float duration = .2f;
                for (int j = 0; j < 3; j++)
                {
                    for (int k = index - 2; k <= index; k++)
                    {
                        glowImages[k].DOFade(.7f, duration);
                    }
                    yield return new WaitForSeconds(duration + .1f);

                    for (int k = index - 2; k <= index; k++)
                    {
                        glowImages[k].DOFade(0, 0.4f);
                    }
                    yield return new WaitForSeconds(0.4f);
                }
                index = index + 3;
                textIndex++;
            }
        }

        yield return new WaitForSeconds(1.0f);
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        // The closing sentence is shown over phase 6, which is not deactivated here and stays
        // visible.
        ShowText("Each Player will get 13 cards.You need to arrange all cards in valid sequence or set to win a game.");
        yield return new WaitForSeconds(textTypeDuration);
        // Relabels the button through the Text component on its first child, so the next click
        // reads as Close.
        nextButton.transform.GetChild(0).GetComponent<Text>().text = "Close";
        ToggleNextButton(true);
        yield return new WaitUntil(() => { return isGoNext; });
        // The last Next click ends the tutorial through the same path as the close button: a click
        // sound, then removal of the TUTORIAL screen.
        OnClickOnClose();
    }
}
