using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HOW_TO_PLAY screen prefab: the pages' ScrollRect, its Scrollbar (1 at the first page, 0 at
/// the last) and one indicator per page, the first lit.
/// </summary>
public static class GuideView
{
    public static GameObject Build()
    {
        GameObject screen = MainMenuView.NewScreen("HowToPlay", AnimationDirection.LEFT);
        GuideManager guide = screen.AddComponent<GuideManager>();
        guide.myScrollRect = ViewBuilder.Make<ScrollRect>(screen.transform, "Scroll View");
        guide.scrollbar = ViewBuilder.Make<Scrollbar>(screen.transform, "Scroll View/Scrollbar");
        guide.scrollbar.value = 1;
        guide.scrollBarValues = new List<float> { 1f, .75f, .5f, .25f, 0f };
        guide.indications = new List<GameObject>();
        for (int i = 0; i < guide.scrollBarValues.Count; i++)
        {
            GameObject indicator = ViewBuilder.Make(screen.transform, "Indicators/Page" + i, typeof(Image));
            indicator.SetActive(i == 0);
            guide.indications.Add(indicator);
        }
        return screen;
    }
}
