/*
 * Drives the tutorial and how-to-play screens through the shared TestGame harness, opening each
 * from the main menu after sign-in and then calling the screens' own click handlers directly. Open
 * waits for the menu and a signed-in player, toggles the screen on, polls until the component
 * exists and then lets half a second of play time pass so the opening animation settles. The
 * tutorial test steps through every phase and checks that Next hides while a phase plays. The
 * guide test checks that the tab choice and the scrollbar position light exactly one indicator.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The tutorial and how-to-play screens, opened from the main menu of the start.
public class TutorialGuideTests
{
    static T Open<T>(ScreenType screenType) where T : Component
    {
        Assert.True(Until(() => Menu != null) && SignedInAs("Asha Verma"));
        Menu.ToggleScreen(screenType, true);
        T screen = null;
        // The assignment inside the lambda keeps the component found by the poll, so the returned
        // value comes from the same lookup that ended the wait.
        Assert.True(Until(() => (screen = Object.FindObjectOfType<T>()) != null));
        StandIn.Player.RunFor(.5f);
        return screen;
    }

    [Fact]
    public void TutorialNextShowsOnePhaseAtATimeToTheEndThenCloses()
    {
        using TestGame game = new TestGame().Boot("9876500001", "asha1234");
        TutorialManager tutorial = Open<TutorialManager>(ScreenType.TUTORIAL);
        Assert.True(Until(() => tutorial.nextButton.activeSelf));
        Assert.Equal("Rummy is all about SEQUENCES and SETS.", tutorial.text.text);
        Assert.True(tutorial.textBg.transform.localScale == Vector3.one);
        for (int phase = 0; phase < tutorial.tutorialPhases.Length; phase++)
        {
            tutorial.OnClickOnNext();
            Assert.False(tutorial.nextButton.activeSelf);
            Assert.True(Until(() => tutorial.tutorialPhases[phase].activeSelf));
            Assert.Single(tutorial.tutorialPhases, p => p.activeSelf);
            // A phase can take longer to play than the default wait, so this poll uses the longer
            // limit of 20.
            Assert.True(Until(() => tutorial.nextButton.activeSelf, 20));
        }
        Assert.True(tutorial.tutorialPhases[6].transform.Find("Texts/Impure Sequence").gameObject.activeSelf);
        tutorial.OnClickOnNext();
        Assert.True(Until(() => tutorial.nextButton.activeSelf));
        Assert.StartsWith("Each Player will get 13 cards.", tutorial.text.text);
        Assert.Equal("Close", tutorial.nextButton.transform.Find("Text").GetComponent<Text>().text);
        tutorial.OnClickOnNext();
        // Unity's overloaded equality makes a destroyed component compare equal to null, which is
        // how closing is detected here.
        Assert.True(Until(() => tutorial == null));
    }

    [Fact]
    public void GuideTabMovesTheScrollbarAndLightsItsIndicatorThenCloses()
    {
        using TestGame game = new TestGame().Boot("9876500001", "asha1234");
        GuideManager guide = Open<GuideManager>(ScreenType.HOW_TO_PLAY);
        Assert.True(guide.indications[0].activeSelf);
        guide.ShowThisTab(2);
        Assert.Equal(.5f, guide.scrollbar.value);
        Assert.Equal(new[] { false, false, true, false, false }, guide.indications.Select(i => i.activeSelf));
        guide.scrollbar.value = .6f;
        Assert.True(guide.indications[2].activeSelf);
        // The bar runs opposite to the tab index: tab 2 sits at 0.5 and 0.6 still lights it, while
        // 0 lights the fifth indicator.
        guide.scrollbar.value = 0;
        Assert.Equal(new[] { false, false, false, false, true }, guide.indications.Select(i => i.activeSelf));
        guide.OnClickOnClose();
        Assert.True(Until(() => guide == null));
    }
}
