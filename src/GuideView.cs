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
        GameObject root = ViewBuilder.Prefab("HowToPlay");
        root.AddComponent<ScreenScript>();
        GuideManager manager = root.AddComponent<GuideManager>();

        manager.myScrollRect = ViewBuilder.Make<ScrollRect>(root.transform, "Scroll View");
        manager.scrollbar = ViewBuilder.Make<Scrollbar>(root.transform, "Scroll View/Scrollbar");
        manager.scrollbar.value = 1;
        manager.scrollBarValues = new List<float> { 1f, .75f, .5f, .25f, 0f };
        manager.indications = new List<GameObject>();
        for (int i = 0; i < manager.scrollBarValues.Count; i++)
        {
            GameObject indicator = ViewBuilder.Make(root.transform, "Indicators/Page" + i, typeof(Image));
            indicator.SetActive(i == 0);
            manager.indications.Add(indicator);
        }
        return root;
    }
}
